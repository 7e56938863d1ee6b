/*
 * Caixa sends commands to the SAT device through ImportSATDLL and returns each reply as an array
 * of the fields between '|' characters. Most commands make up to four attempts, each with a fresh
 * value from Funcoes.GetSessao(), and validaRet reads the reply text to decide whether to try
 * again. EnviarCfe works differently: it first checks the device with ConsultarSAT and then sends
 * the sale only once. Any exception is written to the Log folder under
 * variaveis.Instance.PathStartup and rethrown as a new Exception whose text includes the original
 * message. ImportSATDLL builds one ISATDLL implementation on its first call, chosen by
 * variaveis.Instance.Param.SATMod, and every later call goes to that same object.
 */
using System;
using System.Threading;
using zenvara.sat.uteis;

namespace zenvara.sat.externo
{
    /// <summary>
    /// Holds no state of its own. What it reads and changes lives in variaveis.Instance: the
    /// activation code, the SAT model, the nTentativas counter, the debug flag and the startup
    /// path.
    /// </summary>
    public static class Caixa
    {
        #region enumeração
        /// <summary>
        /// The verdict of validaRet on one reply. Callers only test for TenteNovamente, so Continue
        /// and Finalize end their retry loop the same way. The difference is that validaRet raises
        /// nTentativas before returning Finalize and leaves it alone before Continue.
        /// </summary>
        public enum TpRetorno
        {
            /// <summary>
            /// The reply matched none of the error texts that validaRet looks for.
            /// </summary>
            Continue,
            /// <summary>
            /// The caller's loop runs another attempt if any of its four remain.
            /// </summary>
            TenteNovamente,
            /// <summary>
            /// The reply matched an error text for which validaRet asks for no retry.
            /// </summary>
            Finalize
        }
        #endregion enumeração        

        #region 1-comando
        /// <summary>
        /// Sends the sale data with the configured activation code. If the device is not
        /// operational, it returns the ConsultarSAT fields instead of a sale reply, so callers must
        /// read the code field to tell which one they got. There is no retry loop and no validaRet
        /// pass here, so the sale reply is not converted by Funcoes.ToUTF8.
        /// </summary>
        public static string[] EnviarCfe(string dados)
        {
            string CSR = string.Empty;
            try
            {
                // IsOperacional runs ConsultarSAT, which makes its own four attempts. When it
                // returns false, it has already placed the consult reply in CSR, and that text
                // goes on to the Split at the end.
                if (IsOperacional(ref CSR))
                {
                    // Single attempt, with a session value drawn fresh from Funcoes.GetSessao().
                    CSR = ImportSATDLL.mEnviarDadosVenda(Funcoes.GetSessao(), variaveis.Instance.Param.cAtivacao, dados);
                    // Removes characters that XML does not allow before the reply is written to
                    // the debug file or split.
                    CSR = Funcoes.CleanInvalidXmlChars(CSR);
                }
            }
            catch (Exception ex)
            {
                variaveis.Instance.getRowsObs();
                string msg = string.Empty;
                // CSR still holds its empty start value if ConsultarSAT or the sale call threw, so
                // the log then shows "CSR:[]".
                if (CSR != null)
                    msg += "CSR:[" + CSR + "]" + Environment.NewLine;
                // The full sale data goes into the log so the failing request can be seen next to
                // the exception details.
                msg += "dados:[" + dados + "]" + Environment.NewLine;
                msg += "Message:[" + ex.Message + "]" + Environment.NewLine;
                msg += "Source:[" + ex.Source + "]" + Environment.NewLine;
                msg += "StackTrace:[" + ex.StackTrace + "]" + Environment.NewLine;
                if (ex.InnerException != null)
                {
                    msg += "InnerMessage:[" + ex.InnerException.Message + "]" + Environment.NewLine;
                    msg += "InnerSource:[" + ex.InnerException.Source + "]" + Environment.NewLine;
                    msg += "InnerStackTrace:[" + ex.InnerException.StackTrace + "]" + Environment.NewLine;
                }

                Tipos.LogAtividade oLogAtividade = new Tipos.LogAtividade();

                oLogAtividade.msg = msg;
                oLogAtividade.operacao = Tipos.Operacao.Desconhecida;
                oLogAtividade.status = Tipos.Status.Erro;

                // The log is written before the throw, so the details survive even if the caller
                // discards the exception.
                SatIO.GravarLog(variaveis.Instance.PathStartup + @"\Log", oLogAtividade);
                // The original message is appended right after the fixed text with no separator;
                // for example "Timeout" yields "...enviar venda ao SAT!Timeout".
                throw new Exception("Erro ao tentar enviar venda ao SAT!" + ex.Message);
            }

            // The debug copy is written only when nothing was thrown, and that includes the
            // not-operational case.
            if (variaveis.Instance.debug)
                SatIO.GravarTXT(CSR, Tipos.Funcao.CfeRet);

            // An empty CSR splits into one empty field, not an empty array.
            return CSR.Split('|');
        }

        /// <summary>
        /// The device counts as ready only when the second field of the ConsultarSAT reply is
        /// exactly "08000". For example, "123|08000|..." returns true and leaves cSR untouched.
        /// "123|08098|..." returns false and sets cSR to that same text.
        /// </summary>
        private static bool IsOperacional(ref string cSR)
        {
            string[] retorno = Caixa.ConsultarSAT();
            string codigo = string.Empty;

            // A reply with one field, such as an empty string, leaves codigo empty and so counts
            // as not operational.
            if (retorno.Length > 1)
                codigo = retorno[1];

            if (codigo.Equals("08000") == true)
            {
                return true;
            }
            else
            {
                // Rejoins the fields, giving the caller the consult reply after the UTF-8
                // conversion that validaRet applied inside ConsultarSAT.
                cSR = String.Join("|", retorno);
                return false;
            }
        }

        /// <summary>
        /// Replaces CSR in place with its Funcoes.ToUTF8 form and classifies it by substring tests
        /// on the lowercased text. The first matching branch wins, so a reply containing both
        /// "duplicado" and "porta de comunicacao" is treated as a port error. Because CSR is passed
        /// by ref, callers split the converted text, not the raw reply. Every branch except the
        /// port error and Continue adds one to variaveis.Instance.nTentativas.
        /// </summary>
        private static TpRetorno validaRet(ref string CSR)
        {
            //transcodifica-se a saida do retorno para UTF8
            CSR = Funcoes.ToUTF8(CSR);

            // Lowercasing makes the match ignore case. The pattern carries accented letters, so it
            // only matches if ToUTF8 produced them correctly.
            if (CSR.ToLower().Contains("código de ativação inválido"))
            {
                variaveis.Instance.nTentativas += 1;
                return TpRetorno.Finalize;
            }
            else if (CSR.ToLower().Contains("08099") && CSR.ToLower().Contains("sat / ac erro desconhecido"))
            {
                // Both the code 08099 and the text must appear in the reply. Either one alone
                // falls through to the later checks.
                variaveis.Instance.nTentativas += 1;
                return TpRetorno.Finalize;
            }
            else if (CSR.ToLower().Contains("porta de comunicacao"))
            {
                // Waits 50 ms and asks for a retry without adding to nTentativas.
                Thread.Sleep(50);
                return TpRetorno.TenteNovamente;
            }
            else if (CSR.ToLower().Contains("duplicado"))
            {
                // Draws and discards six session values before the retry, and the retry then draws
                // its own. CancelarCfe keeps using the nSessao it was given, so there these draws
                // do not change what the retry sends.
                for (int i = 0; i < 6; i++)
                {
                    Funcoes.GetSessao();
                }
                variaveis.Instance.nTentativas += 1;
                return TpRetorno.TenteNovamente;
            }
            else if (CSR.ToLower().Contains("sat em processamento"))
            {
                // Waits 50 ms, counts the attempt and asks for a retry.
                Thread.Sleep(50);
                variaveis.Instance.nTentativas += 1;
                return TpRetorno.TenteNovamente;
            }

            // Any other reply, whether success or an error not listed above, ends the caller's
            // loop.
            return TpRetorno.Continue;

        }

        /// <summary>
        /// Cancels with the caller's own session value, activation code, key chCfe and data. Unlike
        /// the other commands, the session is not redrawn, so every retry resends the same nSessao.
        /// </summary>
        public static string[] CancelarCfe(string nSessao, string cAtivacao, string chCfe, string dados)
        {
            string CSR = string.Empty;

            try
            {
                // Up to four attempts. If all four come back TenteNovamente, the last reply is
                // returned as is and no error is raised.
                for (int i = 0; i < 4; i++)
                {
                    CSR = ImportSATDLL.mCancelarUltimaVenda(nSessao, cAtivacao, chCfe, dados);
                    if (validaRet(ref CSR) != TpRetorno.TenteNovamente)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Tipos.LogAtividade oLogAtividade = new Tipos.LogAtividade();
                // The log records the cancel data and the exception message, not the device reply.
                oLogAtividade.msg = dados + "--" + "Erro " + ex.Message;
                oLogAtividade.operacao = Tipos.Operacao.Desconhecida;
                oLogAtividade.status = Tipos.Status.Erro;
                SatIO.GravarLog(variaveis.Instance.PathStartup + @"\Log", oLogAtividade);
                throw new Exception("Erro ao tentar comunicar com SAT!" + ex.Message);
            }
            // Splits the converted text that validaRet left in CSR after the last attempt.
            return CSR.Split('|');
        }

        //DesbloquearSAT

        public static string[] DesbloquearSAT()
        {
            string CSR = string.Empty;
            try
            {
                for (int i = 0; i < 4; i++)
                {
                    // Same four-attempt pattern as the other commands, with a new session value
                    // for each attempt.
                    CSR = ImportSATDLL.mDesbloquearSAT(Funcoes.GetSessao(), variaveis.Instance.Param.cAtivacao);
                    if (validaRet(ref CSR) != TpRetorno.TenteNovamente)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Tipos.LogAtividade oLogAtividade = new Tipos.LogAtividade();
                // Only the exception message is logged here; CSR is not included.
                oLogAtividade.msg = "Erro " + ex.Message;
                oLogAtividade.operacao = Tipos.Operacao.Desconhecida;
                oLogAtividade.status = Tipos.Status.Erro;
                SatIO.GravarLog(variaveis.Instance.PathStartup + @"\Log", oLogAtividade);
                throw new Exception("Erro ao tentar comunicar com SAT!" + ex.Message);
            }
            return CSR.Split('|');
        }

        //AtivarSAT

        public static string[] AtivarSAT(int iCert, string cnpj, int cUF)
        {
            string CSR = string.Empty;
            try
            {
                for (int i = 0; i < 4; i++)
                {
                    // iCert, cnpj and cUF are passed through unchanged together with the
                    // configured activation code.
                    CSR = ImportSATDLL.mAtivarSAT(Funcoes.GetSessao(), iCert, variaveis.Instance.Param.cAtivacao, cnpj, cUF);
                    if (validaRet(ref CSR) != TpRetorno.TenteNovamente)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Tipos.LogAtividade oLogAtividade = new Tipos.LogAtividade();
                oLogAtividade.msg = "Erro " + ex.Message;
                oLogAtividade.operacao = Tipos.Operacao.Desconhecida;
                oLogAtividade.status = Tipos.Status.Erro;
                SatIO.GravarLog(variaveis.Instance.PathStartup + @"\Log", oLogAtividade);
                throw new Exception("Erro ao tentar comunicar com SAT!" + ex.Message);
            }
            return CSR.Split('|');
        }

        //ConfigurarInterfaceDeRede

        public static string ConfigurarInterfaceDeRede(int x)
        {
            return "";
        }

        //AssociarAssinatura

        public static string[] AssociarAssinatura(string[] cnpjs, string ass)
        {
            string CSR = string.Empty;
            try
            {
                for (int i = 0; i < 4; i++)
                {
                    // DARUMA receives the CNPJ array as is. Every other model receives cnpjs[0]
                    // and cnpjs[1] joined with no separator, so cnpjs needs at least two entries.
                    // With fewer, the IndexOutOfRangeException is logged and rethrown like a
                    // device error.
                    if (variaveis.Instance.Param.SATMod == Tipos.SATFab.DARUMA)
                        CSR = ImportSATDLL.mAssociarAssinatura(Funcoes.GetSessao(), variaveis.Instance.Param.cAtivacao, cnpjs, ass);
                    else
                        CSR = ImportSATDLL.mAssociarAssinatura(Funcoes.GetSessao(), variaveis.Instance.Param.cAtivacao, cnpjs[0] + cnpjs[1], ass);

                    if (validaRet(ref CSR) != TpRetorno.TenteNovamente)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Tipos.LogAtividade oLogAtividade = new Tipos.LogAtividade();
                // CSR holds the last reply seen, or the empty start value if the first call threw.
                oLogAtividade.msg = CSR + "--" + "Erro " + ex.Message;
                oLogAtividade.operacao = Tipos.Operacao.Desconhecida;
                oLogAtividade.status = Tipos.Status.Erro;
                SatIO.GravarLog(variaveis.Instance.PathStartup + @"\Log", oLogAtividade);
                throw new Exception("Erro ao tentar comunicar com SAT!" + ex.Message);
            }
            return CSR.Split('|');
        }

        //AtualizarSoftwareSAT

        public static string[] AtualizarSoftwareSAT()
        {
            string CSR = string.Empty;
            try
            {
                for (int i = 0; i < 4; i++)
                {
                    // Only the session value and the activation code are sent; the reply is
                    // checked and split like the other commands.
                    CSR = ImportSATDLL.mAtualizarSoftwareSAT(Funcoes.GetSessao(), variaveis.Instance.Param.cAtivacao);
                    if (validaRet(ref CSR) != TpRetorno.TenteNovamente)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Tipos.LogAtividade oLogAtividade = new Tipos.LogAtividade();
                oLogAtividade.msg = CSR + "--" + "Erro " + ex.Message;
                oLogAtividade.operacao = Tipos.Operacao.Desconhecida;
                oLogAtividade.status = Tipos.Status.Erro;
                SatIO.GravarLog(variaveis.Instance.PathStartup + @"\Log", oLogAtividade);
                throw new Exception("Erro ao tentar comunicar com SAT!" + ex.Message);
            }
            return CSR.Split('|');
        }

        //TesteFimAFim

        public static string[] TesteFimAFim(string pDadosVenda)
        {
            string CSR = string.Empty;
            try
            {
                for (int i = 0; i < 4; i++)
                {
                    // pDadosVenda is passed unchanged, and unlike EnviarCfe there is no
                    // operational check before the call.
                    CSR = ImportSATDLL.mTesteFimAFim(Funcoes.GetSessao(), variaveis.Instance.Param.cAtivacao, pDadosVenda);
                    if (validaRet(ref CSR) != TpRetorno.TenteNovamente)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Tipos.LogAtividade oLogAtividade = new Tipos.LogAtividade();
                oLogAtividade.msg = CSR + "--" + "Erro " + ex.Message;
                oLogAtividade.operacao = Tipos.Operacao.Desconhecida;
                oLogAtividade.status = Tipos.Status.Erro;
                SatIO.GravarLog(variaveis.Instance.PathStartup + @"\Log", oLogAtividade);
                throw new Exception("Erro ao tentar comunicar com SAT!" + ex.Message);
            }
            return CSR.Split('|');
        }

        //BloquearSAT

        public static string[] BloquearSAT()
        {
            string CSR = string.Empty;
            try
            {
                for (int i = 0; i < 4; i++)
                {
                    // Same retry pattern; the reply fields come back unchanged after the UTF-8
                    // conversion.
                    CSR = ImportSATDLL.mBloquearSAT(Funcoes.GetSessao(), variaveis.Instance.Param.cAtivacao);
                    if (validaRet(ref CSR) != TpRetorno.TenteNovamente)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Tipos.LogAtividade oLogAtividade = new Tipos.LogAtividade();
                oLogAtividade.msg = CSR + "--" + "Erro " + ex.Message;
                oLogAtividade.operacao = Tipos.Operacao.Desconhecida;
                oLogAtividade.status = Tipos.Status.Erro;
                SatIO.GravarLog(variaveis.Instance.PathStartup + @"\Log", oLogAtividade);
                throw new Exception("Erro ao tentar comunicar com SAT!" + ex.Message);
            }
            return CSR.Split('|');
        }

        //ConsultarSAT

        public static string[] ConsultarSAT()
        {
            string CSR = string.Empty;
            try
            {

                for (int i = 0; i < 4; i++)
                {
                    // Sends only a session value, with no activation code. IsOperacional relies on
                    // this query before every sale.
                    CSR = ImportSATDLL.mConsultarSAT(Funcoes.GetSessao());
                    if (validaRet(ref CSR) != TpRetorno.TenteNovamente)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Tipos.LogAtividade oLogAtividade = new Tipos.LogAtividade();
                oLogAtividade.msg = CSR + "--" + "Erro " + ex.Message;
                oLogAtividade.operacao = Tipos.Operacao.Desconhecida;
                oLogAtividade.status = Tipos.Status.Erro;
                SatIO.GravarLog(variaveis.Instance.PathStartup + @"\Log", oLogAtividade);
                throw new Exception("Erro ao tentar comunicar com SAT!" + ex.Message);
            }
            return CSR.Split('|');
        }

        //ConsultarStatusOperacional

        public static string[] ConsultarStatusOperacional()
        {
            string CSR = string.Empty;
            try
            {                
                for (int i = 0; i < 4; i++)
                {
                    // ConsultarStatusOperacionalToObj reads these fields by position, so their
                    // order in the device reply matters.
                    CSR = ImportSATDLL.mConsultarStatusOperacional(Funcoes.GetSessao(), variaveis.Instance.Param.cAtivacao);
                    if (validaRet(ref CSR) != TpRetorno.TenteNovamente)
                    {
                        break;
                    }
                }                
            }
            catch (Exception ex)
            {
                Tipos.LogAtividade oLogAtividade = new Tipos.LogAtividade();
                oLogAtividade.msg = CSR + "--" + "Erro " + ex.Message;
                oLogAtividade.operacao = Tipos.Operacao.Desconhecida;
                oLogAtividade.status = Tipos.Status.Erro;
                SatIO.GravarLog(variaveis.Instance.PathStartup + @"\Log", oLogAtividade);
                throw new Exception("Erro ao tentar comunicar com SAT!" + ex.Message);
            }
            return CSR.Split('|');
        }

        /// <summary>
        /// Runs ConsultarStatusOperacional and fills StatusOp from the reply fields in their order.
        /// IsConsulta is true only for the success code 10000; an error reply leaves the device's
        /// message in Mensagem.
        /// </summary>
        public static Tipos.StatusOp ConsultarStatusOperacionalToObj()
        {
            string[] ret = ConsultarStatusOperacional();
            // Returns the trimmed field, or an empty string when the reply is shorter, so a short
            // or error reply never causes an index exception. For example, with "55|10000|ok",
            // campo(3) and every index above it give "".
            string campo(int i) => i < ret.Length ? ret[i].Trim() : string.Empty;

            Tipos.StatusOp statusOp = new Tipos.StatusOp();
            statusOp.NumeroSessao = campo(0);
            statusOp.EEEEE = campo(1);
            statusOp.Mensagem = campo(2);
            statusOp.Cod = campo(3);
            statusOp.MsgSEFAZ = campo(4);
            // An exact comparison after trimming; a missing second field gives "" and so false.
            statusOp.IsConsulta = statusOp.EEEEE == "10000";
            if (!statusOp.IsConsulta)
                return statusOp;

            statusOp.NSerie = campo(5);
            statusOp.Tipo_Lan = campo(6);
            statusOp.Lan_IP = campo(7);
            statusOp.Lan_Mac = campo(8);
            statusOp.Lan_Mask = campo(9);
            statusOp.Lan_GW = campo(10);
            statusOp.Lan_Dns_1 = campo(11);
            statusOp.Lan_DNS_2 = campo(12);
            statusOp.Status_Lan = campo(13);
            statusOp.Nivel_Bateria = campo(14);
            statusOp.MT_Total = campo(15);
            statusOp.MT_Usada = campo(16);
            statusOp.DH_AtualStr = campo(17);
            statusOp.Ver_SB = campo(18);
            statusOp.Ver_Layout = campo(19);
            statusOp.Ultimo_CF = campo(20);
            statusOp.Lista_Inicial = campo(21);
            statusOp.Lista_Final = campo(22);
            statusOp.DH_CFeStr = campo(23);
            statusOp.DH_UltimaStr = campo(24);
            statusOp.Cert_Emissao = campo(25);
            statusOp.Cert_Vencimento = campo(26);
            statusOp.Estado_Operacao = campo(27);
            // TryParse leaves cEstado at 0 when field 27 is empty or not a number, so 0 can mean
            // either state 0 or no value.
            int.TryParse(statusOp.Estado_Operacao, out int cEstado);
            statusOp.cEstado_Operacao = cEstado;
            return statusOp;
        }

        //ExtrairLogs

        public static string[] ExtrairLogs()
        {
            string CSR = string.Empty;
            try
            {
                for (int i = 0; i < 4; i++)
                {
                    // Sends the session value and activation code, with the same retry pattern and
                    // splitting.
                    CSR = ImportSATDLL.mExtrairLogs(Funcoes.GetSessao(), variaveis.Instance.Param.cAtivacao);
                    if (validaRet(ref CSR) != TpRetorno.TenteNovamente)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Tipos.LogAtividade oLogAtividade = new Tipos.LogAtividade();
                oLogAtividade.msg = CSR + "--" + "Erro " + ex.Message;
                oLogAtividade.operacao = Tipos.Operacao.Desconhecida;
                oLogAtividade.status = Tipos.Status.Erro;
                SatIO.GravarLog(variaveis.Instance.PathStartup + @"\Log", oLogAtividade);
                throw new Exception("Erro ao tentar comunicar com SAT!" + ex.Message);
            }
            return CSR.Split('|');
        }

        //ComunicarCertificadoICPBRASIL

        public static string[] ComunicarCertificadoICPBRASIL(string certificado)
        {
            string CSR = string.Empty;
            try
            {
                for (int i = 0; i < 4; i++)
                {
                    // The certificate text is passed as given; only the reply is converted and
                    // split.
                    CSR = ImportSATDLL.mComunicarCertificadoICPBRASIL(Funcoes.GetSessao(), variaveis.Instance.Param.cAtivacao, certificado);
                    if (validaRet(ref CSR) != TpRetorno.TenteNovamente)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Tipos.LogAtividade oLogAtividade = new Tipos.LogAtividade();
                oLogAtividade.msg = CSR + "--" + "Erro " + ex.Message;
                oLogAtividade.operacao = Tipos.Operacao.Desconhecida;
                oLogAtividade.status = Tipos.Status.Erro;
                SatIO.GravarLog(variaveis.Instance.PathStartup + @"\Log", oLogAtividade);
                throw new Exception("Erro ao tentar comunicar com SAT!" + ex.Message);
            }
            return CSR.Split('|');
        }
        #endregion 1-comando
    }

    #region 2-DLL   
    /// <summary>
    /// A static layer over one shared ISATDLL instance. Each method calls InstanceISAT to make sure
    /// the instance exists, forwards its arguments unchanged and returns the driver's reply string.
    /// Exceptions go back to the caller, which in Caixa logs and wraps them.
    /// </summary>
    internal class ImportSATDLL
    {
        #region Atributos
        /// <summary>
        /// Null until the first call to InstanceISAT; after that, every method in this class uses
        /// the same instance.
        /// </summary>
        private static ISATDLL SATDLL;
        #endregion Atributos
        public static string mTesteFimAFim(string nSessao, string cAtivacao, string pDadosVenda)
        {

            try
            {
                // Must come before the forward, because SATDLL starts out null.
                InstanceISAT();
                return SATDLL.mTesteFimAFim(nSessao, cAtivacao, pDadosVenda);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static string mConsultarStatusOperacional(string nSessao, string cAtivacao)
        {

            try
            {
                InstanceISAT();
                return SATDLL.mConsultarStatusOperacional(nSessao, cAtivacao);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static string mAtivarSAT(string nSessao, int subComando, string cAtivacao, string CNPJ, int cUF)
        {
            try
            {
                InstanceISAT();
                return SATDLL.mAtivarSAT(nSessao, subComando, cAtivacao, CNPJ, cUF);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static string mComunicarCertificadoICPBRASIL(string nSessao, string cAtivacao, string certificado)
        {
            try
            {
                InstanceISAT();
                return SATDLL.mComunicarCertificadoICPBRASIL(nSessao, cAtivacao, certificado);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static string mEnviarDadosVenda(string nSessao, string cAtivacao, string pDadosVenda)
        {
            try
            {
                InstanceISAT();
                return SATDLL.mEnviarDadosVenda(nSessao, cAtivacao, pDadosVenda);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static string mCancelarUltimaVenda(string nSessao, string cAtivacao, string chave, string pDadosCanc)
        {
            try
            {
                InstanceISAT();
                return SATDLL.mCancelarUltimaVenda(nSessao, cAtivacao, chave, pDadosCanc);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static string mConsultarSAT(string nSessao)
        {

            try
            {
                InstanceISAT();
                return SATDLL.mConsultarSAT(nSessao);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static string mConsultarNumeroSessao(string nSessao, string cAtivacao, int cNumeroDeSessao)
        {
            try
            {
                InstanceISAT();
                return SATDLL.mConsultarNumeroSessao(nSessao, cAtivacao, cNumeroDeSessao);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static string mConfigurarInterfaceDeRede(string nSessao, string cAtivacao, string pDadosConfig)
        {
            try
            {
                InstanceISAT();
                return SATDLL.mConfigurarInterfaceDeRede(nSessao, cAtivacao, pDadosConfig);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Overload that takes the CNPJ values as one string; Caixa uses it for every model except
        /// DARUMA.
        /// </summary>
        public static string mAssociarAssinatura(string nSessao, string cAtivacao, string CNPJvalue, string assinaturaCNPJs)
        {
            try
            {
                InstanceISAT();
                return SATDLL.mAssociarAssinatura(nSessao, cAtivacao, CNPJvalue, assinaturaCNPJs);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Overload that takes the CNPJ values as an array; Caixa uses it only for DARUMA.
        /// </summary>
        public static string mAssociarAssinatura(string nSessao, string cAtivacao, string[] CNPJvalue, string assinaturaCNPJs)
        {
            try
            {
                InstanceISAT();
                return SATDLL.mAssociarAssinatura(nSessao, cAtivacao, CNPJvalue, assinaturaCNPJs);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static string mAtualizarSoftwareSAT(string nSessao, string cAtivacao)
        {
            try
            {
                InstanceISAT();
                return SATDLL.mAtualizarSoftwareSAT(nSessao, cAtivacao);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static string mExtrairLogs(string nSessao, string cAtivacao)
        {
            try
            {
                InstanceISAT();
                return SATDLL.mExtrairLogs(nSessao, cAtivacao);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static string mBloquearSAT(string nSessao, string cAtivacao)
        {
            try
            {
                InstanceISAT();
                return SATDLL.mBloquearSAT(nSessao, cAtivacao);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static string mDesbloquearSAT(string nSessao, string cAtivacao)
        {
            try
            {
                InstanceISAT();
                return SATDLL.mDesbloquearSAT(nSessao, cAtivacao);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static string mTrocarCodigoDeAtivacao(string nSessao, string cAtivacao, string opcao, string novoCodigo, string confNovoCodigo)
        {
            try
            {
                InstanceISAT();
                return SATDLL.mTrocarCodigoDeAtivacao(nSessao, cAtivacao, opcao, novoCodigo, confNovoCodigo);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static void InstanceISAT()
        {
            // Returns at once when SATDLL is already set, so SATMod is read only on the first
            // call. A later change to SATMod does not switch the driver.
            if (SATDLL != null) return;

            switch (variaveis.Instance.Param.SATMod)
            {
                // Both Gertec models share the SATGertec driver.
                case Tipos.SATFab.GERTEC:
                case Tipos.SATFab.GertecMFe:
                    SATDLL = new SATGertec();
                    break;
                // Every other model, DARUMA included, gets SATGenerico.
                default:
                    SATDLL = new SATGenerico();
                    break;
            }                  
        }
    }
    #endregion 2-DLL
}
