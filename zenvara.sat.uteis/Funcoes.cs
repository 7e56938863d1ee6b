using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

namespace zenvara.sat.uteis
{
    /// <summary>
    /// Conversions and checks shared by the whole program. Numbers go to and from the SAT XML form
    /// (dot as decimal separator), dates in the SAT form "yyyyMMddHHmmss".
    /// </summary>
    public static class Funcoes
    {
        #region Conversões
        /// <summary>
        /// Digits only: "12.345.678/0001-90" gives "12345678000190"; no digits (or null) gives "".
        /// </summary>
        public static string ExtrairNumero(string texto)
        {
            if (string.IsNullOrEmpty(texto))
                return string.Empty;
            return new string(texto.Where(c => c >= '0' && c <= '9').ToArray());
        }

        /// <summary>
        /// Whole number of a digit string; empty or not a number gives 0.
        /// </summary>
        public static int StrToInt(string texto)
        {
            int ret = 0;
            int.TryParse(texto, NumberStyles.Integer, CultureInfo.InvariantCulture, out ret);
            return ret;
        }

        /// <summary>
        /// Value with exactly "casas" decimals and a dot: 18m, 2 gives "18.00".
        /// </summary>
        public static string DecToStr(decimal valor, int casas)
        {
            return valor.ToString("F" + casas, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads "3.50" (dot as decimal separator, as in the XML); null, empty or not a number
        /// gives 0.
        /// </summary>
        public static decimal StrToDec(this string texto)
        {
            decimal ret = 0;
            if (!string.IsNullOrWhiteSpace(texto))
                decimal.TryParse(texto.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out ret);
            return ret;
        }

        /// <summary>
        /// SAT date and time "yyyyMMddHHmmss"; empty or another form gives DateTime.MinValue.
        /// </summary>
        public static DateTime StrToDate(string texto)
        {
            DateTime ret;
            if (!DateTime.TryParseExact((texto ?? string.Empty).Trim(), "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out ret))
                ret = DateTime.MinValue;
            return ret;
        }

        /// <summary>
        /// Decodes the Base64 field of a SAT reply into the XML text it carries (UTF-8).
        /// </summary>
        public static string Base64ToASCII(string base64)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(base64.Trim()));
        }

        /// <summary>
        /// Decodes again, as UTF-8, a reply that was read with the machine's default code page, so
        /// accented text compares right. When the bytes are not UTF-8 the text is kept as it was.
        /// </summary>
        public static string ToUTF8(string texto)
        {
            if (string.IsNullOrEmpty(texto))
                return texto;
            string ret = Encoding.UTF8.GetString(Encoding.Default.GetBytes(texto));
            return ret.Contains('\uFFFD') && !texto.Contains('\uFFFD') ? texto : ret;
        }

        /// <summary>
        /// Drops the characters XML 1.0 does not allow (control characters, lone surrogates).
        /// </summary>
        public static string CleanInvalidXmlChars(string texto)
        {
            if (string.IsNullOrEmpty(texto))
                return texto;
            StringBuilder sb = new StringBuilder(texto.Length);
            for (int i = 0; i < texto.Length; i++)
            {
                char c = texto[i];
                if (XmlConvert.IsXmlChar(c))
                    sb.Append(c);
                else if (i + 1 < texto.Length && XmlConvert.IsXmlSurrogatePair(texto[i + 1], c))
                {
                    sb.Append(c).Append(texto[i + 1]);
                    i++;
                }
            }
            return sb.ToString();
        }
        #endregion

        #region Textos
        /// <summary>
        /// Text for the SAT: accents taken off ("Ação" gives "Acao"), anything outside printable
        /// ASCII dropped, runs of spaces made one, ends trimmed. Digits, dots and commas stay.
        /// </summary>
        public static string Limpa_Texto(string texto)
        {
            if (string.IsNullOrEmpty(texto))
                return string.Empty;
            StringBuilder sb = new StringBuilder();
            foreach (char c in texto.Normalize(NormalizationForm.FormD))
            {
                if (c >= ' ' && c <= '~')
                    sb.Append(c);
                else if (char.IsWhiteSpace(c))
                    sb.Append(' ');
            }
            return Regex.Replace(sb.ToString(), " {2,}", " ").Trim();
        }

        /// <summary>
        /// As Limpa_Texto, for the additional information: each field arrives with a "." added,
        /// so repeated dots become one ("Obrigado.." gives "Obrigado.") and ". " still splits the
        /// lines.
        /// </summary>
        public static string Limpa_Texto_Mask(string texto)
        {
            return Regex.Replace(Limpa_Texto(texto), @"\.(\s*\.)+", ".");
        }
        #endregion

        #region Documentos
        /// <summary>
        /// CPF check digits (11 digits; the same digit repeated is not a CPF).
        /// </summary>
        public static bool VerCPF(string cpf)
        {
            string n = ExtrairNumero(cpf);
            if (n.Length != 11 || n.Distinct().Count() == 1)
                return false;
            return n[9] - '0' == DigitoModulo11(n.Substring(0, 9), 10)
                && n[10] - '0' == DigitoModulo11(n.Substring(0, 10), 11);
        }

        /// <summary>
        /// CNPJ check digits (14 digits; the same digit repeated is not a CNPJ).
        /// </summary>
        public static bool VerCNPJ(string cnpj)
        {
            string n = ExtrairNumero(cnpj);
            if (n.Length != 14 || n.Distinct().Count() == 1)
                return false;
            return n[12] - '0' == DigitoModulo11(n.Substring(0, 12), 9, 5)
                && n[13] - '0' == DigitoModulo11(n.Substring(0, 13), 9, 6);
        }

        /// <summary>
        /// Module-11 digit: weights from "pesoInicial" down to 2, then again from "pesoMaximo"
        /// (CNPJ); a remainder under 2 gives 0.
        /// </summary>
        static int DigitoModulo11(string digitos, int pesoMaximo, int pesoInicial = 0)
        {
            int soma = 0;
            int p = pesoInicial > 0 ? pesoInicial : pesoMaximo;
            foreach (char c in digitos)
            {
                soma += (c - '0') * p;
                p--;
                if (p < 2)
                    p = pesoMaximo;
            }
            int resto = soma % 11;
            return resto < 2 ? 0 : 11 - resto;
        }
        #endregion

        #region SAT
        /// <summary>
        /// Next session number (6 digits, 000001 to 999999, then again from 000001). Each call
        /// advances it and saves the settings, so a restarted program goes on from there.
        /// </summary>
        public static string GetSessao()
        {
            int sessao = StrToInt(variaveis.Instance.Param.UltimaSessao) + 1;
            if (sessao > 999999)
                sessao = 1;
            variaveis.Instance.Param.UltimaSessao = sessao.ToString().PadLeft(6, '0');
            SatIO.GravarConfig();
            return variaveis.Instance.Param.UltimaSessao;
        }

        /// <summary>
        /// Days of validity left. Nothing in this project grants validity, so there is none: 0.
        /// </summary>
        public static int Verificar_Validade()
        {
            return 0;
        }
        #endregion

        #region Imagens
        /// <summary>
        /// QR code of the receipt footer.
        /// </summary>
        public static Image QRCode(string conteudo)
        {
            BarcodeWriter writer = new BarcodeWriter
            {
                Format = BarcodeFormat.QR_CODE,
                Options = new QrCodeEncodingOptions { Width = 150, Height = 150, Margin = 0 }
            };
            return writer.Write(conteudo);
        }

        public static class Barras
        {
            /// <summary>
            /// Code 128 bar code of the 44-digit access key.
            /// </summary>
            public static Image ToBarras(string codigo)
            {
                BarcodeWriter writer = new BarcodeWriter
                {
                    Format = BarcodeFormat.CODE_128,
                    Options = new EncodingOptions { Width = 280, Height = 40, Margin = 0, PureBarcode = true }
                };
                return writer.Write(codigo);
            }

            /// <summary>
            /// GTIN-8, 12, 13 or 14 with a right check digit is given back as it is; anything
            /// else gives null, so no cEAN is sent (the SAT refuses a wrong GTIN).
            /// </summary>
            public static string Validar(string codigo)
            {
                string n = ExtrairNumero(codigo);
                if (n != codigo || !new[] { 8, 12, 13, 14 }.Contains(n.Length))
                    return null;
                int soma = 0;
                for (int i = n.Length - 2, peso = 3; i >= 0; i--, peso = 4 - peso)
                    soma += (n[i] - '0') * peso;
                return (10 - soma % 10) % 10 == n[n.Length - 1] - '0' ? n : null;
            }
        }
        #endregion
    }
}
