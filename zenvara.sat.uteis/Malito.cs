/*
 * Sends e-mail over SMTP using the Remetente given to the constructor, which holds the sender,
 * server and message settings and is reused for every send. Each Enviar call builds a new message
 * and client for one recipient and disposes both when done. _Enc and _Dec convert the settings
 * text to and from Base64.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Text;

namespace zenvara.sat.uteis
{
    /// <summary>
    /// Sends a message through SMTP with the sender's settings, and encodes the e-mail settings
    /// file (_Dec(_Enc(x)) == x).
    /// </summary>
    public class Malito
    {
        /// <summary>
        /// Sender, SMTP server and message.
        /// </summary>
        public class Remetente
        {
            public bool AnexaPDF { get; set; }
            public string Assunto { get; set; }
            public string BodyText { get; set; }
            public bool CorpoHTML { get; set; }
            public string Email { get; set; }
            public string EmailSMTP { get; set; }
            public bool SSL { get; set; }
            public bool UseDefaultCred { get; set; }
            public int Porta { get; set; }
            public string Senha { get; set; }
            public string SMTP { get; set; }
        }

        public class Destinatario
        {
            public string Email { get; set; }
            public string Razao { get; set; }
        }

        /// <summary>
        /// Held by reference, so changes made to this Remetente after construction apply to later
        /// sends.
        /// </summary>
        Remetente remetente;

        public Malito(Remetente remetente)
        {
            this.remetente = remetente;
        }

        /// <summary>
        /// Sends the sender's message to the recipient. With AnexaPDF the file in
        /// variaveis.Instance.fullPathFile goes along. Failures are thrown.
        /// </summary>
        public void Enviar(Destinatario destinatario)
        {
            using (MailMessage msg = new MailMessage())
            using (SmtpClient smtp = new SmtpClient(remetente.SMTP, remetente.Porta))
            {
                // Only the bare address is used as sender; the SMTP login name is EmailSMTP, which
                // may differ from it.
                msg.From = new MailAddress(remetente.Email);
                msg.To.Add(new MailAddress(destinatario.Email, destinatario.Razao));
                msg.Subject = remetente.Assunto;
                msg.Body = remetente.BodyText;
                msg.IsBodyHtml = remetente.CorpoHTML;
                msg.BodyEncoding = Encoding.UTF8;
                msg.SubjectEncoding = Encoding.UTF8;
                // A missing file is skipped without error, so the message still goes out, just
                // without the attachment.
                if (remetente.AnexaPDF && File.Exists(variaveis.Instance.fullPathFile))
                    msg.Attachments.Add(new Attachment(variaveis.Instance.fullPathFile));

                smtp.EnableSsl = remetente.SSL;
                smtp.UseDefaultCredentials = remetente.UseDefaultCred;
                // With default credentials off and an empty password, no credentials are set and
                // the server gets no login.
                if (!remetente.UseDefaultCred && !string.IsNullOrEmpty(remetente.Senha))
                    smtp.Credentials = new NetworkCredential(remetente.EmailSMTP, remetente.Senha);
                smtp.Send(msg);
            }
        }

        /// <summary>
        /// Base64 of the UTF-8 bytes.
        /// </summary>
        public static string _Enc(string texto)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(texto));
        }

        public static string _Dec(string texto)
        {
            // Text that is not valid Base64 makes Convert.FromBase64String throw a
            // FormatException.
            return Encoding.UTF8.GetString(Convert.FromBase64String(texto));
        }
    }
}
