/*
 * Holds the settings for sending a message: sender, password, SMTP host and port, subject, body,
 * recipient, a fallback recipient and three flags, all as plain get/set properties with no checks
 * or sending logic of their own.
 */
using System.Windows.Forms;
using System.Net.Mail;

namespace zenvara.sat.uteis
{
	public class Email
	{
		private string de = string.Empty;
		private string senha = string.Empty;
		private string smtp = string.Empty;
		private string assunto = string.Empty;
		private string corpo = string.Empty;
		private string para = string.Empty;

		public string De { get { return de; } set { de = value; } }
		public string Senha { get { return senha; } set { senha = value; } }
		public string SMTP { get { return smtp; } set { smtp = value; } }
		public string Assunto { get { return assunto; } set { assunto = value; } }
		public string Corpo { get { return corpo; } set { corpo = value; } }
		public string Para { get { return para; } set { para = value; } }

		/// <summary>
		/// EmailAuto, SSL and CredencialDefault all start false, so each must be turned on
		/// explicitly.
		/// </summary>
		private bool bEmailAuto = false;
		public bool EmailAuto { get { return bEmailAuto; } set { bEmailAuto = value; } }

		private bool bSSL = false;
		public bool SSL { get { return bSSL; } set { bSSL = value; } }

		private bool bCredencialDefault = false;
		public bool CredencialDefault { get { return bCredencialDefault; } set { bCredencialDefault = value; } }

		/// <summary>
		/// Defaults to 587, the usual SMTP submission port, until a caller sets another.
		/// </summary>
		private int porta = 587;
		public int Porta { get { return porta; } set { porta = value; } }

		private string destResponsavel = string.Empty;
		/// <summary>
		/// Email de destino de resposanvel caso email principal seja bloqueado
		/// </summary>
		public string DestResponsavel { get { return destResponsavel; } set { destResponsavel = value; } }
	}
}
