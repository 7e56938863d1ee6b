/*
 * Groups configuration values in one object, most of them as plain get/set pairs. A few getters
 * reshape what they return rather than what they store, by trimming, zero padding or passing the
 * value through ExtrairNumero. So the raw field can differ from what callers read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using static zenvara.sat.uteis.Tipos;
using static zenvara.sat.uteis.Funcoes;

namespace zenvara.sat.uteis
{
	public class Parametros
	{
		private string caminho = string.Empty;
		public string Caminho { get { return caminho; } set { caminho = value; } }

		private string ultimoCFe = string.Empty;
		/// <summary>
		/// Trimmed on every read but stored as given, so a null assigned here makes the getter
		/// throw.
		/// </summary>
		public string UltimoCFe { get { return ultimoCFe.Trim(); } set { ultimoCFe = value; } }

		private string ultimaSessao = string.Empty;
		/// <summary>
		/// Left-padded with '0' to six characters on read, so "42" becomes "000042"; longer values
		/// come back unchanged.
		/// </summary>
		public string UltimaSessao { get { return ultimaSessao.PadLeft(6, '0'); } set { ultimaSessao = value; } }

		private string numPDV = string.Empty;
		/// <summary>
		/// Padded the same way to three characters, so "7" reads as "007".
		/// </summary>
		public string nPDV { get { return numPDV.PadLeft(3, '0'); } set { numPDV = value; } }

		private List<string> listaSessoes;
		/// <summary>
		/// Created on first read, so the getter never returns null, even after null was assigned.
		/// </summary>
		public List<string> ListaSessoes { get
			{
				if(listaSessoes == null)
					listaSessoes = new List<string>();
				return listaSessoes;
			} set { listaSessoes = value; } }

		private string codAtivacao = string.Empty;
		public string cAtivacao { get { return codAtivacao; } set { codAtivacao = value; } }

		private string nImpressora = string.Empty;
		public string NomeImpressora
		{
			get { return nImpressora; }
			set { nImpressora = value; }
		}

		private int fantasiaWidth = 9;
        public int FantasiaWidth { get { return fantasiaWidth; }
            // Accepts only 8 through 13; any other value is dropped silently and the previous
            // width, 9 by default, stays.
            set { 
                if(value > 7 && value < 14)
                    fantasiaWidth = value;
            }
        }

        private bool bResumido = false;
        public bool PrintResum { get { return bResumido; } set { bResumido = value; } }

        private string signAC = string.Empty;
        public string SignAC { get { return signAC; } set { signAC = value; } }

        private bool bTxtResumido = false;
        public bool PrintTXTResum { get { return bTxtResumido; } set { bTxtResumido = value; } }

        private bool bPrintPreview = false;
        public bool PrintPreview { get { return bPrintPreview; } set { bPrintPreview = value; } }

        private SATFab satfab = SATFab.DIMEP;
        public SATFab SATMod { get { return satfab; } set { satfab = value; } }

        private string ipserver = string.Empty;
        public string IPServer { get { return ipserver; } set { ipserver = value; } }

        private int portserver = 0;
        public int PortServer { get { return portserver; } set { portserver = value; } }

        private string cortepapel = string.Empty;
        public string CortePapel { get { return cortepapel; } set { cortepapel = value; } }

        private string corteespecifico = string.Empty;
        public string CorteEspecifico { get { return corteespecifico; } set { corteespecifico = value; } }

        private VersaoSW versaoSW_basico = VersaoSW.Versao0_07;
        public VersaoSW VerSoftBasicoConf { get { return versaoSW_basico; } set { versaoSW_basico = value; } }

        private string ultimonCFe = string.Empty;
        public string UltimaNumeracaoCFe { get { return ultimonCFe; } set { ultimonCFe = value; } }

        private string upCnpj = string.Empty;
        /// <summary>
        /// Passed through ExtrairNumero on both set and get, so the stored field and the returned
        /// value are both that function's output.
        /// </summary>
        public string UpCNPJ { get { return ExtrairNumero(upCnpj); } set { upCnpj = ExtrairNumero(value); } }

        public string UpAplicativos { get; set; }
        public string UpAmbiente { get; set; }

        public string UpUrlVersao { get; set; }
        public string VersaoAnterior { get; set; }

        public string VersaoBuilder { get; set; }
	}
}
