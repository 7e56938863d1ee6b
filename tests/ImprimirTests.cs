/*
 * Prints receipts for a signed sale and for a cancellation to a PDF print queue, then reads the
 * output back with command-line tools: pdftotext for the text, pdftoppm to turn the page into an
 * image and zbarimg to decode the bar code and QR code. The constructor switches the thread
 * culture to pt-BR, sends printing to the PDF queue and turns preview off; Dispose restores all
 * three. Pdf polls the output folder for a file written since the test began that contains given
 * marks, so each test finds its own receipt among earlier ones. Other tests drive the layout
 * classes directly and invoke their private members by reflection.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using zenvara.sat.imprimir;
using zenvara.sat.uteis;

/// <summary>
/// Receipt printing (zenvara.sat.imprimir) to the CUPS PDF queue "PDF" of stubs/printer/setup-printer.sh; cups-pdf
/// writes to ~/PDF. The PDFs are read back with pdftotext, pdftoppm and zbarimg (poppler-utils,
/// zbar-tools). The signed documents are written as the SAT returns them (XML_LAYOUT).
/// </summary>
public class ImprimirTests : IDisposable
{
    /// <summary>
    /// A signed sale with one item of 2 × 3.50 = 7.00 and a 0.50 discount (vItem 6.00), paid with
    /// 10.00 cash plus 1.00 card, giving 5.00 change. Its Id and nCFe 000001 are what the printed
    /// key, codes and title are checked against.
    /// </summary>
    const string Venda = "<CFe><infCFe Id=\"CFe35240116716114000172599000000010000011234562\" versao=\"0.07\" versaoDadosEnt=\"0.07\" versaoSB=\"010000\">" +
        "<ide><cUF>35</cUF><cNF>123456</cNF><mod>59</mod><nserieSAT>900000001</nserieSAT><nCFe>000001</nCFe><dEmi>20240131</dEmi><hEmi>153045</hEmi><cDV>2</cDV>" +
        "<tpAmb>2</tpAmb><CNPJ>16716114000172</CNPJ><signAC>SGR-SAT</signAC><assinaturaQRCODE>QUJDRA==</assinaturaQRCODE><numeroCaixa>001</numeroCaixa></ide>" +
        "<emit><CNPJ>61099008000141</CNPJ><xNome>LOJA EXEMPLO LTDA</xNome><xFant>LOJA EXEMPLO</xFant><enderEmit><xLgr>RUA A</xLgr><nro>10</nro><xBairro>CENTRO</xBairro>" +
        "<xMun>SAO PAULO</xMun><CEP>01001000</CEP></enderEmit><IE>111111111111</IE><cRegTrib>3</cRegTrib><indRatISSQN>N</indRatISSQN></emit>" +
        "<dest><CPF>12345678909</CPF><xNome>FULANO</xNome></dest>" +
        "<det nItem=\"1\"><prod><cProd>0001</cProd><xProd>CAFE</xProd><CFOP>5102</CFOP><uCom>UN</uCom><qCom>2.0000</qCom><vUnCom>3.50</vUnCom><vProd>7.00</vProd>" +
        "<indRegra>A</indRegra><vDesc>0.50</vDesc><vItem>6.00</vItem><vRatDesc>0.50</vRatDesc></prod><imposto><vItem12741>1.00</vItem12741></imposto></det>" +
        "<total><ICMSTot><vICMS>0.00</vICMS><vProd>7.00</vProd><vDesc>0.50</vDesc><vPIS>0.00</vPIS><vCOFINS>0.00</vCOFINS><vPISST>0.00</vPISST><vCOFINSST>0.00</vCOFINSST>" +
        "<vOutro>0.00</vOutro></ICMSTot><vCFe>6.00</vCFe><DescAcrEntr><vDescSubtot>0.50</vDescSubtot></DescAcrEntr></total>" +
        "<pgto><MP><cMP>01</cMP><vMP>10.00</vMP></MP><MP><cMP>03</cMP><vMP>1.00</vMP></MP><vTroco>5.00</vTroco></pgto>" +
        "<infAdic><infCpl>Obrigado</infCpl></infAdic></infCFe></CFe>";

    /// <summary>
    /// A cancellation whose chCanc is the sale's key. The emission fields outside ide hold the
    /// sale's time, and those inside ide hold the cancellation's time.
    /// </summary>
    const string Cancelamento = "<CFeCanc><infCFe Id=\"CFe35240116716114000172599000000020000021234563\" chCanc=\"CFe35240116716114000172599000000010000011234562\" versao=\"0.07\">" +
        "<dEmi>20240131</dEmi><hEmi>153045</hEmi><ide><cUF>35</cUF><cNF>123456</cNF><mod>59</mod><nserieSAT>900000001</nserieSAT><nCFe>000002</nCFe>" +
        "<dEmi>20240131</dEmi><hEmi>154000</hEmi><cDV>3</cDV><CNPJ>16716114000172</CNPJ><signAC>SGR-SAT</signAC><assinaturaQRCODE>QUJDRA==</assinaturaQRCODE>" +
        "<numeroCaixa>001</numeroCaixa></ide><emit><CNPJ>61099008000141</CNPJ><xNome>LOJA EXEMPLO LTDA</xNome><xFant>LOJA EXEMPLO</xFant><enderEmit><xLgr>RUA A</xLgr>" +
        "<nro>10</nro><xBairro>CENTRO</xBairro><xMun>SAO PAULO</xMun><CEP>01001000</CEP></enderEmit><IE>111111111111</IE></emit>" +
        "<dest><CPF>12345678909</CPF></dest><total><vCFe>6.00</vCFe></total></infCFe></CFeCanc>";

    readonly string impressora = variaveis.Instance.Param.NomeImpressora;
    readonly bool preview = variaveis.Instance.Param.PrintPreview;
    /// <summary>
    /// Start time of the test: Pdf accepts only files written from one second before it, so older
    /// PDFs in the folder are ignored.
    /// </summary>
    readonly DateTime inicio = DateTime.UtcNow;
    readonly System.Globalization.CultureInfo cultura = Thread.CurrentThread.CurrentCulture;

    public ImprimirTests()
    {
        Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("pt-BR");
        variaveis.Instance.Param.NomeImpressora = "PDF";
        variaveis.Instance.Param.PrintPreview = false;
    }

    public void Dispose()
    {
        variaveis.Instance.Param.NomeImpressora = impressora;
        variaveis.Instance.Param.PrintPreview = preview;
        Thread.CurrentThread.CurrentCulture = cultura;
    }

    /// <summary>
    /// Deserializes a new sale object on every call, so each test gets its own instance.
    /// </summary>
    static CfeRecepcao.CFe Cfe() => (CfeRecepcao.CFe)Serealizar.Deserealizar(new CfeRecepcao.CFe(), Venda);

    static string Executar(string programa, string argumentos)
    {
        // Output is read to the end before waiting for exit, so the child cannot stall on a full
        // pipe.
        var p = Process.Start(new ProcessStartInfo(programa, argumentos) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
        string saida = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return saida;
    }

    /// <summary>
    /// Waits for the PDF printed since the test began whose text has all the marks; returns its
    /// path and its text with the blanks collapsed.
    /// </summary>
    string Pdf(out string texto, params string[] marcas)
    {
        string pasta = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
        // Up to 120 rounds half a second apart, about one minute in all. On early rounds the
        // folder may not exist yet, and an empty list is used instead.
        for (int i = 0; i < 120; i++, Thread.Sleep(500))
            foreach (FileInfo f in Directory.Exists(pasta) ? new DirectoryInfo(pasta).GetFiles("*.pdf") : new FileInfo[0])
                if (f.LastWriteTimeUtc >= inicio.AddSeconds(-1))
                {
                    // Runs of whitespace, including line breaks, collapse to one space, so marks
                    // that span printed lines match as single phrases.
                    texto = Regex.Replace(Executar("pdftotext", "\"" + f.FullName + "\" -"), @"\s+", " ");
                    // A file is accepted only when every mark occurs in it; otherwise the next
                    // file, or the next round, is tried.
                    if (marcas.All(texto.Contains))
                        return f.FullName;
                }
        throw new Exception("no PDF with " + string.Join(", ", marcas) + " in " + pasta);
    }

    /// <summary>Bar code and QR code contents read from the PDF at 300 dpi.</summary>
    static string[] Codigos(string pdf)
    {
        // A unique base name in the temp folder. With -singlefile, pdftoppm appends .png itself,
        // so the reading and deleting below use png + ".png".
        string png = Path.Combine(Path.GetTempPath(), "cupom_" + Guid.NewGuid().ToString("N"));
        Executar("pdftoppm", "-r 200 -png -singlefile \"" + pdf + "\" " + png);
        // zbarimg -q prints one line per symbol found, as type:content, for example CODE-128:...
        // or QR-Code:...
        string[] codigos = Executar("zbarimg", "-q " + png + ".png").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        File.Delete(png + ".png");
        return codigos;
    }

    [Fact]
    public void VendaAssinadaImprimeCupomCompleto()
    {
        new Imprimir_Cupom(Cfe()).imprimir();

        // The marks single out this receipt: extract number, company name and consumer name.
        string pdf = Pdf(out string texto, "EXTRATO 000001", "LOJA EXEMPLO LTDA", "FULANO");
        // Item amounts keep the point from the XML, while totals and payments are formatted in
        // pt-BR with a comma (6,00). The product code 0001 is left-padded to 13 digits, and the
        // key is printed in groups of four digits.
        foreach (string parte in new[] { "LOJA EXEMPLO LTDA", "RUA A,10", "CNPJ:61099008000141", "CPF do Consumidor: 12345678909",
            "0000000000001 CAFE", "2 UN X 3.50 (1.00) 7.00", "desconto sobre item 0.50", "Total bruto de itens : 7,00", "Desconto sobre sub: - 0,50",
            "Total : 6,00", "Dinheiro:", "10,00", "Cartão Crédito:", "1,00", "Troco :", "5,00", "Obrigado", "SAT Nº 900000001", "31/01/2024 - 15:30:45",
            "3524 0116 7161 1400 0172 5990 0000 0010 0000 1123 4562" })
            Assert.Contains(parte, texto);
        // The bar code carries the 44-digit key without its CFe prefix. The QR code carries,
        // separated by pipes, the key, emission date and time, total, consumer CPF and
        // assinaturaQRCODE. Sorting makes the order of detection irrelevant.
        Assert.Equal(new[] { "CODE-128:35240116716114000172599000000010000011234562",
            "QR-Code:35240116716114000172599000000010000011234562|20240131153045|6.00|12345678909|QUJDRA==" }, Codigos(pdf).OrderBy(c => c));
    }

    [Fact]
    public void CancelamentoImprimeOsDoisRodapes()
    {
        new Imprimir_Cupom((CfeCanc6.CFeCanc)Serealizar.Deserealizar(new CfeCanc6.CFeCanc(), Cancelamento)).imprimir();

        string pdf = Pdf(out string texto, "EXTRATO 000002", "LOJA EXEMPLO LTDA", "CANCELAMENTO");
        // The consumer line is followed directly by the total of the cancelled sale.
        Assert.Contains("CPF do Consumidor: 12345678909 Total :", texto);
        Assert.Contains("6,00", texto);
        // first footer: the cancelled sale (its date and key); second: the cancellation itself
        Assert.Contains("31/01/2024 - 15:30:45 3524 0116 7161 1400 0172 5990 0000 0010 0000 1123 4562", texto);
        Assert.Contains("31/01/2024 - 15:40:00 3524 0116 7161 1400 0172 5990 0000 0020 0000 2123 4563", texto);
        // Both QR codes carry the cancellation's emission date and time, one with the sale's key
        // and one with the cancellation's own key.
        string[] qr = Codigos(pdf).Where(c => c.StartsWith("QR-Code:")).OrderBy(c => c).ToArray();
        Assert.Equal(new[] { "QR-Code:35240116716114000172599000000010000011234562|20240131154000|6.00|12345678909|QUJDRA==",
            "QR-Code:35240116716114000172599000000020000021234563|20240131154000|6.00|12345678909|QUJDRA==" }, qr);
    }

    [Fact]
    public void ImpressoraInexistenteAvisaErroDeConfiguracao()
    {
        // A queue name that does not exist makes printing fail and show a modal message box.
        variaveis.Instance.Param.NomeImpressora = "NaoExiste";
        string aviso = null;
        // A Forms timer ticks on the UI thread inside the modal box's own message loop, so it can
        // find the box, read its text and close it. Without this, imprimir would not return.
        var timer = new System.Windows.Forms.Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            Form caixa = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
            if (caixa == null) return;
            timer.Stop();
            // The message text is read from the private msgbox_text field, and aviso stays null
            // when the form has no such field.
            aviso = (string)caixa.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(caixa);
            caixa.Close();
        };
        timer.Start();
        new Imprimir_Cupom(Cfe()).imprimir();
        timer.Dispose();

        // The message chains the sale notice, the configuration error and a hint about which
        // printer to check.
        Assert.StartsWith("Venda efetuada, cupom NÃO impresso. Verifique as configurações de impressão!\n Erro na configuração da impressora\n\nVerifique se existe a impressora", aviso);
    }

    [Fact]
    public void ComPreviewAbreAJanelaEmVezDeImprimir()
    {
        variaveis.Instance.Param.PrintPreview = true;
        new Imprimir_Cupom(Cfe()).imprimir();

        // With preview on, imprimir returns and leaves exactly one visible, non-modal preview
        // window aimed at the configured queue.
        PrintPreviewDialog janela = Application.OpenForms.OfType<PrintPreviewDialog>().Single();
        Assert.True(janela.Visible);
        Assert.Equal("PDF", janela.Document.PrinterSettings.PrinterName);
        // Pumps the message loop for about two seconds so the preview can render its pages.
        for (int i = 0; i < 20; i++, Thread.Sleep(100)) Application.DoEvents();

        // printed from the preview, the receipt starts at the top and keeps its codes
        // Mono's preview keeps its own print controller on the document; Windows gives it back
        janela.Document.PrintController = new System.Drawing.Printing.StandardPrintController();
        janela.Document.Print();
        janela.Close();
        string pdf = Pdf(out string texto, "EXTRATO 000001", "LOJA EXEMPLO LTDA");
        // Both the bar code and the QR code must survive printing from the preview.
        Assert.Equal(2, Codigos(pdf).Length);
    }

    [Fact]
    public void LayoutPadraoImprime()
    {
        CfeRecepcao.CFe cfe = Cfe();
        // The constructor flag is false for this sale ticket and true for the cancellation ticket
        // below.
        layout_cfePadrao ticket = new layout_cfePadrao(false);
        ticket.AddLinhalinha_Cabecalho(cfe.infCFe.emit.xFant);
        ticket.AddLinhaExtrato("EXTRATO PADRAO " + cfe.infCFe.ide.nCFe);
        ticket.AddLinhalinha_Cliente("CPF do Consumidor: " + cfe.infCFe.dest.Item);
        ticket.AddLinhaItems(cfe.infCFe.det[0]);
        ticket.AddLinhaTotais("Total :", cfe.infCFe.total.vCFe);
        ticket.AddLinhaPgto("Troco :", cfe.infCFe.pgto.vTroco);
        ticket.AddLinhaSAT("SAT Nº " + cfe.infCFe.ide.nserieSAT);
        // AddLinhaData is not public, so it is invoked through reflection.
        typeof(layout_cfePadrao).GetMethod("AddLinhaData", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ticket, new object[] { "31/01/2024 - 15:30:45" });
        ticket.AddQRCode(Funcoes.QRCode("35240116716114000172599000000010000011234562"));
        // A 60-character note is wider than the paper, and the check below expects it split after
        // 50 characters.
        ticket.AddLinhaObs(new string('x', 60));
        ticket.PrintTicket("PDF");

        string pdf = Pdf(out string texto, "EXTRATO PADRAO 000001");
        foreach (string parte in new[] { "LOJA EXEMPLO", "CPF do Consumidor: 12345678909", "1 0001 CAFE", "Total : 6.00", "Troco : 5.00", "SAT Nº 900000001",
            new string('x', 50) + " " + new string('x', 10) })   // a note wider than the paper wraps
            Assert.Contains(parte, texto.Replace("-", ""));
        Assert.Contains("QR-Code:35240116716114000172599000000010000011234562", Codigos(pdf));

        // the cancellation block goes below the bar code and the QR code of the cancelled sale
        ticket = new layout_cfePadrao(true);
        ticket.AddLinhaExtrato("EXTRATO PADRAO CANCELAMENTO");
        ticket.AddLinhaSAT("SAT Nº " + cfe.infCFe.ide.nserieSAT);
        ticket.AddBarras(Funcoes.Barras.ToBarras("35240116716114000172599000000010000011234562"));
        ticket.AddQRCode(Funcoes.QRCode("35240116716114000172599000000010000011234562"));
        // The sale's date line and the cancellation's date line are both private methods, invoked
        // by reflection with the same time.
        foreach (string m in new[] { "AddLinhaData", "AddLinhaDataCanc" })
            typeof(layout_cfePadrao).GetMethod(m, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ticket, new object[] { "31/01/2024 - 15:40:00" });
        ticket.PrintTicket("PDF");
        // The cancellation ticket must still carry both codes.
        Assert.Equal(2, Codigos(Pdf(out texto, "EXTRATO PADRAO CANCELAMENTO")).Length);
    }

    [Fact]
    public void LinhaDeTotalQueCabeExataNaoRepeteOValor()
    {
        layout_cfe ticket = new layout_cfe(false);
        BindingFlags bf = BindingFlags.Instance | BindingFlags.NonPublic;
        using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(10, 10))
        using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
        using (System.Drawing.Font f = new System.Drawing.Font("Tahoma", 8))
        {
            // The private gfx field is given a Graphics over a small bitmap, because measuring
            // text widths needs a drawing surface outside of printing.
            typeof(layout_cfe).GetField("gfx", bf).SetValue(ticket, g);
            // largura returns the width measured by the private MeasureDisplayStringWidth. Labels
            // of 30 to 89 x characters plus a colon are tried until one, padded with spaces to 74
            // minus its width with 6,00 and then followed by 6,00, measures exactly 74.
            Func<string, int> largura = t => (int)typeof(layout_cfe).GetMethod("MeasureDisplayStringWidth", bf).Invoke(ticket, new object[] { t, f });
            // a label whose line, padded to the paper, measures exactly 74 mm
            string pag = Enumerable.Range(30, 60).Select(n => new string('x', n) + ":")
                .First(p => largura(p + "".PadRight(74 - largura(p + "6,00"), ' ') + "6,00") == 74);
            // For a label that fills the line exactly, the total line that LinhaTotais builds must
            // contain the value only once.
            string linha = (string)typeof(layout_cfe).GetMethod("LinhaTotais", bf).Invoke(ticket, new object[] { pag, "6,00", f });
            Assert.Single(Regex.Matches(linha, "6,00"));
        }
    }
}
