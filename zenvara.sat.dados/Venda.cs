/*
 * Turns the fields of a SAT device reply into "key|value" lines for the calling application. A
 * successful sale goes through RetornoOK: it decodes and stores the returned CF-e, prints the
 * receipt and updates the control record. A refused sale goes through RetornoCancel: it drops the
 * control entry, logs the reply and maps error codes to text, and certain codes also raise an
 * on-screen alert and an optional e-mail. Shared state such as the control number, parameters,
 * paths and e-mail settings lives in variaveis.Instance. The document passed to the constructor is
 * needed by RetornoCancel, GetXML and GravarXML.
 */
namespace zenvara.sat.dados
{
    using CfeCanc6;
    using CfeRecepcao;
    using CfeSAT;
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Windows.Forms;
    using zenvara.sat.imprimir;
    using zenvara.sat.uteis;
    using zenvara.sat.externo;
    using static zenvara.sat.uteis.Tipos;

    public class Venda
    {
        /// <summary>
        /// Sale document given to the second constructor. The parameterless constructor leaves it
        /// null. RetornoCancel reads its numeroCaixa, and GetXML hands it to VendaHelper.
        /// </summary>
        private CfeSAT.CFe oCfe;

        /// <summary>
        /// Leaves oCfe unset. RetornoOK, isCfeValid and TestarImpressao do not read oCfe, so they
        /// can be used on an instance built this way.
        /// </summary>
        public Venda()
        {
        }

        public Venda(CfeSAT.CFe oCfe)
        {
            this.oCfe = oCfe;
        }

        /// <summary>
        /// Reply lines written by isCfeValid: null after a schema check that passes, three lines
        /// after one that fails. Until isCfeValid runs it keeps whatever value it had before.
        /// </summary>
        public List<string> rowsError { get; set; }

        /// <summary>
        /// arrRet is read by index from 0 to 11, so it must hold at least twelve entries. Index 6
        /// carries the CF-e in Base64 and index 8 its key. The result starts with IDENTIFICA and
        /// Confirma|1, followed by the SAT fields, then five fields read from the decoded document,
        /// then the print outcome.
        /// </summary>
        public List<string> RetornoOK(string[] arrRet)
        {
            // The Base64 text decodes into the XML string that is deserialised next and also saved
            // to disk, so both work on the same text.
            string xml = Funcoes.Base64ToASCII(arrRet[6]);
            CfeRecepcao.CFe o = (CfeRecepcao.CFe)Serealizar.Deserealizar<CfeRecepcao.CFe>(new CfeRecepcao.CFe(), xml);
            // The last key and number are recorded before printing, so they stay set even when
            // printing throws.
            variaveis.Instance.Param.UltimoCFe = arrRet[8];
            variaveis.Instance.Param.UltimaNumeracaoCFe = o.infCFe.ide.nCFe;
            // Saved under the Funcao.CfeRet slot, the same file TestarImpressao later reloads for
            // its test print.
            SatIO.GravarXML(xml, Funcao.CfeRet);
            List<string> retornoApp = new List<string>();
            retornoApp.Add("IDENTIFICA|" + variaveis.Instance.nControle);
            retornoApp.Add("Confirma|1");
            retornoApp.Add("nSessao|" + arrRet[0].Trim());
            retornoApp.Add("EEEEE|" + arrRet[1]);
            retornoApp.Add("CCCC|" + arrRet[2]);
            // Left empty in the success reply: index 3 of the reply is never copied into it.
            retornoApp.Add("msg|");
            retornoApp.Add("cod|" + arrRet[4]);
            retornoApp.Add("msgSEFAZ|" + arrRet[5]);
            retornoApp.Add("dh|" + arrRet[7].Trim());
            retornoApp.Add("chCfe|" + arrRet[8].Trim());
            retornoApp.Add("vTotalCFe|" + arrRet[9]);
            retornoApp.Add("CPFCNPJ|" + arrRet[10]);
            retornoApp.Add("assQRCODE|" + arrRet[11].Trim());
            // From here on the values come from the deserialised document rather than from arrRet.
            // They carry data the raw reply fields do not list separately.
            retornoApp.Add("cNF|" + o.infCFe.ide.cNF);
            retornoApp.Add("nCFe|" + o.infCFe.ide.nCFe);
            retornoApp.Add("nserieSAT|" + o.infCFe.ide.nserieSAT);
            retornoApp.Add("numeroCaixa|" + o.infCFe.ide.numeroCaixa);
            retornoApp.Add("signAC|" + o.infCFe.ide.signAC);
            // A printing failure does not lose the sale reply. The list gets a second IDENTIFICA
            // line and "Imp|0|" plus the exception text. The control record is then updated with
            // false instead of true.
            try
            {
                new Imprimir_Cupom(o).imprimir();
                retornoApp.Add("Imp|1");
                // numeroCaixa is parsed to int for the control update, and the document Id is
                // stored with it. The true flag matches the Imp|1 line added just above.
                variaveis.Instance.UpdControle(int.Parse(o.infCFe.ide.numeroCaixa), variaveis.Instance.nControle, o.infCFe.Id, true);
            }
            catch (Exception exception)
            {
                retornoApp.Add("IDENTIFICA|" + variaveis.Instance.nControle);
                retornoApp.Add("Imp|0|" + exception.Message);
                variaveis.Instance.UpdControle(int.Parse(o.infCFe.ide.numeroCaixa), variaveis.Instance.nControle, o.infCFe.Id, false);
            }
            // Runs after either branch, so the copy happens whether or not the receipt printed.
            SatIO.CopyFile();
            return retornoApp;
        }

        /// <summary>
        /// Builds the reply for a sale the SAT did not accept, marked by Confirma|0 and logged as
        /// an EnviarDadosVenda error. It reads oCfe, so the instance must come from the constructor
        /// that takes a document.
        /// </summary>
        public List<string> RetornoCancel(string[] arrRet)
        {
            // The control entry for this caixa and control number is removed first, before any
            // logging or reply building.
            variaveis.Instance.delControle(this.oCfe.infCFe.ide.numeroCaixa, variaveis.Instance.nControle);
            // The whole reply, joined with pipes, is logged every time. Unlike isCfeValid, this
            // does not check the variaveis.Instance.log switch.
            SatIO.GravarLog(
                variaveis.Instance.PathStartup + @"\Log",
                new LogAtividade()
                {
                    msg = string.Join("|", arrRet),
                    operacao = Operacao.EnviarDadosVenda,
                    status = Status.Erro
                });

            List<string> list = new List<string>();
            list.Add("IDENTIFICA|" + variaveis.Instance.nControle);
            list.Add("Confirma|0");
            // The reply layout depends on how many fields the SAT returned. For example,
            // "123|06001" has two fields, which matches no case, and becomes the single line
            // "Campo2|123|06001".
            switch (arrRet.Length)
            {
                // A lone field is treated as a bare status code. For example, "06002" becomes
                // "Msg|06002 - SAT ainda não ativado.".
                case 1:
                    list.Add("Msg|" + GetErroDesc(arrRet[0].Trim()));
                    break;
                // Index 2 is the code and index 3 the SAT message. ErroByCod keeps the SAT message
                // when it is not blank and only falls back to its own table otherwise.
                case 4:
                    list.Add("nSessao|" + arrRet[0].Trim());
                    list.Add("EEEEE|" + arrRet[1].Trim());
                    list.Add("CCCC|" + arrRet[2].Trim());
                    list.Add("Msg|" + ErroByCod(arrRet[2].Trim(), arrRet[3].Trim()));
                    break;

                // Same as four fields plus cod. Note the key case here ("Msg", "cod") differs from
                // the success reply's "msg".
                case 5:
                    list.Add("nSessao|" + arrRet[0].Trim());
                    list.Add("EEEEE|" + arrRet[1].Trim());
                    list.Add("CCCC|" + arrRet[2].Trim());
                    list.Add("Msg|" + ErroByCod(arrRet[2].Trim(), arrRet[3].Trim()));
                    list.Add("cod|" + arrRet[4].Trim());
                    break;

                // Adds MsgSEFAZ after cod. The success reply spells this key "msgSEFAZ".
                case 6:
                    list.Add("nSessao|" + arrRet[0].Trim());
                    list.Add("EEEEE|" + arrRet[1].Trim());
                    list.Add("CCCC|" + arrRet[2].Trim());
                    list.Add("Msg|" + ErroByCod(arrRet[2].Trim(), arrRet[3].Trim()));
                    list.Add("cod|" + arrRet[4].Trim());
                    list.Add("MsgSEFAZ|" + arrRet[5].Trim());
                    break;

                // Any other count, including 0, 2, 3 or more than 6, is echoed raw. "Campo" is
                // followed by the count and each trimmed field after a pipe; an empty array gives
                // just "Campo0".
                default:
                    StringBuilder sb = new StringBuilder();
                    sb.Append("Campo" + arrRet.Length.ToString());
                    for (int contador = 0; contador < arrRet.Length; contador++)
                    {
                        sb.Append(string.Format("|{0}", arrRet[contador].Trim()));
                    }
                    list.Add(sb.ToString());
                    break;
            }
            // The alert check runs after the reply list is complete, so the dialog and the e-mail
            // cannot change what is returned, not even when the status query or the e-mail fails.
            try
            {
                GravarLogAlerta(arrRet);
            }
            catch
            {
            }
            return list;
        }

        /// <summary>
        /// Builds a text record of a refused reply and writes it beside the program. When the
        /// second field is 6000, 0 or 8000, it also adds the SAT operational status, shows it in a
        /// dialog and optionally e-mails it. With fewer than two fields the text is built and i set
        /// to 999999, but no file is written, because the write sits in the else branch.
        /// </summary>
        private void GravarLogAlerta(string[] arrRet)
        {
            StringBuilder sb = new StringBuilder();
            int i = 0;
            if (arrRet.Length < 2)
            {
                sb.Append(string.Join("|", arrRet));
                i = 999999;
            }
            else
            {

                // TryParse leaves i at 0 for a non-numeric field, so text such as "abc" also takes
                // the alert path. A zero-padded "06000" parses to 6000 and matches too.
                int.TryParse(arrRet[1], out i);
                if (i == 6000 || i == 0 || i == 8000)
                {
                    sb.Append("Atenção: O Cupom PODE ter sido autorizado, porém o SAT");
                    sb.Append(" não retornou cupom!\n\n - Dados de retorno:\n   ");
                    sb.Append(string.Join("|", arrRet));
                    sb.Append("\n\n - Dados de ConultaStatus:\n");
                    // The status query is made only on this path. The detailed fields are appended
                    // only when IsConsulta is true; otherwise only the first four status lines
                    // appear.
                    StatusOp statusOp = Caixa.ConsultarStatusOperacionalToObj();
                    sb.Append(string.Format("   IsConsulta|{0}\n", statusOp.IsConsulta));
                    sb.Append(string.Format("   Mensagem|{0}\n", statusOp.Mensagem));
                    sb.Append(string.Format("   NumeroSessao|{0}\n", statusOp.NumeroSessao));
                    sb.Append(string.Format("   EEEEE|{0}\n", statusOp.EEEEE));
                    if (statusOp.IsConsulta)
                    {
                        sb.Append(string.Format("   Ultimo_CF|{0}\n", statusOp.Ultimo_CF));
                        sb.Append(string.Format("   DH_Ultima|{0}\n", statusOp.DH_Ultima));
                        sb.Append(string.Format("   NSerie|{0}\n", statusOp.NSerie));
                        sb.Append(string.Format("   MsgSEFAZ|{0}\n", statusOp.MsgSEFAZ));
                        sb.Append(string.Format("   cEstado_Operacao|{0}\n", statusOp.cEstado_Operacao));
                        sb.Append(string.Format("   Cod|{0}\n", statusOp.Cod));
                        sb.Append(string.Format("   DH_Atual|{0}\n", statusOp.DH_Atual));
                        sb.Append(string.Format("   DH_CFe|{0}\n", statusOp.DH_CFe));
                        sb.Append(string.Format("   Estado_Operacao|{0}\n", statusOp.Estado_Operacao));
                    }
                    // The dialog blocks until answered. Choosing No skips the e-mail, but the text
                    // file below is still written.
                    if (MessageBox.Show(sb.ToString(), "Envie o erro ao desenvolvedor", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // The sender is built from the configured e-mail settings. The From
                        // address serves as both Email and EmailSMTP, the body is plain text and
                        // no PDF is attached.
                        Malito.Remetente emailMandante = new Malito.Remetente();
                        emailMandante.AnexaPDF = false;
                        emailMandante.Assunto = "CFe Autorizado sem dados de venda :" + variaveis.Instance.Emails.Assunto;
                        emailMandante.BodyText = sb.ToString();
                        emailMandante.CorpoHTML = false;
                        emailMandante.Email = variaveis.Instance.Emails.De;
                        emailMandante.EmailSMTP = variaveis.Instance.Emails.De;
                        emailMandante.SSL = variaveis.Instance.Emails.SSL;
                        emailMandante.UseDefaultCred = variaveis.Instance.Emails.CredencialDefault;
                        emailMandante.Porta = variaveis.Instance.Emails.Porta;
                        emailMandante.Senha = variaveis.Instance.Emails.Senha;
                        emailMandante.SMTP = variaveis.Instance.Emails.SMTP;

                        // The recipient address is fixed in code. Only the responsible name comes
                        // from configuration.
                        Malito.Destinatario destinatario = new Malito.Destinatario()
                        {
                            Email = "suporte@fornecedor.example",
                            Razao = variaveis.Instance.Emails.DestResponsavel,
                        };
                        Malito malito = new Malito(emailMandante);
                        // The feedback window is opened before Enviar is called, so it is showing
                        // while the message is being sent.
                        FrmFeedBack.OpenFeedBack(1);
                        FrmFeedBack.OpenFeedBack("Enviando e-mail para o desenvolvedor");

                        malito.Enviar(destinatario);
                    }
                }
                // The file name is i padded to five digits, then the first reply field, then the
                // current time. For example, i = 6000 with first field "123" gives
                // "06000-123-<yyyyMMddHHmmss>.txt". For codes outside the alert set, sb is still
                // empty, so the file holds no text.
                SatIO.GravarTXT(sb.ToString(),
                System.IO.Path.Combine(variaveis.Instance.PathStartup,
                string.Format("{0}-{1}-{2}.txt", i.ToString().PadLeft(5, '0'), arrRet[0], DateTime.Now.ToString("yyyyMMddHHmmss"))));
            }
        }

        /// <summary>
        /// Serialisation of oCfe is done by VendaHelper; this only forwards the stored document.
        /// </summary>
        public string GetXML()
        {
            return new VendaHelper(this.oCfe).GetXML();
        }

        /// <summary>
        /// Writes the sale XML under the Funcao.Cfe slot. Any failure from serialising or writing
        /// is rethrown unchanged to the caller.
        /// </summary>
        public void GravarXML()
        {
            try
            {
                SatIO.GravarXML(GetXML(), Funcao.Cfe);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// A validator Retorno of 0 means the XML matches the configured CF-e schema. Any other
        /// value makes this return false and fills rowsError, which the caller should read after a
        /// false result.
        /// </summary>
        public bool isCfeValid(string sXmlCfe)
        {
            ValidadorXML validador = new ValidadorXML();
            validador.ValidarXML(sXmlCfe, variaveis.Instance.pathSchema.Cfe);
            if (validador.Retorno == 0)
            {
                this.rowsError = null;
                return true;
            }
            // The validator text is logged only when the log switch is on. The reply below is
            // built either way.
            if (variaveis.Instance.log)
                SatIO.GravarLog(
                variaveis.Instance.PathStartup + @"\Log",
                new LogAtividade()
                {
                    msg = validador.RetornoString,
                    operacao = Operacao.EnviarDadosVenda,
                    status = Status.Erro
                });
            this.rowsError = new List<string>();
            this.rowsError.Add("IDENTIFICA|" + variaveis.Instance.nControle);
            this.rowsError.Add("Confirma|0");
            // The validator text follows a second pipe, so this line has three parts rather than
            // the usual key and value.
            this.rowsError.Add("Msg|Valor Incorreto dos campos|" + validador.RetornoString);
            return false;
        }



        /// <summary>
        /// Reloads the last saved sale return and cancel return XML files and prints one after the
        /// other. UltimoCFe is set to a fixed key before each print, and both files must already
        /// exist.
        /// </summary>
        public void TestarImpressao()
        {
            variaveis.Instance.Param.UltimoCFe = "CFe35160861099008000141599000021870015332948144";
            CfeRecepcao.CFe de = (CfeRecepcao.CFe)Serealizar.Deserealizar<CfeRecepcao.CFe>(new CfeRecepcao.CFe(), SatIO.LoadFileXML(SatIO.FileName(Funcao.CfeRet)).OuterXml);
            new Imprimir_Cupom(de).imprimir();

            variaveis.Instance.Param.UltimoCFe = "ADC35160861099008000141599000021870015364175817";
            CFeCanc dc = (CFeCanc)Serealizar.Deserealizar<CFeCanc>(new CFeCanc(), SatIO.LoadFileXML(SatIO.FileName(Funcao.CfeCancRet)).OuterXml);
            new Imprimir_Cupom(dc).imprimir();

        }

        /// <summary>
        /// Matching uses the trimmed code, but the returned string starts with the untrimmed input.
        /// Known codes get a description appended; any other code comes back unchanged.
        /// </summary>
        private string GetErroDesc(string cod)
        {
            switch (cod.Trim())
            {
                case "06001":
                    // The message includes the current attempt count from
                    // variaveis.Instance.nTentativas.
                    cod += string.Format(" - Código de ativação inválido. Atenção: {0} tentativas", variaveis.Instance.nTentativas.ToString());
                    break;
                case "06002":
                    cod += " - SAT ainda não ativado.";
                    break;
                case "06003":
                    cod += " - SAT não vinculado ao AC.";
                    break;
                case "06004":
                    cod += " - Vinculação do AC não confere.";
                    break;
                case "06005":
                    cod += " - Tamanho do CF - e - SAT superior a 1.500KB";
                    break;
                case "06006":
                    cod += " - SAT bloqueado pelo Contribuinte. Não é possível realizar a venda. ";
                    break;
                case "06007":
                    cod += " - SAT bloqueado pela sefaz. Não é possível realizar a venda. ";
                    break;
                case "06011":
                    cod += " - SAT bloqueado por vencimento do certificado digital. Não é possível realizar a venda.";
                    break;
                case "06009":
                    // The wait time in the message is read from TravadoMinutos when the reply is
                    // built.
                    cod += string.Format(" - SAT bloqueado, código de ativação incorreto. Aguarde {0} minutos para continuar.", variaveis.Instance.TravadoMinutos);
                    break;
                case "06098":
                    cod += " - SAT em processamento. Tente novamente.";
                    break;
            }
            return cod;
        }

        /// <summary>
        /// A non-blank SAT message is returned as is. The table below is used only when that
        /// message is empty or whitespace. For example, ("1019", "") gives the item-numbering text,
        /// while ("1019", "X") gives "X".
        /// </summary>
        private string ErroByCod(string codCCC, string msg)
        {
            string str = string.Empty;
            if (msg.Trim().Length > 0)
            {
                return msg;
            }
            // Codes are compared as exact strings, so a value such as "01002" matches no case and
            // falls to the default.
            switch (codCCC)
            {
                case "1002":
                    str = "Código da UF não confere com a Tabela do IBGE";
                    break;

                case "1003":
                    str = "Código da UF diferente da UF registrada no SAT";
                    break;

                case "1004":
                    str = "Versão do leiaute do arquivo de entrada do SAT não é válida";
                    break;

                case "1005":
                    str = "Alerta Versão do leiaute do arquivo de entrada do SAT não é a mais atual";
                    break;

                case "1019":
                    str = "Numeração dos itens não é sequencial crescente";
                    break;

                case "1073":
                    str = "Valor de Desconto sobre total não é maior ou igual a zero";
                    break;

                case "1074":
                    str = "Valor de Acréscimo sobre total não é maior ou igual a zero";
                    break;

                case "1084":
                    str = "Erro Formatação do Certificado não é válido";
                    break;

                case "1085":
                    str = "Erro Assinatura do Aplicativo Comercial não confere com o registro do SAT";
                    break;

                case "1203":
                    str = "Emitente não autorizado para uso do SAT";
                    break;

                case "1207":
                    str = "CNPJ do emitente inválido";
                    break;

                case "1220":
                    str = "Valor do rateio do desconto sobre subtotal do item (N) inválido";
                    break;

                case "1222":
                    str = "Assinatura do Aplicativo Comercial não é válida";
                    break;

                case "1224":
                    str = "CNPJ da Software House inválido";
                    break;

                case "1226":
                    str = "Código da UF do Emitente diverge da UF receptora";
                    break;

                case "1228":
                    str = "Valor do rateio do acréscimo sobre subtotal do item (N) inválido";
                    break;

                case "1229":
                    str = "IE do emitente não informada C12 IE não corresponde ao Contribuinte de uso do SAT";
                    break;

                case "1230":
                    str = "IE do emitente diferente da IE do contribuinte autorizado para uso do SAT";
                    break;

                case "1234":
                    str = "Alerta Razão Social/Nome do destinatário em branco";
                    break;

                case "1235":
                    str = "CNPJ do destinatário inválido";
                    break;

                case "1237":
                    str = "CPF do destinatário inválido";
                    break;

                case "1258":
                    str = "Data/hora inválida. Problemas com o relógio interno do SAT-CF-e";
                    break;

                case "1287":
                    str = "Código Município do FG - ISSQN: dígito inválido. Exceto os códigos descritos no Anexo 2 que apresentam dígito inválido";
                    break;

                case "1408":
                    str = "Valor total do CF-e-SAT maior que o somatório dos valores de Meio de Pagamento empregados em seu pagamento";
                    break;

                case "1409":
                    str = "Valor total do CF-e-SAT supera o máximo permitido no arquivo de Parametrização de Uso";
                    break;

                case "1450":
                    str = "Código de modelo de documento fiscal diferente de 59";
                    break;

                case "1457":
                    str = "Código de Natureza da Operação para ISSQN inválido";
                    break;

                case "1459":
                    str = "Código do produto ou serviço em branco";
                    break;

                case "1460":
                    str = "GTIN do item (N) inválido | Validação do dígito verificador";
                    break;

                case "1461":
                    str = "Descrição do produto ou serviço em branco";
                    break;

                case "1464":
                    str = "Quantidade Comercial do item (N) inválido";
                    break;

                case "1465":
                    str = "Valor Unitário do item (N) inválido";
                    break;

                case "1468":
                    str = "Valor do Desconto do item (N) inválido";
                    break;

                case "1469":
                    str = "Valor de outras despesas acessórias do item (N) inválido";
                    break;

                case "1471":
                    str = "Origem da mercadoria do Item (N) inválido (diferente de 0, 1, 2, 3, 4, 5, 6, 7, 8)";
                    break;

                case "1472":
                    str = "CST do Item (N) inválido (diferente de 00, 20, 90)";
                    break;

                case "1473":
                    str = "Alíquota efetiva do ICMS do item (N) não é maior ou igual a zero";
                    break;

                case "1475":
                    str = "CST do Item (N) inválido (diferente de 40 e 41 e 50 e 60)";
                    break;

                case "1476":
                    str = "Código de situação da operação - Simples Nacional - do Item (N) inválido (diferente de 102, 300 e 500)";
                    break;

                case "1477":
                    str = "Código de situação da operação - Simples Nacional - do Item (N) inválido (diferente de 900)";
                    break;

                case "1478":
                    str = "Código de Situação Tributária do PIS Inválido (diferente de 01, 02 e 05)";
                    break;

                case "1479":
                    str = "Base de cálculo do PIS do item (N) inválido";
                    break;

                case "1480":
                    str = "Alíquota do PIS do item (N) não é maior ou igual a zero";
                    break;

                case "1482":
                    str = "Código de Situação Tributária do PIS Inválido (diferente de 03)";
                    break;

                case "1483":
                    str = "Qtde Vendida do item (N) não é maior ou igual a zero";
                    break;

                case "1484":
                    str = "Alíquota do PIS em R$ do item (N) não é maior ou igual a zero";
                    break;

                case "1486":
                    str = "Código de Situação Tributária do PIS Inválido (diferente de 04, 06, 07, 08 e 09)";
                    break;

                case "1487":
                    str = "Código de Situação Tributária do PIS inválido (diferente de 49)";
                    break;

                case "1488":
                    str = "Código de Situação Tributária do PIS Inválido (diferente de 99)";
                    break;

                case "1490":
                    str = "Código de Situação Tributária da COFINS Inválido (diferente de 01, 02 e 05)";
                    break;

                case "1491":
                    str = "Base de cálculo do COFINS do item (N) inválido";
                    break;

                case "1492":
                    str = "Alíquota da COFINS do item (N) não é maior ou igual a zero";
                    break;

                case "1494":
                    str = "Código de Situação Tributária da COFINS Inválido (diferente de 03)";
                    break;

                case "1496":
                    str = "Alíquota da COFINS em R$ do item (N) não é maior ou igual a zero";
                    break;

                case "1498":
                    str = "Código de Situação Tributária da COFINS Inválido (diferente de 04, 06, 07, 08 e 09)";
                    break;

                case "1499":
                    str = "Código de Situação Tributária da COFINS Inválido (diferente de 49)";
                    break;

                case "1500":
                    str = "Código de Situação Tributária da COFINS Inválido (diferente de 99)";
                    break;

                case "1501":
                    str = "Operação com tributação de ISSQN sem informar a Inscrição Municipal";
                    break;

                case "1503":
                    str = "Valor das deduções para o ISSQN do item (N) não é maior ou igual a zero";
                    break;

                case "1505":
                    str = "Alíquota efetiva do ISSQN do item (N) não é maior ou igual a 2,00 (2%) e menor ou igual a 5,00 (5%)";
                    break;

                case "1507":
                    str = "Indicador de rateio para ISSQN inválido";
                    break;

                case "1509":
                    str = "Código municipal de Tributação do ISSQN do Item (N) em branco";
                    break;

                case "1510":
                    str = "Código de Natureza da Operação para ISSQN inválido";
                    break;

                case "1511":
                    str = "Indicador de Incentivo Fiscal do ISSQN do item (N) inválido (diferente de 1 e 2)";
                    break;

                case "1527":
                    str = "Código do Meio de Pagamento inválido";
                    break;

                case "1528":
                    str = "Valor do Meio de Pagamento inválido";
                    break;

                case "1533":
                    str = "Valor aproximado dos tributos do CF-e_SAT negativo";
                    break;

                case "1534":
                    str = "Valor aproximado dos tributos do produto negativo";
                    break;

                case "1535":
                    str = "código da credenciadora de cartão de débito ou crédito inválido";
                    break;

                case "1751":
                    str = "não informado código do produto";
                    break;

                case "1752":
                    str = "código de produto informado fora do padrão ANP";
                    break;

                case "1998":
                    str = "Não é possível gerar o cupom com os dados de entrada informados, pois resultam valores negativos";
                    break;

                // Codes not listed here, including ones the SAT may add, get the generic "not
                // identified" text rather than an empty message.
                default:
                    str = "Erro não identificado";
                    break;
            }
            return str;
        }
    }
}
