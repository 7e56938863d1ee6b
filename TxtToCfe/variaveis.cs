using System;
using System.Diagnostics;
using System.Drawing;
using zenvara.sat.uteis;
using static zenvara.sat.uteis.Tipos;
namespace TxtToCfe
{
    //Esta classe facilita a passagem de parâmetros entre os forms e uma forma de atualizar as imformações no aplicativo
    public class variaveis
    {
        #region Contrutor e preparos

        public static variaveis Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new variaveis();
                }
                return m_instance;
            }
        }
        private static variaveis m_instance { get; set; }

        #endregion
        private string caminho = @"C:\Zenvara\SAT";
        public string Caminho
        {
            get
            {
                return caminho;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                    caminho = value;
            }
        }
        public string pathLogo
        {
            get
            {
                return Caminho + @"\Logo.jpg";
            }
        }
        public string cAtivacao
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.Param.cAtivacao;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Param.cAtivacao = value;
            }
        }
        public string UltimaSessao
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.Param.UltimaSessao;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Param.UltimaSessao = value;
            }
        }
        public string UltimoCFe
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.Param.UltimoCFe;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Param.UltimoCFe = value;
            }
        }
        public string nPDV
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.Param.nPDV;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Param.nPDV = value;
            }
        }
        public string NomeImpressora
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.Param.NomeImpressora;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Param.NomeImpressora = value;
            }
        }
        public bool PrintResumido
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.Param.PrintResum;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Param.PrintResum = value;
            }
        }
        public bool PrintPreview
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.Param.PrintPreview;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Param.PrintPreview = value;
            }
        }
        public string SignAC
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.Param.SignAC;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Param.SignAC = value;
            }
        }
        public string SATFabr
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.Param.SATMod.ToString();
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Param.SATMod = HelperEnum.GetXmlEnumValue<SATFab>(value);
            }
        }
        public int SATFabrId
        {
            get
            {
                return (int)zenvara.sat.uteis.variaveis.Instance.Param.SATMod;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Param.SATMod = (SATFab)value;
            }
        }
        public bool ItemResumido
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.Param.PrintTXTResum;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Param.PrintTXTResum = value;
            }
        }
        public string CortePapel
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.Param.CortePapel;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Param.CortePapel = value;
            }
        }
        public string CorteEspecifico
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.Param.CorteEspecifico;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Param.CorteEspecifico = value;
            }
        }
        public string VersaoSoftBasico
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.Param.VerSoftBasicoConf.ToString();
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Param.VerSoftBasicoConf = HelperEnum.ParseEnum<VersaoSW>(value);
            }
        }
        public string EmailAssunto
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.Emails.Assunto;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Emails.Assunto = value;
            }
        }
        public string EmailCaminho
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.fullPathFile;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.fullPathFile = value;
            }
        }
        public string EmailCorpo
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.Emails.Corpo;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Emails.Corpo = value;
            }
        }
        public bool EmailCredencialDefault
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.Emails.CredencialDefault;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Emails.CredencialDefault = value;
            }
        }
        public string EmailDe
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.Emails.De;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Emails.De = value;
            }
        }
        public bool EmailAuto
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.Emails.EmailAuto;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Emails.EmailAuto = value;
            }
        }
        public string EmailPara
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.Emails.Para;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Emails.Para = value;
            }
        }
        public string EmailSenha
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.Emails.Senha;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Emails.Senha = value;
            }
        }
        public string EmailSMTP
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.Emails.SMTP;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Emails.SMTP = value;
            }
        }
        public bool EmailSSL
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.Emails.SSL;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Emails.SSL = value;
            }
        }
        public int EmailPorta
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.Emails.Porta;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Emails.Porta = value;
            }
        }
        public string EmailDestResponsavel
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.Emails.DestResponsavel;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Emails.DestResponsavel = value;
            }
        }
        public int FantasiaWidth
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.Param.FantasiaWidth;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Param.FantasiaWidth = value;
            }
        }
        public bool isValidade
        {
            get
            {
                if (Funcoes.Verificar_Validade() > 0) return true; else return false;
            }
        }
        public int Validade
        {
            get
            {
                return Funcoes.Verificar_Validade();
            }
        }
        public string LocalFile(bool bCanc)
        {
            if (bCanc) return SatIO.GetLocal(Funcao.CfeCancRet); else return SatIO.GetLocal(Funcao.CfeRet);
        }
        public bool Log
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.log;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.log = value;
            }
        }
        public bool bDesenv { get; set; }
        public string desCNPJ { get; set; }
        public string desCNPJSW { get; set; }
        public string desDLL { get; set; }
        public string desIE { get; set; }
        public string UpAplicativos
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.Param.UpAplicativos;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Param.UpAplicativos = value;
            }
        }
        public string UpCNPJ
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.Param.UpCNPJ;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Param.UpCNPJ = value;
            }
        }
        public string UpAmbiente
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.Param.UpAmbiente;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Param.UpAmbiente = value;
            }
        }
        public string UpUrlVersao
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.Param.UpUrlVersao;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Param.UpUrlVersao = value;
            }
        }
        public string VersaoAnterior
        {
            get
            {
                return zenvara.sat.uteis.variaveis.Instance.Param.VersaoAnterior;
            }
            set
            {
                zenvara.sat.uteis.variaveis.Instance.Param.VersaoAnterior = value;
            }
        }
        public string[] Arguments { get; set; }
    }
}
namespace TxtToCfe.Properties
{
    [System.Diagnostics.DebuggerNonUserCode()]
    [System.Runtime.CompilerServices.CompilerGenerated()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    internal class Resources
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TxtToCfe.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static global::System.Drawing.Bitmap ic_action_about
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_action_about", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static global::System.Drawing.Bitmap ic_action_cancel
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_action_cancel", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static global::System.Drawing.Bitmap ic_action_error
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_action_error", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static global::System.Drawing.Bitmap ic_fa_envelope_o
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_fa_envelope_o", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static global::System.Drawing.Bitmap ic_fa_sign_out
        {
            get
            {
                object obj = ResourceManager.GetObject("ic_fa_sign_out", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
namespace TxtToCfe
{
    [Flags]
    public enum Corners
    {
        None = 0,
        TopLeft = 1,
        TopRight = 2,
        BottomLeft = 4,
        BottomRight = 8,
        All = 15,
        Top = 3,
        Bottom = 12,
        TopLeftBottomRight = 9
    }

    public enum CustomButtonState
    {
        Normal = 1,
        Hot,
        Pressed,
        Disabled,
        Focused
    }

}
