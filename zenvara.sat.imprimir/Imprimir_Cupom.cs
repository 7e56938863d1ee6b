/*
 * Builds the printed receipt for a SAT electronic fiscal coupon, either a sale or its
 * cancellation, and sends it to the configured printer. The constructor used decides the mode: it
 * fills either the sale or the cancellation document, sets bCanc and creates the shared layout_cfe
 * ticket. imprimir picks ImprimirCfe or ImprimirCfeCanc, which call the section builders in a
 * fixed order (header, title, customer, body sections, footer) so each adds its lines to the
 * ticket. Only the final Imprimir call hands the accumulated ticket to the printer, and imprimir
 * catches any failure on the way and reports it in a message box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using zenvara.sat.uteis;

namespace zenvara.sat.imprimir
{
    /// <summary>
    /// Holds one document per instance; only the field matching bCanc is set, and the other stays
    /// null.
    /// </summary>
    public class Imprimir_Cupom
    {
        /// <summary>
        /// Sale document, set only by the sale constructor and read by ImprimirCfe, QRCodeStr and
        /// the section builders it calls.
        /// </summary>
        private CfeRecepcao.CFe cfe;

        /// <summary>
        /// Cancellation document, set only by the cancellation constructor and read by
        /// ImprimirCfeCanc and the two cancellation QR builders.
        /// </summary>
        private CfeCanc6.CFeCanc cfeCanc;

        /// <summary>
        /// Collects every section line until PrintTicket is called; created with bCanc so the
        /// layout is built for the right mode.
        /// </summary>
        private layout_cfe ticket;

        /// <summary>
        /// Chooses the print path in imprimir and adds the cancellation title line in
        /// Imprimir_Extrato.
        /// </summary>
        private bool bCanc = false;

        /// <summary>
        /// bCanc is set before the ticket is created because layout_cfe receives it in its
        /// constructor.
        /// </summary>
        public Imprimir_Cupom(CfeCanc6.CFeCanc cfeCanc)
        {
           
            bCanc = true;
            ticket = new layout_cfe(bCanc);
            this.cfeCanc = cfeCanc;
        }

        /// <summary>
        /// Sale mode: bCanc is false before layout_cfe is built, and only cfe is stored.
        /// </summary>
        public Imprimir_Cupom(CfeRecepcao.CFe cfe)
        {
            
            bCanc = false;
            ticket = new layout_cfe(bCanc);
            this.cfe = cfe;
        }


        /// <summary>
        /// Any exception from building the sections or printing is caught here, so callers never
        /// see it; the user gets a message saying the sale went through but the receipt did not
        /// print, followed by the exception text.
        /// </summary>
        public void imprimir()
        {
            try
            {
                if (bCanc)
                    ImprimirCfeCanc();
                else
                    ImprimirCfe();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Venda efetuada, cupom NÃO impresso. Verifique as configurações de impressão!\n " + ex.Message);
                uteis.variaveis.Instance.getRowsObs();
            }

        }

        /// <summary>
        /// Sale path: header, title, optional customer, items, payments, totals, notes, footer,
        /// then printing; the ticket sections follow this call order.
        /// </summary>
        private void ImprimirCfe()
        {

            Cabecalho(cfe.infCFe.emit, cfe.infCFe.ide.nCFe);
            Imprimir_Extrato(cfe.infCFe.ide.nCFe);
            // With no recipient block the customer section is skipped; otherwise dest.Item is the
            // document number and the ItemElementName enum name becomes its label.
            if (cfe.infCFe.dest != null)
                identificar_cliente(cfe.infCFe.dest.xNome, cfe.infCFe.dest.Item, cfe.infCFe.dest.ItemElementName.ToString());

            Imprimir_itens(cfe.infCFe.det);
            Imprimir_Pgto(cfe.infCFe.pgto);
            Imprimir_Totais(cfe.infCFe.total);
            Imprimir_Obs(cfe.infCFe.infAdic, cfe.infCFe.ide.numeroCaixa, uteis.variaveis.Instance.getRowsObs());

            // dEmi and hEmi are joined into one string that Rodape parses as yyyyMMddHHmmss, so
            // dEmi must be an 8-digit date and hEmi a 6-digit time.
            Rodape(cfe.infCFe.ide.nserieSAT,
                cfe.infCFe.ide.dEmi + cfe.infCFe.ide.hEmi,
                cfe.infCFe.Id,
                Funcoes.QRCode(QRCodeStr()));

            Imprimir();
        }

        /// <summary>
        /// Cancellation path: header, title with the cancellation line, document-only customer
        /// line, total, then two footers, one for the cancelled sale and one for the cancellation
        /// itself.
        /// </summary>
        private void ImprimirCfeCanc()
        {

            Cabecalho(cfeCanc.infCFe.emit, cfeCanc.infCFe.ide.nCFe);
            Imprimir_Extrato(cfeCanc.infCFe.ide.nCFe);
            if (cfeCanc.infCFe.dest != null)
                identificar_cliente(string.Empty, cfeCanc.infCFe.dest.Item, cfeCanc.infCFe.dest.ItemElementName.ToString());            
            // Only the coupon total is passed, with "0" as the discount text.
            Imprimir_Totais(cfeCanc.infCFe.total.vCFe, "0");

            // First footer shows the key of the cancelled sale (chCanc) and its QR code from
            // QRCodeCFeToCanc, dated with infCFe.dEmi and hEmi.
            Rodape(cfeCanc.infCFe.ide.nserieSAT,
                cfeCanc.infCFe.dEmi + cfeCanc.infCFe.hEmi,
                cfeCanc.infCFe.chCanc,
                Funcoes.QRCode(QRCodeCFeToCanc()));

            // Second footer shows the cancellation's own Id, dated with ide.dEmi and hEmi, and its
            // QR code from QRCodeCanc.
            RodapeCanc(cfeCanc.infCFe.ide.nserieSAT,
                cfeCanc.infCFe.ide.dEmi + cfeCanc.infCFe.ide.hEmi,
                cfeCanc.infCFe.Id,
                Funcoes.QRCode(QRCodeCanc()));

            Imprimir();
        }

        /// <summary>
        /// Header for a cancellation. If the emitter legal name contains any of four fixed markers,
        /// a fixed block of company lines is printed with the emitter's IE and optional IM;
        /// otherwise the emitter's own fantasy name, legal name, address, city, CNPJ and IE/IM are
        /// printed, each kept within 42 characters.
        /// </summary>
        private void Cabecalho(CfeCanc6.cancCFeCFeCancInfCFeEmit emit, string COO)
        {
            string linha = string.Empty;
            if (emit.xNome.Contains("DIMEP")
                || emit.xNome.Contains("DIMAS")
                || emit.xNome.Contains("BEMATECH")
                || emit.xNome.Contains("TANCA"))
            {
                // The first line of the fixed block carries the bold prefix.
                ticket.AddLinhalinha_Cabecalho("<b>ZENVARA TECNOLOGIA");
                ticket.AddLinhalinha_Cabecalho("ZENVARA LTDA - ME");
                ticket.AddLinhalinha_Cabecalho("RUA EXEMPLO, 100");
                ticket.AddLinhalinha_Cabecalho("CENTRO - CIDADE/UF");
                ticket.AddLinhalinha_Cabecalho("CNPJ: 00.000.000/0001-00");
                if (emit.IM == null)
                    ticket.AddLinhalinha_Cabecalho("IE:" + emit.IE.Trim());
                else
                    ticket.AddLinhalinha_Cabecalho("IE:" + emit.IE.Trim() + " IM:" + emit.IM.Trim());

                ticket.AddLinhalinha_Cabecalho("FONE: 00.0000.0000");

            }
            else
            {
                if (emit.xFant != null)
                {
                    linha = emit.xFant.Trim();
                    // Names longer than 42 characters are split over two lines. The second part
                    // starts at index 42 of the untrimmed text.
                    if (linha.Length > 42)
                    {
                        linha = emit.xFant.Substring(0, 42);
                        ticket.AddLinhalinha_Cabecalho("<b>" + linha);
                        // tam is the length left after the first 42 characters, capped at 42 and
                        // at the end of the untrimmed string. Example: a 50-character name gives
                        // tam 8, so characters 42 to 49 form line two; a 100-character name gives
                        // tam 42 and drops the rest.
                        int tam = emit.xFant.Trim().Length - 42;
                        if (tam > 42)
                            tam = 42;
                        else if (tam + 42 > emit.xFant.Length)
                            tam = emit.xFant.Length - 42;
                        linha = emit.xFant.Substring(42, tam);
                    }
                    // With a short name this is the only fantasy-name line and has no bold prefix;
                    // with a long name it is the second part.
                    ticket.AddLinhalinha_Cabecalho(linha);
                }

                // The legal name is split the same way as the fantasy name, without any bold
                // prefix.
                linha = emit.xNome.Trim();
                if (linha.Length > 42)
                {
                    linha = emit.xNome.Substring(0, 42);
                    ticket.AddLinhalinha_Cabecalho(linha);
                    int tam = emit.xNome.Trim().Length - 42;
                    if (tam > 42)
                        tam = 42;
                    else if (tam + 42 > emit.xNome.Length)
                        tam = emit.xNome.Length - 42;
                    linha = emit.xNome.Substring(42, tam);
                }
                ticket.AddLinhalinha_Cabecalho(linha);

                // Street and number are joined with a comma, as in the sale header.
                linha = emit.enderEmit.xLgr.Trim() + "," + emit.enderEmit.nro.Trim();
                if (linha.Length > 42)
                    linha = linha.Substring(0, 42);
                ticket.AddLinhalinha_Cabecalho(linha);

                // Only the city field is printed on this line.
                linha = emit.enderEmit.xMun.Trim();
                if (linha.Length > 42)
                    linha = emit.enderEmit.xMun.Trim().Substring(0, 42);
                ticket.AddLinhalinha_Cabecalho(linha);

                linha = "CNPJ:" + emit.CNPJ.Trim();
                if (linha.Length > 42)
                    linha = linha.Substring(0, 42);
                ticket.AddLinhalinha_Cabecalho(linha);

                // IM is appended only when present, and the combined text is cut to 42 characters.
                linha = "IE:" + emit.IE.Trim();
                if (emit.IM != null)
                    linha = linha + " IM:" + emit.IM.Trim();
                if (linha.Length > 42)
                    linha = linha.Substring(0, 42);
                ticket.AddLinhalinha_Cabecalho(linha);
            }

        }

        /// <summary>
        /// Builds the sale QR text from fields joined by "|": key without the "CFe" prefix, date
        /// and time, total, the value Funcoes.ExtrairNumero returns for the customer document, and
        /// the signature. With no recipient the customer field is empty, giving "||".
        /// </summary>
        private string QRCodeStr()
        {
            if (cfe.infCFe.dest == null)
                return cfe.infCFe.Id.Replace("CFe", "") + "|" +
                            cfe.infCFe.ide.dEmi + cfe.infCFe.ide.hEmi + "|" +
                            cfe.infCFe.total.vCFe + "||" + cfe.infCFe.ide.assinaturaQRCODE;
            else
                return cfe.infCFe.Id.Replace("CFe", "") + "|" +
                            cfe.infCFe.ide.dEmi + cfe.infCFe.ide.hEmi + "|" +
                            cfe.infCFe.total.vCFe + "|" + Funcoes.ExtrairNumero(cfe.infCFe.dest.Item) + "|" + cfe.infCFe.ide.assinaturaQRCODE;

        }

        /// <summary>
        /// Same layout as QRCodeStr, built from the cancellation's own Id, date, total, customer
        /// and signature.
        /// </summary>
        private string QRCodeCanc()
        {
            if (cfeCanc.infCFe.dest == null)
                return cfeCanc.infCFe.Id.Replace("CFe", "") + "|" +
                            cfeCanc.infCFe.ide.dEmi + cfeCanc.infCFe.ide.hEmi + "|" +
                            cfeCanc.infCFe.total.vCFe + "||" + cfeCanc.infCFe.ide.assinaturaQRCODE;
            else
                return cfeCanc.infCFe.Id.Replace("CFe", "") + "|" +
                            cfeCanc.infCFe.ide.dEmi + cfeCanc.infCFe.ide.hEmi + "|" +
                            cfeCanc.infCFe.total.vCFe + "|" + Funcoes.ExtrairNumero(cfeCanc.infCFe.dest.Item) + "|" + cfeCanc.infCFe.ide.assinaturaQRCODE;

        }

        /// <summary>
        /// Same layout again, but the key is chCanc, the cancelled sale, while date, total and
        /// signature come from the cancellation's ide and total.
        /// </summary>
        private string QRCodeCFeToCanc()
        {
            if (cfeCanc.infCFe.dest == null)
                return cfeCanc.infCFe.chCanc.Replace("CFe", "") + "|" +
                            cfeCanc.infCFe.ide.dEmi + cfeCanc.infCFe.ide.hEmi + "|" +
                            cfeCanc.infCFe.total.vCFe + "||" + cfeCanc.infCFe.ide.assinaturaQRCODE;
            else
                return cfeCanc.infCFe.chCanc.Replace("CFe", "") + "|" +
                            cfeCanc.infCFe.ide.dEmi + cfeCanc.infCFe.ide.hEmi + "|" +
                            cfeCanc.infCFe.total.vCFe + "|" + Funcoes.ExtrairNumero(cfeCanc.infCFe.dest.Item) + "|" + cfeCanc.infCFe.ide.assinaturaQRCODE;

        }


        /// <summary>
        /// The title and a blank line are added unconditionally. Then infCpl is split at ". " into
        /// separate lines, and each fiscal note gets a blank line before it; notes that are empty
        /// or equal to the literal "xTexto1" are skipped.
        /// </summary>
        private void Imprimir_Obs(CfeRecepcao.envCFeCFeInfCFeInfAdic infAdic, string nCaixa, List<string> lstObs)
        {
                ticket.AddLinhaObs("Observações do Contribuinte");
                ticket.AddLinhaObs(Environment.NewLine);              

            if (infAdic != null)
            {
                if (!string.IsNullOrEmpty(infAdic.infCpl) && infAdic.infCpl.Length > 0)
                    ticket.AddLinhaObs(QuebraLinha(infAdic.infCpl, ". ").ToArray());

                if (infAdic.obsFisco != null)
                    foreach (CfeRecepcao.envCFeCFeInfCFeInfAdicObsFisco obsFisco in infAdic.obsFisco)
                        if (!string.IsNullOrEmpty(obsFisco.xTexto) && !obsFisco.xTexto.Equals("xTexto1"))
                        {
                            ticket.AddLinhaObs(Environment.NewLine);
                            ticket.AddLinhaObs(obsFisco.xTexto);
                        }
            }
        }

        /// <summary>
        /// Splits texto at each qbra and drops the separator. Example with ". ": "A. B. C" gives
        /// "A", "B", "C"; "A. B. " gives "A", "B", because the final position 6 is not below the
        /// trimmed length 5. Two separators in a row add an empty string.
        /// </summary>
        private List<string> QuebraLinha(string texto, string qbra)
        {
            List<string> lstObs = new List<string>();
            int posIni = 0;
            int pos = 0;
            do
            {
                try
                {
                    pos = texto.IndexOf(qbra, posIni);
                    if (pos < 0)
                    {
                        // A remainder is kept only while the start position is inside the trimmed
                        // text, so trailing whitespace after the last separator adds no line.
                        if (posIni < texto.Trim().Length)
                            lstObs.Add(texto.Substring(posIni, texto.Length - posIni));
                        break;
                    }
                    lstObs.Add(texto.Substring(posIni, pos - posIni));
                    posIni = pos + qbra.Length;
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    lstObs.Add(texto);
                }
            } while (true);
            return lstObs;
        }

        /// <summary>
        /// Title lines in upper case: "Extrato 123" becomes "EXTRATO 123", followed by the fixed
        /// coupon line and, in cancellation mode only, "CANCELAMENTO".
        /// </summary>
        private void Imprimir_Extrato(string p)
        {
            string texto = "Extrato " + p;
            ticket.AddLinhaExtrato(texto.ToUpper());
            texto = "CUPOM FISCAL ELETRÔNICO - SAT";
            ticket.AddLinhaExtrato(texto.ToUpper());
            if (bCanc)
            {
                texto = "CANCELAMENTO";
                ticket.AddLinhaExtrato(texto.ToUpper());
            }
        }

        /// <summary>
        /// Header for a sale. It matches the cancellation header, but the fixed block is chosen by
        /// three markers, the width is 40, and the bold prefix goes on the last fantasy-name line
        /// printed.
        /// </summary>
        private void Cabecalho(CfeRecepcao.envCFeCFeInfCFeEmit emit, string COO)
        {
            string linha = string.Empty;
            if (emit.xNome.Contains("DIMAS")
                || emit.xNome.Contains("BEMATECH")
                || emit.xNome.Contains("TANCA"))
            {
                ticket.AddLinhalinha_Cabecalho("<b>ZENVARA TECNOLOGIA");
                ticket.AddLinhalinha_Cabecalho("ZENVARA LTDA - ME");
                ticket.AddLinhalinha_Cabecalho("RUA EXEMPLO, 100");
                ticket.AddLinhalinha_Cabecalho("CENTRO - CIDADE/UF");
                ticket.AddLinhalinha_Cabecalho("CNPJ: 00.000.000/0001-00");
                if (emit.IM == null)
                    ticket.AddLinhalinha_Cabecalho("IE:" + emit.IE.Trim());
                else
                    ticket.AddLinhalinha_Cabecalho("IE:" + emit.IE.Trim() + " IM:" + emit.IM.Trim());

                ticket.AddLinhalinha_Cabecalho("FONE: 00.0000.0000");
            }
            else
            {
                if (emit.xFant != null)
                {
                    linha = emit.xFant.Trim();
                    if (linha.Length > 40)
                    {
                        linha = emit.xFant.Substring(0, 40);
                        ticket.AddLinhalinha_Cabecalho(linha);
                        // The remainder after 40 characters is capped at 40 and read from the
                        // untrimmed fantasy name starting at index 40.
                        int tam = emit.xFant.Trim().Length - 40;
                        if (tam > 40)
                            tam = 40;
                        linha = emit.xFant.Substring(40, tam);
                    }

                    ticket.AddLinhalinha_Cabecalho("<b>" + linha);
                }

                linha = emit.xNome.Trim();
                if (linha.Length > 40)
                {
                    linha = emit.xNome.Substring(0, 40);
                    ticket.AddLinhalinha_Cabecalho(linha);
                    int tam = emit.xNome.Trim().Length - 40;
                    // A remainder of exactly 41 stays 41; anything above 41 becomes 40.
                    if (tam > 41)
                        tam = 40;
                    linha = emit.xNome.Substring(40, tam);
                }
                ticket.AddLinhalinha_Cabecalho(linha);

                linha = emit.enderEmit.xLgr.Trim() + "," + emit.enderEmit.nro.Trim();
                if (linha.Length > 40)
                    linha = linha.Substring(0, 40);
                ticket.AddLinhalinha_Cabecalho(linha);

                linha = emit.enderEmit.xMun.Trim();
                if (linha.Length > 40)
                    linha = emit.enderEmit.xMun.Trim().Substring(0, 40);
                ticket.AddLinhalinha_Cabecalho(linha);

                linha = "CNPJ:" + emit.CNPJ.Trim();
                if (linha.Length > 40)
                    linha = linha.Substring(0, 40);
                ticket.AddLinhalinha_Cabecalho(linha);

                if (emit.IM == null)
                    linha = "IE:" + emit.IE.Trim();
                else
                    linha = "IE:" + emit.IE.Trim() + " IM:" + emit.IM.Trim();
                if (linha.Length > 40)
                    linha = linha.Substring(0, 40);
                ticket.AddLinhalinha_Cabecalho(linha);
            }
        }
        /// <summary>
        /// Item lines are formatted entirely by layout_cfe from the detail array.
        /// </summary>
        private void Imprimir_itens(CfeRecepcao.envCFeCFeInfCFeDet[] itens)
        {
            ticket.AddLinhaItems(itens);
        }

        /// <summary>
        /// Prints the gross item total once, before the first adjustment line, and then the
        /// subtotal increase or decrease, the discount and other charges, each only when above
        /// zero. The "Total :" line is printed in every case. Example: vProd 100, vDesc 10, vCFe 90
        /// gives gross 100.00, then " - 10.00", then Total 90.00 (n2 formatting).
        /// </summary>
        private void Imprimir_Totais(CfeRecepcao.envCFeCFeInfCFeTotal total)
        {

            decimal vCFe;
            decimal vAcrDesc;
            decimal vDesconto;
            decimal vOutros;
            decimal vTotalBruto;

            // Set once the gross line is out, so later adjustments do not print it again.
            bool bPrintTot = false;

            vCFe = Funcoes.StrToDec(total.vCFe);
            vDesconto = Funcoes.StrToDec(total.ICMSTot.vDesc);
            vOutros = Funcoes.StrToDec(total.ICMSTot.vOutro);
            vTotalBruto = Funcoes.StrToDec(total.ICMSTot.vProd);
            // The subtotal adjustment counts as zero when the block is absent.
            vAcrDesc = 0;
            if (total.DescAcrEntr != null)
                vAcrDesc = Funcoes.StrToDec(total.DescAcrEntr.Item);

            if (vAcrDesc > 0)
            {
                ticket.AddLinhaTotais("Total bruto de itens :", vTotalBruto.ToString("n2"));
                // The element name tells whether Item is an increase (vAcresSubtot, shown with
                // "+") or any other kind, shown as a decrease.
                if (total.DescAcrEntr.ItemElementName == CfeRecepcao.ItemChoiceType1.vAcresSubtot)
                {
                    ticket.AddLinhaTotais("+", " + " + vAcrDesc.ToString("n2"));
                    bPrintTot = true;
                }
                else
                {
                    ticket.AddLinhaTotais("-", " - " + vAcrDesc.ToString("n2"));
                    bPrintTot = true;
                }
            }

            if (vDesconto > 0)
            {
                if (!bPrintTot)
                    ticket.AddLinhaTotais("Total bruto de itens :", vTotalBruto.ToString("n2"));
                ticket.AddLinhaTotais("+-", " - " + vDesconto.ToString("n2"));
                bPrintTot = true;
            }

            if (vOutros > 0)
            {
                if (!bPrintTot)
                    ticket.AddLinhaTotais("Total bruto de itens :", vTotalBruto.ToString("n2"));
                ticket.AddLinhaTotais("+-", " + " + vOutros.ToString("n2"));
                bPrintTot = true;
            }


            ticket.AddLinhaTotais("Total :", vCFe.ToString("n2"));

            if (vDesconto > 0)
                if (!bPrintTot)
                    ticket.AddLinhaTotais("Desconto :", vDesconto.ToString("n2"));
        }

        /// <summary>
        /// Cancellation totals: the total line is printed, and the discount line only when its
        /// parsed value is above zero.
        /// </summary>
        private void Imprimir_Totais(string pValorCFe, string pValorDesc)
        {

            decimal vCFe;
            decimal vDesconto;

            vCFe = Funcoes.StrToDec(pValorCFe);
            vDesconto = Funcoes.StrToDec(pValorDesc);


            ticket.AddLinhaTotais("Total :", vCFe.ToString("n2"));

            if (vDesconto > 0)
                ticket.AddLinhaTotais("Desconto :", vDesconto.ToString("n2"));
        }

        /// <summary>
        /// Adds up vMP by payment code over all MP entries and prints one line per method with a
        /// sum above zero, in a fixed order that differs from the code order. Entries whose code
        /// matches none of the listed ones are not shown. The change line is printed in every case.
        /// Example: cash 50, credit 30, change 5 gives Dinheiro 50.00, Cartão Crédito 30.00, Troco
        /// 5.00.
        /// </summary>
        private void Imprimir_Pgto(CfeRecepcao.envCFeCFeInfCFePgto p)
        {
            string descPgto = "Dinheiro:";
            decimal vPgtoDin = 0;
            decimal vPgtoCredito = 0;
            decimal vPgtoDebito = 0;
            decimal vPgtoChq = 0;
            decimal vPgtoCredLoja = 0;
            decimal vPgtoValeBr = 0;
            decimal vPgtoValeAli = 0;
            decimal vPgtoValePre = 0;
            decimal vPgtoValeComb = 0;
            decimal vPgtoOutros = 0;
            decimal vTroco = 0;

            foreach (CfeRecepcao.envCFeCFeInfCFePgtoMP item in p.MP)
            {
                // vTroco is reset on each pass and read again from p.vTroco, so after the loop it
                // holds the document's change value, or zero when MP is empty.
                vTroco = 0;
                if (item.cMP.Equals("01")) //DINHEIRO
                    vPgtoDin = vPgtoDin + Funcoes.StrToDec(item.vMP);

                if (!p.vTroco.Equals(string.Empty))
                    vTroco = Funcoes.StrToDec(p.vTroco);

                if (item.cMP.Equals("03")) //Crédito
                    vPgtoCredito = vPgtoCredito + Funcoes.StrToDec(item.vMP);
                if (item.cMP.Equals("04")) //Débito
                    vPgtoDebito = vPgtoDebito + Funcoes.StrToDec(item.vMP);
                if (item.cMP.Equals("05")) //Crédito Loja
                    vPgtoCredLoja = vPgtoCredLoja + Funcoes.StrToDec(item.vMP);
                if (item.cMP.Equals("02")) //Cheque
                    vPgtoChq = vPgtoChq + Funcoes.StrToDec(item.vMP);
                if (item.cMP.Equals("10")) //Vale Alimentação
                    vPgtoValeAli = vPgtoValeAli + Funcoes.StrToDec(item.vMP);
                if (item.cMP.Equals("11")) //Vale Refeição
                    vPgtoValeBr = vPgtoValeBr + Funcoes.StrToDec(item.vMP);
                if (item.cMP.Equals("12")) //Vale Presente
                    vPgtoValePre = vPgtoValePre + Funcoes.StrToDec(item.vMP);
                if (item.cMP.Equals("13")) //Vale Combustível
                    vPgtoValeComb = vPgtoValeComb + Funcoes.StrToDec(item.vMP);
                if (item.cMP.Equals("99")) //Outros
                    vPgtoOutros = vPgtoOutros + Funcoes.StrToDec(item.vMP);
            }

            // Cash plus change decides the cash line, so a sale with change but no cash still
            // prints a cash line of 0.00.
            if (vPgtoDin + vTroco > 0)
                ticket.AddLinhaPgto(descPgto.Trim(), (vPgtoDin).ToString("n2"));
            if (vPgtoCredito > 0)
            {
                descPgto = "Cartão Crédito:";
                ticket.AddLinhaPgto(descPgto.Trim(), vPgtoCredito.ToString("n2"));
            }
            if (vPgtoDebito > 0)
            {
                descPgto = "Cartão Débito:";
                ticket.AddLinhaPgto(descPgto.Trim(), vPgtoDebito.ToString("n2"));
            }
            if (vPgtoCredLoja > 0)
            {
                descPgto = "Crédito Loja:";
                ticket.AddLinhaPgto(descPgto.Trim(), vPgtoCredLoja.ToString("n2"));
            }
            if (vPgtoChq > 0)
            {
                descPgto = "Cheque :";
                ticket.AddLinhaPgto(descPgto.Trim(), vPgtoChq.ToString("n2"));
            }
            if (vPgtoValeAli > 0)
            {
                descPgto = "Vale Alimentação :";
                ticket.AddLinhaPgto(descPgto.Trim(), vPgtoValeAli.ToString("n2"));

            }
            if (vPgtoValeBr > 0)
            {
                descPgto = "Vale Refeição :";
                ticket.AddLinhaPgto(descPgto.Trim(), vPgtoValeBr.ToString("n2"));

            }
            if (vPgtoValePre > 0)
            {
                descPgto = "Vale Presente :";
                ticket.AddLinhaPgto(descPgto.Trim(), vPgtoValePre.ToString("n2"));

            }
            if (vPgtoValeComb > 0)
            {
                descPgto = "Vale Combustível :";
                ticket.AddLinhaPgto(descPgto.Trim(), vPgtoValeComb.ToString("n2"));

            }
            if (vPgtoOutros > 0)
            {
                descPgto = "Outros :";
                ticket.AddLinhaPgto(descPgto.Trim(), vPgtoOutros.ToString("n2"));

            }
            descPgto = "Troco :";
            ticket.AddLinhaPgto(descPgto.Trim(), vTroco.ToString("n2"));


        }

        /// <summary>
        /// Prints nothing unless the document number is non-empty. The name line is added only when
        /// the name is non-empty, so the cancellation path, which passes an empty name, shows just
        /// the document line labelled with xTpDoc.
        /// </summary>
        private void identificar_cliente(string xNome, string xDoc, string xTpDoc)
        {
            string linha = string.Empty;
            if ((xDoc != null) && !xDoc.Equals(string.Empty))
            {
                if (xNome != null)
                {
                    if (!xNome.Equals(string.Empty))
                    {
                        linha = xNome;
                        ticket.AddLinhalinha_Cliente(linha);
                    }
                }
                linha = xTpDoc + " do Consumidor: " + xDoc;


                ticket.AddLinhalinha_Cliente(linha);
            }
        }

        /// <summary>
        /// Sale footer: SAT serial, date reformatted from yyyyMMddHHmmss to dd/MM/yyyy - HH:mm:ss,
        /// access key in digit groups, barcode of the key and the QR image. ParseExact throws
        /// FormatException if datatime does not match the pattern exactly.
        /// </summary>
        private void Rodape(string nSerie, string datatime, string chCfe, Image qrCode)
        {
            string descr = "SAT Nº " + nSerie;
            ticket.AddLinhaSAT(descr.ToUpper());

            DateTime d;
            d = DateTime.ParseExact(datatime, "yyyyMMddHHmmss", null);
            descr = d.ToString("dd/MM/yyyy - HH:mm:ss");

            ticket.AddLinhaData(descr.ToUpper());

            // The "CFe" prefix is removed so only the digits go into the grouped text and the
            // barcode.
            ticket.AddLinhaChaveCfe(LinhaChaves(chCfe.Replace("CFe", "")));
            ticket.AddBarras(Funcoes.Barras.ToBarras(chCfe.Replace("CFe", "")));
            ticket.AddQRCode(qrCode);
            
        }
        /// <summary>
        /// Cancellation footer: same date, key, barcode and QR steps as Rodape but without the SAT
        /// serial, using the cancellation-specific ticket sections.
        /// </summary>
        private void RodapeCanc(string nSerie, string datatime, string IdCfe, Image qrCode)
        {
            DateTime d;
            d = DateTime.ParseExact(datatime, "yyyyMMddHHmmss", null);
            string descr = d.ToString("dd/MM/yyyy - HH:mm:ss");


            ticket.AddLinhaDataCanc(descr.ToUpper());
            ticket.AddLinhaChaveCanc(LinhaChaves(IdCfe.Replace("CFe", "")));
            ticket.AddBarrasCanc(Funcoes.Barras.ToBarras(IdCfe.Replace("CFe", "")));
            ticket.AddQRCodeCanc(qrCode);
        }

        /// <summary>
        /// Splits a key of at least 44 characters into two lines of 4-character groups, each
        /// followed by two spaces: six groups (characters 0 to 23) on the first line and five (24
        /// to 43) on the second. A shorter key makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        private List<string> LinhaChaves(string chCfe)
        {
            List<string> result = new List<string>();

            StringBuilder linha = new StringBuilder();
            linha.Append(chCfe.Substring(0, 4) + "  ");
            linha.Append(chCfe.Substring(4, 4) + "  ");
            linha.Append(chCfe.Substring(8, 4) + "  ");
            linha.Append(chCfe.Substring(12, 4) + "  ");
            linha.Append(chCfe.Substring(16, 4) + "  ");
            linha.Append(chCfe.Substring(20, 4) + "  ");
            result.Add(linha.ToString());
            linha = new StringBuilder();
            linha.Append(chCfe.Substring(24, 4) + "  ");
            linha.Append(chCfe.Substring(28, 4) + "  ");
            linha.Append(chCfe.Substring(32, 4) + "  ");
            linha.Append(chCfe.Substring(36, 4) + "  ");
            linha.Append(chCfe.Substring(40, 4) + "  ");
            
            result.Add(linha.ToString());

            return result;
        }

        /// <summary>
        /// Prints the accumulated ticket on the printer named in the shared parameters. Any failure
        /// is rethrown as a new Exception carrying only the original message, and imprimir catches
        /// it and shows it to the user.
        /// </summary>
        private void Imprimir()
        {
            try
            {
                ticket.PrintTicket(uteis.variaveis.Instance.Param.NomeImpressora);
            }
            catch (System.Exception ex)
            {
                throw new Exception("Erro na configuração da impressora" +
                            "\n\nVerifique se existe a impressora " + 
                            "\n\n" + ex.Message);
            }
        }


    }



}
