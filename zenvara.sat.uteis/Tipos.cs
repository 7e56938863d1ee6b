using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace zenvara.sat.uteis
{
	public class Tipos
	{

        /// <summary>
        /// 1.0 - Desenvolvimento
        /// 2.0 - Homologação
        /// 3.0 - Produção
        /// </summary>
        public static List<string> AmbienteAtualizacao()
        {
            return new List<string> { "Desenvolvimento", "Homologacao", "Producao" };
        }

		#region Estrutura
		public struct Infor
		{
			public int cod;
			public string desc;
			public string cnpj;
		}
		#endregion

		#region Adm/Bandeira cartão
		/// <summary>
		/// 000001 - Administradora de Cartões Sicredi Ltda. - 03.106.213/0001-90
		/// 000002 - Administradora de Cartões Sicredi Ltda.(filial RS) - 03.106.213/0002-71
		/// 000003 - Banco American Express S/A - AMEX - 60.419.645/0001-95
		/// 000004 - BANCO GE - CAPITAL - 62.421.979/0001-29
		/// 000005 - BANCO SAFRA S/A - 58.160.789/0001-28
		/// 000006 - BANCO TOPÁZIO S/A - 07.679.404/0001-00
		/// 000007 - BANCO TRIANGULO S/A - 17.351.180/0001-59
		/// 000008 - BIGCARD Adm. de Convenios e Serv. - 04.627.085/0001-93
		/// 000009 - BOURBON Adm. de Cartões de Crédito - 01.418.852/0001-66
		/// 000010 - CABAL Brasil Ltda. - 03.766.873/0001-06
		/// 000011 - CETELEM Brasil S/A - CFI - 03.722.919/0001-87
		/// 000012 - CIELO S/A - 01.027.058/0001-91
		/// 000013 - CREDI 21 Participações Ltda. - 03.529.067/0001-06
		/// 000014 - ECX CARD Adm. e Processadora de Cartões S/A - 71.225.700/0001-22
		/// 000015 - Empresa Bras. Tec. Adm. Conv. Hom. Ltda. - EMBRATEC - 03.506.307/0001-57
		/// 000016 - EMPÓRIO CARD LTDA - 04.432.048/0001-20
		/// 000017 - FREEDDOM e Tecnologia e Serviços S/A - 07.953.674/0001-50
		/// 000018 - FUNCIONAL CARD LTDA. - 03.322.366/0001-75
		/// 000019 - HIPERCARD Banco Multiplo S/A - 03.012.230/0001-69
		/// 000020 - MAPA Admin. Conv. e Cartões Ltda. - 03.966.317/0001-75
		/// 000021 - Novo Pag Adm. e Proc. de Meios Eletrônicos de Pagto. Ltda. - 00.163.051/0001-34
		/// 000022 - PERNAMBUCANAS Financiadora S/A Crédito, Fin. e Invest. - 43.180.355/0001-12
		/// 000023 - POLICARD Systems e Serviços Ltda. - 00.904.951/0001-95
		/// 000024 - PROVAR Negócios de Varejo Ltda. - 33.098.658/0001-37
		/// 000025 - REDECARD S/A - 01.425.787/0001-01
		/// 000026 - RENNER Adm. Cartões de Crédito Ltda. - 90.055.609/0001-50
		/// 000027 - RP Administração de Convênios Ltda. - 03.007.699/0001-00
		/// 000028 - SANTINVEST S/A Crédito, Financiamento e Investimentos - 00.122.327/0001-36
		/// 000029 - SODEXHO Pass do Brasil Serviços e Comércio S/A - 69.034.668/0001-56
		/// 000030 - SOROCRED Meios de Pagamentos Ltda. - 60.114.865/0001-00
		/// 000031 - Tecnologia Bancária S/A - TECBAN - 51.427.102/0004-71
		/// 000032 - TICKET Serviços S/A - 47.866.934/0001-74
		/// 000033 - TRIVALE Administração Ltda. - 00.604.122/0001-97
		/// 000034 - Unicard Banco Múltiplo S/A - TRICARD - 61.071.387/0001-61
		/// </summary>
		public List<Infor> GetAdmCartao()
		{
			List<Infor> _list = new List<Infor>();
			_list.Add(new Infor() { cod = 000001, desc = "Administradora de Cartões Sicredi Ltda.", cnpj = "03.106.213/0001-90" });
			_list.Add(new Infor() { cod = 000002, desc = "Administradora de Cartões Sicredi Ltda.(filial RS)", cnpj = "03.106.213/0002-71" });
			_list.Add(new Infor() { cod = 000003, desc = "Banco American Express S/A - AMEX", cnpj = "60.419.645/0001-95" });
			_list.Add(new Infor() { cod = 000004, desc = "BANCO GE - CAPITAL", cnpj = "62.421.979/0001-29" });
			_list.Add(new Infor() { cod = 000005, desc = "BANCO SAFRA S/A", cnpj = "58.160.789/0001-28" });
			_list.Add(new Infor() { cod = 000006, desc = "BANCO TOPÁZIO S/A", cnpj = "07.679.404/0001-00" });
			_list.Add(new Infor() { cod = 000007, desc = "BANCO TRIANGULO S/A", cnpj = "17.351.180/0001-59" });
			_list.Add(new Infor() { cod = 000008, desc = "BIGCARD Adm. de Convenios e Serv.", cnpj = "04.627.085/0001-93" });
			_list.Add(new Infor() { cod = 000009, desc = "BOURBON Adm. de Cartões de Crédito", cnpj = "01.418.852/0001-66" });
			_list.Add(new Infor() { cod = 000010, desc = "CABAL Brasil Ltda.", cnpj = "03.766.873/0001-06" });
			_list.Add(new Infor() { cod = 000011, desc = "CETELEM Brasil S/A - CFI", cnpj = "03.722.919/0001-87" });
			_list.Add(new Infor() { cod = 000012, desc = "CIELO S/A", cnpj = "01.027.058/0001-91" });
			_list.Add(new Infor() { cod = 000013, desc = "CREDI 21 Participações Ltda.", cnpj = "03.529.067/0001-06" });
			_list.Add(new Infor() { cod = 000014, desc = "ECX CARD Adm. e Processadora de Cartões S/A", cnpj = "71.225.700/0001-22" });
			_list.Add(new Infor() { cod = 000015, desc = "Empresa Bras. Tec. Adm. Conv. Hom. Ltda. - EMBRATEC", cnpj = "03.506.307/0001-57" });
			_list.Add(new Infor() { cod = 000016, desc = "EMPÓRIO CARD LTDA", cnpj = "04.432.048/0001-20" });
			_list.Add(new Infor() { cod = 000017, desc = "FREEDDOM e Tecnologia e Serviços S/A", cnpj = "07.953.674/0001-50" });
			_list.Add(new Infor() { cod = 000018, desc = "FUNCIONAL CARD LTDA.", cnpj = "03.322.366/0001-75" });
			_list.Add(new Infor() { cod = 000019, desc = "HIPERCARD Banco Multiplo S/A", cnpj = "03.012.230/0001-69" });
			_list.Add(new Infor() { cod = 000020, desc = "MAPA Admin. Conv. e Cartões Ltda.", cnpj = "03.966.317/0001-75" });
			_list.Add(new Infor() { cod = 000021, desc = "Novo Pag Adm. e Proc. de Meios Eletrônicos de Pagto. Ltda.", cnpj = "00.163.051/0001-34" });
			_list.Add(new Infor() { cod = 000022, desc = "PERNAMBUCANAS Financiadora S/A Crédito, Fin. e Invest.", cnpj = "43.180.355/0001-12" });
			_list.Add(new Infor() { cod = 000023, desc = "POLICARD Systems e Serviços Ltda.", cnpj = "00.904.951/0001-95" });
			_list.Add(new Infor() { cod = 000024, desc = "PROVAR Negócios de Varejo Ltda.", cnpj = "33.098.658/0001-37" });
			_list.Add(new Infor() { cod = 000025, desc = "REDECARD S/A", cnpj = "01.425.787/0001-01" });
			_list.Add(new Infor() { cod = 000026, desc = "RENNER Adm. Cartões de Crédito Ltda.", cnpj = "90.055.609/0001-50" });
			_list.Add(new Infor() { cod = 000027, desc = "RP Administração de Convênios Ltda.", cnpj = "03.007.699/0001-00" });
			_list.Add(new Infor() { cod = 000028, desc = "SANTINVEST S/A Crédito, Financiamento e Investimentos", cnpj = "00.122.327/0001-36" });
			_list.Add(new Infor() { cod = 000029, desc = "SODEXHO Pass do Brasil Serviços e Comércio S/A", cnpj = "69.034.668/0001-56" });
			_list.Add(new Infor() { cod = 000030, desc = "SOROCRED Meios de Pagamentos Ltda.", cnpj = "60.114.865/0001-00" });
			_list.Add(new Infor() { cod = 000031, desc = "Tecnologia Bancária S/A - TECBAN", cnpj = "51.427.102/0004-71" });
			_list.Add(new Infor() { cod = 000032, desc = "TICKET Serviços S/A", cnpj = "47.866.934/0001-74" });
			_list.Add(new Infor() { cod = 000033, desc = "TRIVALE Administração Ltda.", cnpj = "00.604.122/0001-97" });
			_list.Add(new Infor() { cod = 000034, desc = "Unicard Banco Múltiplo S/A - TRICARD", cnpj = "61.071.387/0001-61" });
			return _list;
		}

		public Infor GetAdmCartao(int cod)
		{
			List<Infor> _lstInfo = GetAdmCartao();
			Infor _admInfor = new Infor();

			foreach(Infor _info in _lstInfo)
			{
				if(_info.cod == cod) {
					_admInfor = _info;
					break;
				}
			}
			return _admInfor;
		}
		#endregion

		#region Meio de pagamentos

		public List<Infor> GetMeioPgto()
		{
			List<Infor> _list = new List<Infor>();

			_list.Add(new Infor() { cod = 01, desc = "Dinheiro" });
			_list.Add(new Infor() { cod = 02, desc = "Cheque" });
			_list.Add(new Infor() { cod = 03, desc = "Cartão de Crédito" });
			_list.Add(new Infor() { cod = 04, desc = "Cartão de Débito" });
			_list.Add(new Infor() { cod = 05, desc = "Crédito Loja" });
			_list.Add(new Infor() { cod = 10, desc = "Vale Alimentação" });
			_list.Add(new Infor() { cod = 11, desc = "Vale Refeição" });
			_list.Add(new Infor() { cod = 12, desc = "Vale Presente" });
			_list.Add(new Infor() { cod = 13, desc = "Vale Combustível" });
			_list.Add(new Infor() { cod = 99, desc = "Outros" });

			return _list;
		}
		
		public Infor GetMeioPgto(int cod)
		{
			List<Infor> _lstPgto = GetMeioPgto();
			Infor _pgtoInfor = new Infor();

			foreach(Infor _info in _lstPgto)
			{
				if(_info.cod == cod) {
					_pgtoInfor = _info;
					break;
				}
			}
			return _pgtoInfor;
		}

		public Infor GetMeioPgto(string desc)
		{
			List<Infor> _lstPgto = GetMeioPgto();
			Infor _pgtoInfor = new Infor();

			foreach(Infor _info in _lstPgto)
			{
				if(_info.desc.Contains(desc)) {
					_pgtoInfor = _info;
					break;
				}
			}
			return _pgtoInfor;
		}

        #endregion

        #region Arquivos XML SAT

        public struct ListaSchema 
        {
            public string Cfe;
            public string CfeRet;
            public string CfeCanc;
            public string CfeCancRet;
        }
        #endregion

        #region SAT

        public class StatusOp
        {
            public string NumeroSessao { get; set; }
            public string EEEEE { get; set; }
            public string Mensagem { get; set; }
            public string Cod { get; set; }
            public string MsgSEFAZ { get; set; }
            public string NSerie { get; set; }
            public string Tipo_Lan { get; set; }
            public string Lan_IP { get; set; }
            public string Lan_Mac { get; set; }
            public string Lan_Mask { get; set; }
            public string Lan_GW { get; set; }
            public string Lan_Dns_1 { get; set; }
            public string Lan_DNS_2 { get; set; }
            public string Status_Lan { get; set; }
            public string Nivel_Bateria { get; set; }
            public string MT_Total { get; set; }
            public string MT_Usada { get; set; }
            public string Ver_SB { get; set; }
            public string Ver_Layout { get; set; }
            public string Ultimo_CF { get; set; }
            public string Lista_Inicial { get; set; }
            public string Lista_Final { get; set; }
            public string Cert_Emissao { get; set; }
            public string Cert_Vencimento { get; set; }
            public string Estado_Operacao { get; set; }
            public int cEstado_Operacao { get; set; }
            public bool IsConsulta { get; set; }

            public int CFeUltimoTransmitido
            {
                get
                {
                    if(CFePrimeiroNaMemoria > 0)
                        return CFePrimeiroNaMemoria - 1;
                    else
                        return CFeUltimoEmitido;
                }
            }

            public int CFePrimeiroNaMemoria { get { return ChaveToNumCFe(Lista_Inicial); } }

            public int CFeUltimoNaMemoria { get { return ChaveToNumCFe(Lista_Final); } }

            public int CFeUltimoEmitido { get { return ChaveToNumCFe(Ultimo_CF); } }

            public int CFeQtdeNaMemoria
            {
                get
                {
                    if(CFeUltimoNaMemoria < 1)
                        return 0;
                    else
                        return CFeUltimoNaMemoria - CFeUltimoTransmitido;
                }
            }

            public decimal MemoriaTotal { get { return ToMByte(MT_Total); } }

            public decimal MemoriaUtilizada { get { return ToMByte(MT_Usada); } }

            public decimal pMemoriaUtilizada
            {
                get
                {
                    if(MemoriaUtilizada > 0)
                        return MemoriaUtilizada / MemoriaTotal * 100;
                    else
                        return 0;
                }
            }

            public string CNPJ
            {
                get
                {
                    string _cnpj = string.Empty;
                    // Taken from the key's digits, so a "CFe" prefix does not shift it.
                    string _chave = Funcoes.ExtrairNumero(Ultimo_CF);
                    if(_chave.Length >= 20)
                        _cnpj = _chave.Substring(6, 14);
                    return _cnpj;
                }
            }

            public string DH_AtualStr { get; set; }
            public string DH_CFeStr { get; set; }
            public string DH_UltimaStr { get; set; }

            public DateTime DH_Atual { get { return Funcoes.StrToDate(DH_AtualStr); } }

            public DateTime DH_CFe { get { return Funcoes.StrToDate(DH_CFeStr); } }

            public DateTime DH_Ultima { get { return Funcoes.StrToDate(DH_UltimaStr); } }

            private int ToMByte(string valor)
            {
                if(string.IsNullOrWhiteSpace(valor))
                    return 0;
                else {
                    string _numero = Funcoes.ExtrairNumero(valor);
                    string _unidade = valor.Replace(_numero, "").Trim();
                    int _mbyte = 0;
                    List<string> _lstGiga = new List<string> { "gbyte", "g byte", "gigabyte", "giga byte", "gb" };
                    if(_lstGiga.Contains(_unidade.ToLower()))
                        _mbyte = Funcoes.StrToInt(_numero) * 1024;
                    else
                        _mbyte = Funcoes.StrToInt(_numero);
                    return _mbyte;
                }
            }

            private int ChaveToNumCFe(string chave)
            {
                if(string.IsNullOrWhiteSpace(chave))
                    return 0;
                else {
                    int _numCFe = 0;
                    try {
                        chave = Funcoes.ExtrairNumero(chave);
                        chave = chave.Substring(31, 6);
                        int.TryParse(chave, out _numCFe);
                    } catch {
                    }
                    return _numCFe;
                }
            }
        }

        public enum Funcao : int 
        {
		    Cfe         = 0,
		    CfeRet      = 1,
		    CfeCanc     = 2,
		    CfeCancRet  = 3,
            Config      = 4,
            Email       = 5,
            PastaMes    = 6,
            PastaNuvem  = 7
	    }

        public enum Operacao : int
        {
            AtivarSAT                        = 0,
            ConfigurarInterfaceDeRede        = 1,
            AssociarAssinatura               = 2,
            AtualizarSoftwareSAT             = 3,
            TesteFimAFim                     = 4,
            BloquearSAT                      = 5,
            DesbloquearSAT                   = 6,
            ConsultarSAT                     = 7,
            ConsultarStatusOperacional       = 8,
            ExtrairLogs                      = 9,
            EnviarDadosVenda                 = 10,
            CancelarUltimaVenda              = 11,
            ComunicarCertificadoICPBRASIL    = 12,
            Outras_LerConfig                 = 13,            
            Desconhecida                     = 100,
        };

        public enum Status : int
        {
            Sucesso = 0,
            Erro    = 1
        };

        
        public struct LogAtividade
        {
            public Operacao operacao;
            public Status status;
            public string msg;
        };

        public enum TipoArredonda : int
        {
            Normal          = 0,
            TruncaParaBaixo = 1,
            TruncaParaCima  = 2
        }

        [Serializable]
        public enum VersaoSW
        {
            [XmlEnum( Name =  "0006")]
            Versao0_06 = 20150701,
            [XmlEnum("Schema6")]
            Versao006Old = 20150701,
            [XmlEnum("0007")]
            Versao0_07 = 20160401,
            [XmlEnum("Schema7")]
            Versao007Old = 20160401,            
            [XmlEnum("0008")]
            Versao0_08 = 20180801,
            [XmlEnum("Schema8")]
            Versao008Old = 20180801,            
        }

        [Serializable]
        [GeneratedCode("xsd", "2.0.50727.42")]
        [XmlTypeAttribute(Namespace = "http://www.portalfiscal.inf.br/nfe")]
        public enum TAmb
        {
            /// <remarks/>
            [XmlEnumAttribute("1")]
            Item1,

            /// <remarks/>
            [XmlEnumAttribute("2")]
            Item2,
        }

        [Serializable]
        [GeneratedCode("xsd", "2.0.50727.42")]
        [XmlTypeAttribute(Namespace = "http://www.portalfiscal.inf.br/nfe")]
        public enum TCodUfIBGE
        {

            /// <remarks/>
            [XmlEnumAttribute("11")]
            Item11,

            /// <remarks/>
            [XmlEnumAttribute("12")]
            Item12,

            /// <remarks/>
            [XmlEnumAttribute("13")]
            Item13,

            /// <remarks/>
            [XmlEnumAttribute("14")]
            Item14,

            /// <remarks/>
            [XmlEnumAttribute("15")]
            Item15,

            /// <remarks/>
            [XmlEnumAttribute("16")]
            Item16,

            /// <remarks/>
            [XmlEnumAttribute("17")]
            Item17,

            /// <remarks/>
            [XmlEnumAttribute("21")]
            Item21,

            /// <remarks/>
            [XmlEnumAttribute("22")]
            Item22,

            /// <remarks/>
            [XmlEnumAttribute("23")]
            Item23,

            /// <remarks/>
            [XmlEnumAttribute("24")]
            Item24,

            /// <remarks/>
            [XmlEnumAttribute("25")]
            Item25,

            /// <remarks/>
            [XmlEnumAttribute("26")]
            Item26,

            /// <remarks/>
            [XmlEnumAttribute("27")]
            Item27,

            /// <remarks/>
            [XmlEnumAttribute("28")]
            Item28,

            /// <remarks/>
            [XmlEnumAttribute("29")]
            Item29,

            /// <remarks/>
            [XmlEnumAttribute("31")]
            Item31,

            /// <remarks/>
            [XmlEnumAttribute("32")]
            Item32,

            /// <remarks/>
            [XmlEnumAttribute("33")]
            Item33,

            /// <remarks/>
            [XmlEnumAttribute("35")]
            Item35,

            /// <remarks/>
            [XmlEnumAttribute("41")]
            Item41,

            /// <remarks/>
            [XmlEnumAttribute("42")]
            Item42,

            /// <remarks/>
            [XmlEnumAttribute("43")]
            Item43,

            /// <remarks/>
            [XmlEnumAttribute("50")]
            Item50,

            /// <remarks/>
            [XmlEnumAttribute("51")]
            Item51,

            /// <remarks/>
            [XmlEnumAttribute("52")]
            Item52,

            /// <remarks/>
            [XmlEnumAttribute("53")]
            Item53,

            /// <remarks/>
            [XmlEnumAttribute("91")]
            Item91,

        }

        [Serializable]
        [GeneratedCode("xsd", "2.0.50727.42")]
        [XmlTypeAttribute(Namespace = "http://www.portalfiscal.inf.br/nfe")]
        public enum TUf
        {

            /// <remarks/>
            [XmlEnumAttribute("AC")]
            AC,

            /// <remarks/>
            [XmlEnumAttribute("AL")]
            AL,

            /// <remarks/>
            [XmlEnumAttribute("AM")]
            AM,

            /// <remarks/>
            [XmlEnumAttribute("AP")]
            AP,

            /// <remarks/>
            [XmlEnumAttribute("BA")]
            BA,

            /// <remarks/>
            [XmlEnumAttribute("CE")]
            CE,

            /// <remarks/>
            [XmlEnumAttribute("DF")]
            DF,

            /// <remarks/>
            [XmlEnumAttribute("ES")]
            ES,

            /// <remarks/>
            [XmlEnumAttribute("GO")]
            GO,

            /// <remarks/>
            [XmlEnumAttribute("MA")]
            MA,

            /// <remarks/>
            [XmlEnumAttribute("MG")]
            MG,

            /// <remarks/>
            [XmlEnumAttribute("MS")]
            MS,

            /// <remarks/>
            [XmlEnumAttribute("MT")]
            MT,

            /// <remarks/>
            [XmlEnumAttribute("PA")]
            PA,

            /// <remarks/>
            [XmlEnumAttribute("PB")]
            PB,

            /// <remarks/>
            [XmlEnumAttribute("PE")]
            PE,

            /// <remarks/>
            [XmlEnumAttribute("PI")]
            PI,

            /// <remarks/>
            [XmlEnumAttribute("PR")]
            PR,

            /// <remarks/>
            [XmlEnumAttribute("RJ")]
            RJ,

            /// <remarks/>
            [XmlEnumAttribute("RN")]
            RN,

            /// <remarks/>
            [XmlEnumAttribute("RO")]
            RO,

            /// <remarks/>
            [XmlEnumAttribute("RR")]
            RR,

            /// <remarks/>
            [XmlEnumAttribute("RS")]
            RS,

            /// <remarks/>
            [XmlEnumAttribute("SC")]
            SC,

            /// <remarks/>
            [XmlEnumAttribute("SE")]
            SE,

            /// <remarks/>
            [XmlEnumAttribute("SP")]
            SP,

            /// <remarks/>
            [XmlEnumAttribute("TO")]
            TO,

            /// <remarks/>
            [XmlEnumAttribute("EX")]
            EX,
        }

        public enum tpCertificado : int
        {
            ACSAT = 0,
            ICPBrasil = 1            
        }

        [Serializable]
        public enum SATFab
        {
            [XmlEnum("DIMEP")]     DIMEP     = 0,        
            [XmlEnum("BEMATECH")]  BEMATECH  = 1,
            [XmlEnum("TANCA")]     TANCA     = 2,
            [XmlEnum("ELGIN")]     ELGIN     = 3,            
            [XmlEnum("NITERE")]    NITERE    = 4,
            [XmlEnum("DARUMA")]    DARUMA    = 5,
            [XmlEnum("GERTEC")]    GERTEC    = 6,
            [XmlEnum("KRYPTUS")]   KRYPTUS   = 7,          // (CNPJ: 08.339.327/0001-45)          
            [XmlEnum("ControlID")] ControlID = 8,          // (CNPJ: 13.658.134/0001-33)          
            [XmlEnum("EPSON")]     EPSON     = 9,          // (CNPJ: 56.889.634/0001-38)          
            [XmlEnum("ImpressoraNakaoka")] ImpressoraNakaoka = 10,
            [XmlEnum("GERSATNUVEM")] GERSATNUVEM = 11,
            [XmlEnum("GertecMFe")] GertecMFe = 12
        }
        #endregion
    }    
}
