using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using zenvara.sat.dados;
using zenvara.sat.externo;
using zenvara.sat.uteis;

/// <summary>
/// Sales and cancellations of zenvara.sat.dados joined as the program joins them (TXT or builder -> Venda /
/// Cancelar -> Caixa -> RetornoOK / RetornoCancel), against the SAT stand-in of stubs/sat (own
/// state file per test, activation code 12345678) and the CUPS PDF queue "PDF" of
/// stubs/printer/setup-printer.sh, which must exist: a print failure opens a MessageBox.
/// </summary>
public class DadosTests : IDisposable
{
    // Exemplo/venda.txt: three items (one with its own discount), subtotal discount 2.00, cash and
    // card. 25.00 + 15.90 + 13.17 - 0.17 - 2.00 = 51.90; paid 60.00, change 8.10.
    const string VendaTxt =
        "IDENTIFICA|1\ninfCFe|\nide|22333444000181|SGR-SAT SISTEMA DE GESTAO E RETAGUARDA DO SAT|1\nemit|11222333000181|111111111111||N\n" +
        "prod|1|1001|7891000100011|ARROZ TIPO 1 5KG|10063021|5102|UN|2|12.50|A||\nvItem12741|3.20\nICMS00|0|00|18.00\nPISAliq|01|25.00|0.0165\nCOFINSAliq|01|25.00|0.0760\n" +
        "prod|2|1002|7891000100028|CAFE TORRADO 500G|09012100|5102|UN|1|15.90|A||\nvItem12741|1.90\nICMS40|0|40\nPISNT|04\nCOFINSNT|04\n" +
        "prod|3|1003|7891000100035|LEITE INTEGRAL 1L|04012010|5102|UN|3|4.39|A|0.17|\nvItem12741|0.30\nICMS00|0|00|7.00\nPISAliq|01|13.00|0.0165\nCOFINSAliq|01|13.00|0.0760\n" +
        "total|5.40|0.00|2.00\npgto||01|40.00\npgto|001|03|20.00\ninfCpl|Obrigado pela preferencia|Volte sempre";

    readonly string pasta = Path.Combine(Path.GetTempPath(), "dados_" + Guid.NewGuid().ToString("N"));
    readonly string cAtivacao = variaveis.Instance.Param.cAtivacao, impressora = variaveis.Instance.Param.NomeImpressora;

    public DadosTests()
    {
        Directory.CreateDirectory(pasta);
        Environment.SetEnvironmentVariable("SAT_ESTADO", Path.Combine(pasta, "estado.txt"));
        variaveis.Instance.Param.cAtivacao = "12345678";
        variaveis.Instance.Param.NomeImpressora = "PDF";
        variaveis.Instance.Param.PrintPreview = false;
    }

    public void Dispose()
    {
        variaveis.Instance.Param.cAtivacao = cAtivacao;
        variaveis.Instance.Param.NomeImpressora = impressora;
        Environment.SetEnvironmentVariable("SAT_ESTADO", null);
        Directory.Delete(pasta, true);
    }

    static List<string> Linhas(string txt) => txt.Split('\n').ToList();

    /// <summary>The caller's part, as Exemplo/Program.cs does it.</summary>
    static List<string> Vender(CfeSAT.CFe cfe)
    {
        Venda venda = new Venda(cfe);
        venda.GravarXML();
        if (!venda.isCfeValid(venda.GetXML()))
            return venda.rowsError;
        string[] arrRet = Caixa.EnviarCfe(venda.GetXML());
        return arrRet.Length > 6 && arrRet[1] == "06000" ? venda.RetornoOK(arrRet) : venda.RetornoCancel(arrRet);
    }

    static string Valor(List<string> linhas, string chave) => linhas.First(l => l.StartsWith(chave + "|")).Substring(chave.Length + 1);

    static string Notas(params string[] partes) => Path.Combine(new[] { variaveis.Instance.PathStartup, "Notas", "Cfe" }.Concat(partes).ToArray());

    /// <summary>Without the queue the receipt's MessageBox would block the run; fail at once instead.</summary>
    static void FilaPDF() => Assert.Contains("PDF", PrinterSettings.InstalledPrinters.Cast<string>());

    static bool Espera(Func<bool> cond)
    {
        for (int i = 0; i < 50 && !cond(); i++) Thread.Sleep(100);
        return cond();
    }

    [Fact]
    public void VendaTxtAutorizadaSalvaEImpressa()
    {
        FilaPDF();
        List<string> ret = Vender(new VendaHelperTxt(Linhas(VendaTxt)).GerarCfeSAT());

        Assert.Equal("Confirma|1", ret[1]);
        Assert.Equal("51.90", Valor(ret, "vTotalCFe"));
        Assert.Equal("Imp|1", ret.Last());
        string chave = Valor(ret, "chCfe"), nome = chave.Replace("CFe", "AD") + ".xml";
        string xml = File.ReadAllText(Notas(chave.Substring(5, 4), "Autorizado", nome));
        Assert.Contains("<vDescSubtot>2.00</vDescSubtot>", xml);
        Assert.Contains("<vTroco>8.10</vTroco>", xml);
        Assert.True(Espera(() => File.Exists(Notas("Nuvem", nome))));
    }

    [Fact]
    public void VendaHelperMontaAMesmaVenda()
    {
        VendaHelper h = new VendaHelper();
        h.setIde("22333444000181", "001", "SGR-SAT SISTEMA DE GESTAO E RETAGUARDA DO SAT");
        h.SetEmi("11222333000181", "111111111111", null, "N");
        h.Prod("ARROZ TIPO 1 5KG", 12.50M, 2, "UN", "7891000100011", "5102", 1001, "A", "10063021", 0);
        h.ICMS(h.ICMS00("00", "0", 18));
        h.PIS(h.PISAliq("01", 1.65M, 25.00M, 0.41M));
        h.COFINS(h.COFINSAliq("01", 7.6M, 25.00M, 1.90M));
        h.SetProdToList();
        h.Prod("CAFE TORRADO 500G", 15.90M, 1, "UN", "7891000100028", "5102", 1002, "A", "09012100", 0);
        h.ICMS(h.ICMS40("40", "0"));
        h.PIS(h.PISNT("04"));
        h.COFINS(h.COFINSNT("04"));
        h.SetProdToList();
        h.Prod("LEITE INTEGRAL 1L", 4.39M, 3, "UN", "7891000100035", "5102", 1003, "A", "04012010", -2.00M);
        h.GetProd().prod.vDesc = "0.17";
        h.ICMS(h.ICMS00("00", "0", 7));
        h.PIS(h.PISAliq("01", 1.65M, 13.00M, 0.21M));
        h.COFINS(h.COFINSAliq("01", 7.6M, 13.00M, 0.99M));
        h.SetProdToList();
        h.SetTotal("0.07", 5.40M);
        h.SetPagamento(0, 1, 40.00M);
        h.SetPagamento(1, 3, 20.00M);

        Assert.True(new Venda(h.cfe).isCfeValid(h.GetXML()));
        string[] arrRet = Caixa.EnviarCfe(h.GetXML());
        Assert.Equal("06000", arrRet[1]);
        Assert.Equal("51.90", arrRet[9]);
        Assert.Contains("<vTroco>8.10</vTroco>", Funcoes.Base64ToASCII(arrRet[6]));
        Assert.DoesNotContain("<vItem12741>", h.GetXML());   // no approximate tax was given
        Assert.IsType<CfeSAT.CFeInfCFeDetImpostoPISPISSN>(h.PISSN("49"));

        // a helper around a CFe that already has items numbers the next one after them
        VendaHelper mais = new VendaHelper(h.cfe);
        mais.Prod("ACUCAR 1KG", 3.00M, 1, "UN", "7891000100042", "5102", 1004, "A", "17019900", 0);
        mais.SetProdToList();
        Assert.Equal(new[] { "1", "2", "3", "4" }, h.cfe.infCFe.det.Select(d => d.nItem));
    }

    [Fact]
    public void VendaHelperTxtLeArquivoEItemSemVItem12741()
    {
        // the second item has no vItem12741 record before its ICMS record
        string arquivo = Path.Combine(pasta, "venda.txt");
        File.WriteAllText(arquivo, VendaTxt.Replace("vItem12741|1.90\n", ""));
        CfeSAT.CFe cfe = new VendaHelperTxt(arquivo).GerarCfeSAT();
        Assert.IsType<CfeSAT.CFeInfCFeDetImpostoICMSICMS40>(((CfeSAT.CFeInfCFeDetImpostoICMS)cfe.infCFe.det[1].imposto.Item).Item);
        // the file is closed once read
        using (new FileStream(arquivo, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }

        // built twice from the same lines, the sale keeps its own two payments
        VendaHelperTxt h = new VendaHelperTxt(Linhas(VendaTxt));
        h.GerarCfeSAT();
        Assert.Equal(2, h.GerarCfeSAT().infCFe.pgto.Length);
    }

    [Fact]
    public void CancelamentoTxtDaUltimaVenda()
    {
        FilaPDF();
        string[] venda = Caixa.EnviarCfe(new Venda(new VendaHelperTxt(Linhas(VendaTxt)).GerarCfeSAT()).GetXML());
        Assert.Equal("06000", venda[1]);

        CfeCancSAT.CFeCanc canc = new CancelarHelperTxt(Linhas("IDENTIFICA|2\nSATCNPJ|22333444000181\nsignAC|SGR-SAT\nnCaixa|1\ninfCFe|" + venda[8])).GerarCancSAT();
        Cancelar cancelar = new Cancelar();
        cancelar.GravarXML(canc);
        cancelar.ValidarXML();
        string[] arrRet = Caixa.CancelarCfe(Funcoes.GetSessao(), variaveis.Instance.Param.cAtivacao, canc.infCFe.chCanc, new CancelarHelper(canc).GetXML());
        List<string> ret = cancelar.RetornoOK(arrRet);

        Assert.Equal("Confirma|1", ret[1]);
        Assert.Equal(venda[8], Valor(ret, "chCfe"));
        Assert.Equal("Imp|1", ret.Last());
        string adc = Valor(ret, "chCfeCanc").Replace("CFe", "ADC");
        Assert.Contains("<vCFe>51.90</vCFe>", File.ReadAllText(Notas(adc.Substring(5, 4), "Cancelado", adc + ".xml")));
    }

    [Fact]
    public void VendaSemCampoObrigatorioNaoEEnviada()
    {
        List<string> ret = Vender(new VendaHelperTxt(Linhas(VendaTxt.Replace("|CAFE TORRADO 500G|", "||"))).GerarCfeSAT());

        Assert.Equal(new[] { "IDENTIFICA|1", "Confirma|0" }, ret.Take(2));
        Assert.StartsWith("Msg|Valor Incorreto dos campos|", ret[2]);
        Assert.Contains("'xProd'", ret[2]);
        Assert.False(File.Exists(Path.Combine(pasta, "estado.txt.log")));   // the stand-in was never called
    }

    [Fact]
    public void CodigoDeAtivacaoErradoDevolveOErroDoSAT()
    {
        variaveis.Instance.Param.cAtivacao = "87654321";
        List<string> ret = Vender(new VendaHelperTxt(Linhas(VendaTxt)).GerarCfeSAT());

        Assert.Equal("Confirma|0", ret[1]);
        Assert.Contains("EEEEE|06001", ret);
        Assert.Contains("Msg|Código de ativação inválido", ret);
    }

    /// <summary>
    /// A 06000 reply without the CF-e: Venda asks (MessageBox) whether to e-mail support; the test
    /// answers Yes and the mail goes through Malito to the loopback SMTP server on port 2525
    /// (python3 -m aiosmtpd -n -l 127.0.0.1:2525). Malito throws when the server refuses it.
    /// </summary>
    [Fact]
    public void VendaSemCupomOfereceEmailAoSuporte()
    {
        Email email = variaveis.Instance.Emails;
        variaveis.Instance.Emails = new Email { De = "caixa@loja.example", SMTP = "127.0.0.1", Porta = 2525, Assunto = "Loja 1" };
        var timer = new System.Windows.Forms.Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            Form caixa = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Envie o erro ao desenvolvedor");
            if (caixa != null) { timer.Stop(); caixa.DialogResult = DialogResult.Yes; }
        };
        try
        {
            timer.Start();
            List<string> ret = new Venda(new VendaHelperTxt(Linhas(VendaTxt)).GerarCfeSAT()).RetornoCancel(new[] { "000123", "06000", "0000", "Emitido com sucesso" });

            Assert.False(timer.Enabled);   // the dialog was shown and answered
            Assert.Equal(new[] { "IDENTIFICA|1", "Confirma|0", "nSessao|000123", "EEEEE|06000", "CCCC|0000", "Msg|Emitido com sucesso" }, ret);

            // with no mail server listening the reply still comes back
            variaveis.Instance.Emails.Porta = 2599;
            timer.Start();
            Assert.Equal(ret, new Venda(new VendaHelperTxt(Linhas(VendaTxt)).GerarCfeSAT()).RetornoCancel(new[] { "000123", "06000", "0000", "Emitido com sucesso" }));
            Assert.False(timer.Enabled);
        }
        finally
        {
            timer.Dispose();
            FrmFeedBack.OpenFeedBack(0);
            variaveis.Instance.Emails = email;
        }
    }
}
