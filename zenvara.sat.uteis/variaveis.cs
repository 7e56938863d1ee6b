using System;
using System.Collections.Generic;
using System.IO;

namespace zenvara.sat.uteis
{
    /// <summary>
    /// Shared state of the program (settings, e-mail settings, paths and counters), reached
    /// through the singleton Instance.
    /// </summary>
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

        private Controles controles = new Controles();

        public Parametros Param { get; set; } = new Parametros();

        public Email Emails { get; set; } = new Email();

        /// <summary>
        /// Folder the program runs from, without a trailing separator, so that callers can append
        /// @"\Notas" and the like.
        /// </summary>
        public string PathStartup
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/'); }
        }

        /// <summary>
        /// Full path of the XML file being written (set by SatIO).
        /// </summary>
        public string PathXmlEmProcesso { get; set; } = string.Empty;

        /// <summary>
        /// Path of the input TXT, also used as the e-mail attachment.
        /// </summary>
        public string fullPathFile { get; set; } = string.Empty;

        public bool log { get; set; }

        public bool debug { get; set; }

        public int nControle { get; set; }

        public int nTentativas { get; set; }

        /// <summary>
        /// Minutes the SAT stays locked after a wrong activation code (error 06009), shown in that
        /// message; nothing reads it from the device, so it keeps this default.
        /// </summary>
        public int TravadoMinutos { get; set; } = 30;

        /// <summary>
        /// XSD files shipped in the Schemas folder beside the assemblies: the sale and the
        /// cancellation sent to the SAT.
        /// </summary>
        public Tipos.ListaSchema pathSchema
        {
            get
            {
                return new Tipos.ListaSchema
                {
                    Cfe = Path.Combine(PathStartup, "Schemas", "CfeSAT.xsd"),
                    CfeCanc = Path.Combine(PathStartup, "Schemas", "CfeCancSAT.xsd"),
                    CfeRet = string.Empty,
                    CfeCancRet = string.Empty
                };
            }
        }

        /// <summary>
        /// Observation lines for the receipt; nothing in the program fills them, so the list is
        /// empty.
        /// </summary>
        public List<string> getRowsObs()
        {
            return new List<string>();
        }

        /// <summary>
        /// Records the key and print outcome of a control number of a register; the entry is
        /// added first when this register has not got it yet.
        /// </summary>
        public void UpdControle(int nCaixa, int nControle, string nChave, bool bImp)
        {
            controles.Add(nCaixa.ToString(), nControle);
            controles.Update(nCaixa, nControle, nChave, bImp);
        }

        public void delControle(string numCaixa, int nControle)
        {
            controles.Del(numCaixa, nControle);
        }
    }
}
