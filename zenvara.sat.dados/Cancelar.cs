/*
 * Turns the SAT device's pipe-split answer to a cancellation request into a list of pipe-keyed
 * result lines, and also writes and schema-checks the cancellation XML. On success, RetornoOK
 * decodes the returned XML, updates the last-CFe state in variaveis.Instance, saves the XML, tries
 * to print the coupon and copies files. On failure, RetornoCancel logs the raw answer and names
 * its fields according to how many there are. Both results start with IDENTIFICA carrying
 * variaveis.Instance.nControle, so that value must be set before either is called.
 */
namespace zenvara.sat.dados
{
    using CfeCanc6;
    using System;
    using System.Collections.Generic;
    using zenvara.sat.imprimir;
    using zenvara.sat.uteis;
    using static zenvara.sat.uteis.Tipos;

    public class Cancelar
    {
        public List<string> rowsError { get; set; }

        /// <summary>
        /// Needs at least twelve fields, since indexes 0 to 11 are read; fewer throw
        /// IndexOutOfRangeException. Field 6 holds the Base64 XML of the cancelling CFe and field 8
        /// its key. Field 3 is not copied, so msg is always left blank.
        /// </summary>
        public List<string> RetornoOK(string[] arrRet)
        {
            // The same decoded text is both deserialised and written to disk, so the saved file
            // matches what the device returned.
            string retorno = Funcoes.Base64ToASCII(arrRet[6]);
            CFeCanc objCFeCancelado = (CFeCanc)Serealizar.Deserealizar<CFeCanc>(new CFeCanc(), retorno);
            // Shared state is updated before the XML is saved or printed, so later calls see the
            // new last key and number even if printing fails.
            variaveis.Instance.Param.UltimoCFe = arrRet[8];
            variaveis.Instance.Param.UltimaNumeracaoCFe = objCFeCancelado.infCFe.ide.nCFe;
            SatIO.GravarXML(retorno, Funcao.CfeCancRet);
            List<string> returno = new List<string>();
            returno.Add("IDENTIFICA|" + variaveis.Instance.nControle);
            returno.Add("Confirma|1");
            returno.Add("nSessao|" + arrRet[0].Trim());
            returno.Add("EEEEE|" + arrRet[1]);
            returno.Add("CCCC|" + arrRet[2]);
            returno.Add("msg|");
            returno.Add("cod|" + arrRet[4]);
            returno.Add("msgSEFAZ|" + arrRet[5]);
            returno.Add("dh|" + arrRet[7].Trim());
            returno.Add("chCfeCanc|" + arrRet[8].Trim());
            returno.Add("vTotalCFe|" + arrRet[9]);
            returno.Add("CPFCNPJ|" + arrRet[10]);
            returno.Add("assQRCODE|" + arrRet[11].Trim());
            // chCfe is the key of the sale being cancelled (chCanc inside the returned XML), while
            // chCfeCanc above is the key of the cancelling document itself.
            returno.Add("chCfe|" + objCFeCancelado.infCFe.chCanc);
            returno.Add("nCFe|" + objCFeCancelado.infCFe.ide.nCFe);
            returno.Add("nserieSAT|" + objCFeCancelado.infCFe.ide.nserieSAT);
            returno.Add("numeroCaixa|" + objCFeCancelado.infCFe.ide.numeroCaixa);
            returno.Add("signAC|" + objCFeCancelado.infCFe.ide.signAC);

            // A printing failure does not fail the cancellation: it is reported as Imp|0 plus the
            // exception message, and the list is still returned.
            try
            {
                Imprimir_Cupom oImprimir = new Imprimir_Cupom(objCFeCancelado);
                oImprimir.imprimir();
                returno.Add("Imp|1");
            }
            catch (Exception ex)
            {
                returno.Add("Imp|0|" + ex.Message);
            }

            // Runs after the print attempt whether or not it succeeded.
            SatIO.CopyFile();
            return returno;
        }

        /// <summary>
        /// Builds the failure answer with Confirma|0. Before that, the whole raw answer is logged
        /// as a CancelarUltimaVenda error, re-joined with '|'.
        /// </summary>
        public List<string> RetornoCancel(string[] arrRet)
        {
            SatIO.GravarLog(variaveis.Instance.PathStartup + @"\Log",
                new LogAtividade
                {
                    msg = string.Join("|", arrRet),
                    operacao = Operacao.CancelarUltimaVenda,
                    status = Status.Erro
                });
            List<string> retorno = new List<string>();
            retorno.Add("IDENTIFICA|" + variaveis.Instance.nControle);
            retorno.Add("Confirma|0");
            // The field count decides the naming. A single field is a bare message; four to six
            // fields add, in turn, session, EEEEE, CCCC, message, cod and SEFAZ message. For
            // those, a blank message field is replaced by a text chosen from the CCCC code.
            switch (arrRet.Length)
            {
                case 1:
                    retorno.Add("Msg|" + arrRet[0].Trim());
                    break;

                case 4:
                    retorno.Add("nSessao|" + arrRet[0].Trim());
                    retorno.Add("EEEEE|" + arrRet[1].Trim());
                    retorno.Add("CCCC|" + arrRet[2].Trim());
                    retorno.Add("Msg|" + ErroByCod(arrRet[2].Trim(), arrRet[3].Trim()));
                    break;

                case 5:
                    retorno.Add("nSessao|" + arrRet[0].Trim());
                    retorno.Add("EEEEE|" + arrRet[1].Trim());
                    retorno.Add("CCCC|" + arrRet[2].Trim());
                    retorno.Add("Msg|" + ErroByCod(arrRet[2].Trim(), arrRet[3].Trim()));
                    retorno.Add("cod|" + arrRet[4].Trim());
                    break;

                case 6:
                    retorno.Add("nSessao|" + arrRet[0].Trim());
                    retorno.Add("EEEEE|" + arrRet[1].Trim());
                    retorno.Add("CCCC|" + arrRet[2].Trim());
                    retorno.Add("Msg|" + ErroByCod(arrRet[2].Trim(), arrRet[3].Trim()));
                    retorno.Add("cod|" + arrRet[4].Trim());
                    retorno.Add("MsgSEFAZ|" + arrRet[5].Trim());
                    break;

                // Lengths 0, 2, 3 and 7 or more land here, and each field is named Campo plus its
                // index. For example, three fields give Campo0, Campo1 and Campo2, while an empty
                // array adds nothing.
                default:
                    short c = 0;
                    foreach (string item in arrRet)
                    {
                        retorno.Add("Campo" + c.ToString() + "|" + item.Trim());
                        c++;
                    }
                    break;
            }

            return retorno;
        }

        /// <summary>
        /// Serialises the given cancellation request through CancelarHelper and saves it under the
        /// CfeCanc function; any exception from either step reaches the caller.
        /// </summary>
        public void GravarXML(CfeCancSAT.CFeCanc cfe)
        {
            try
            {
                SatIO.GravarXML(new CancelarHelper(cfe).GetXML(), Funcao.CfeCanc);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Checks the XML at PathXmlEmProcesso against the CfeCanc schema path; a Retorno of 0
        /// means it is valid.
        /// </summary>
        public void ValidarXML()
        {
            ValidadorXML validar = new ValidadorXML();
            validar.ValidarXML(variaveis.Instance.PathXmlEmProcesso, variaveis.Instance.pathSchema.CfeCanc);
            // The validator's text is both logged and appended to the thrown message, so the user
            // sees the detail too.
            if(validar.Retorno != 0)
            {
                SatIO.GravarLog(variaveis.Instance.PathStartup + @"\Log",
                                new LogAtividade
                                {
                                    msg = validar.RetornoString,
                                    operacao = Operacao.CancelarUltimaVenda,
                                    status = Status.Erro
                                });
                throw new Exception("Erro de validação de dados." + "\n Por favor, preencha os campos corretamente!" + "\n\n" + validar.RetornoString);
            }
        }

        /// <summary>
        /// Returns the device's own message whenever it has non-blank text. Only a blank message is
        /// replaced by a fixed text for the given CCCC code.
        /// </summary>
        private string ErroByCod(string codCCC, string msg)
        {
            string retorno = string.Empty;
            if (msg.Trim().Length > 0)
                return msg;

            switch (codCCC)
            {
                case "1270":
                    retorno = "Chave de acesso do CFe a ser cancelado inválido";
                    break;

                case "1412":
                    retorno = "CFe de cancelamento não corresponde a um CFe emitido nos 30 minutos anteriores ao pedido de cancelamento";
                    break;

                case "1258":
                    retorno = "Data/hora inválida. Problemas com o relógio interno do SAT-CF-e";
                    break;

                case "1210":
                    retorno = "Intervalo de tempo entre a emissão do CF-e a ser cancelado e a emissão do respectivo CF-e de cancelamento é maior que 30 (trinta) minutos";
                    break;

                case "1454":
                    retorno = "CNPJ da Software House inválido";
                    break;

                case "1232":
                    retorno = "CNPJ do destinatário do CF-e de cancelamento diferente daquele do CF-e a ser cancelado";
                    break;

                case "1233":
                    retorno = "CPF do destinatário do CF-e de cancelamento diferente daquele do CF-e a ser cancelado";
                    break;

                case "1218":
                    retorno = "Erro Chave de acesso do CF-e-SAT já consta como cancelado";
                    break;

                case "1999":
                    retorno = "Erro não identificado";
                    break;

                // Unlisted codes get the same generic text as 1999. For example, code 1000 with a
                // blank message yields Erro não identificado.
                default:
                    retorno = "Erro não identificado";
                    break;
            }
            return retorno;
        }
    }
}
