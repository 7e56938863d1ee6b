/*
 * Exercises the zenvara.sat.uteis helpers end to end against the real Notas folder under
 * PathStartup and the shared variaveis.Instance singleton. Configuration and e-mail files are
 * written and read back, and file names and month folders are resolved from the last CF-e key.
 * Text, number, barcode and check-digit helpers are checked against fixed inputs. Every test
 * changes the same singleton and the same folder, so the constructor resets Param and Emails, and
 * Dispose removes what the tests created and resets them again. Some tests depend on the machine:
 * they list local drives, look up the process locking a file and run a throwaway SMTP peer on a
 * loopback port.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using ZXing;
using zenvara.sat.uteis;

public class UteisTests : IDisposable
{
    /// <summary>
    /// Fixed CF-e key with its CFe prefix; tests store it as UltimoCFe and use Substring(3) where
    /// the bare key is needed.
    /// </summary>
    const string Chave = "CFe35160861099008000141599000021870015332948144";
    /// <summary>
    /// Built from PathStartup, so every file these tests create lives inside the application's
    /// startup folder, not a temp folder.
    /// </summary>
    static readonly string notas = Path.Combine(variaveis.Instance.PathStartup, "Notas");
    // What these tests may create under Notas; whatever was not there before is removed after.
    readonly string[] novos = new[] { "", "Config.xml", "Email.xml", "Cfe", @"Cfe/1608", @"Cfe/Nuvem", "Cfe/" + DateTime.Now.ToString("yyMM") }
        .Select(p => Path.Combine(notas, p)).Where(p => !File.Exists(p) && !Directory.Exists(p)).ToArray();

    public UteisTests()
    {
        // variaveis.Instance is process-wide, so each test starts from default Parametros and
        // Email instead of values left by an earlier test.
        variaveis.Instance.Param = new Parametros();
        variaveis.Instance.Emails = new Email();
    }

    public void Dispose()
    {
        // When Notas itself was new, its recursive delete removes the later entries too; they then
        // exist neither as file nor as folder and are skipped.
        foreach (string p in novos)
            if (File.Exists(p)) File.Delete(p);
            else if (Directory.Exists(p)) Directory.Delete(p, true);
        // Reset again so values stored here do not reach tests in other classes.
        variaveis.Instance.Param = new Parametros();
        variaveis.Instance.Emails = new Email();
    }

    /// <summary>
    /// Drops the PathStartup prefix and turns '/' into '\' so the Windows-style expected paths
    /// compare equal on any platform; caminho must start with PathStartup.
    /// </summary>
    static string Rel(string caminho) => caminho.Substring(variaveis.Instance.PathStartup.Length).Replace('/', '\\');

    [Fact]
    public void Configuracao_criada_na_primeira_leitura_gravada_e_lida_de_volta()
    {
        // File.Delete does not throw when the file is absent; removing Config.xml makes LerConfig
        // write a fresh file with defaults, among them cAtivacao "satdimep".
        File.Delete(Path.Combine(notas, "Config.xml"));
        SatIO.LerConfig();
        Assert.True(File.Exists(Path.Combine(notas, "Config.xml")));
        Assert.Equal("satdimep", variaveis.Instance.Param.cAtivacao);

        variaveis.Instance.Param.nPDV = "7";
        variaveis.Instance.Param.UpCNPJ = "12.345.678/0001-90";
        variaveis.Instance.Param.SATMod = Tipos.SATFab.GERTEC;
        SatIO.GravarConfig();
        variaveis.Instance.Param = new Parametros();
        SatIO.LerConfig();
        // The save and reload normalise values: "7" comes back padded to three digits, the
        // formatted CNPJ keeps only its 14 digits, and the enum survives as GERTEC.
        Assert.Equal("007", variaveis.Instance.Param.nPDV);
        Assert.Equal("12345678000190", variaveis.Instance.Param.UpCNPJ);
        Assert.Equal(Tipos.SATFab.GERTEC, variaveis.Instance.Param.SATMod);
    }

    [Fact]
    public void Sessao_avanca_volta_a_1_depois_de_999999_e_fica_gravada()
    {
        // Starting at 999998, two calls give 999999 and then wrap to 000001 instead of 1000000.
        // Reloading the config and getting 000002 shows that GetSessao saves each new value.
        variaveis.Instance.Param.UltimaSessao = "999998";
        Assert.Equal("999999", Funcoes.GetSessao());
        Assert.Equal("000001", Funcoes.GetSessao());
        variaveis.Instance.Param = new Parametros();
        SatIO.LerConfig();
        Assert.Equal("000002", Funcoes.GetSessao());
    }

    [Fact]
    public void Configuracao_de_email_codificada_gravada_e_lida_de_volta()
    {
        Email e = variaveis.Instance.Emails;
        e.De = "loja@exemplo.com.br"; e.Senha = "s3nh@Ç"; e.SMTP = "127.0.0.1"; e.Porta = 2525; e.SSL = true;
        SatIO.GravarConfigEmail();
        // The saved file must not hold the address or the host as plain text; LerConfigEmail
        // restoring all five values shows the encoding can be reversed.
        string arquivo = File.ReadAllText(Path.Combine(notas, "Email.xml"));
        Assert.DoesNotContain("loja@", arquivo);
        Assert.DoesNotContain("127.0.0.1", arquivo);

        variaveis.Instance.Emails = new Email();
        SatIO.LerConfigEmail();
        e = variaveis.Instance.Emails;
        Assert.Equal(new object[] { "loja@exemplo.com.br", "s3nh@Ç", "127.0.0.1", 2525, true }, new object[] { e.De, e.Senha, e.SMTP, e.Porta, e.SSL });
        // XML-special and accented characters must come back unchanged from _Enc followed by _Dec.
        Assert.Equal("<a>&é</a>", Malito._Dec(Malito._Enc("<a>&é</a>")));
    }

    [Fact]
    public void Nomes_de_arquivo_por_funcao_e_pasta_do_mes()
    {
        variaveis.Instance.Param.nPDV = "1";
        variaveis.Instance.Param.UltimaSessao = "123";
        variaveis.Instance.Param.UltimoCFe = Chave;
        string ad = Chave.Replace("CFe", "AD");
        // With nPDV 1 and session 123, the request name is the caixa padded to three digits plus
        // the session padded to six: 001 + 000123.
        Assert.Equal(@"\Notas\Cfe\001000123.xml", Rel(SatIO.FileName(Tipos.Funcao.Cfe)));
        // Replies go under the 1608 folder in Autorizado or Cancelado, named after UltimoCFe with
        // CFe replaced by AD or ADC. The cloud copy below reuses the AD name.
        Assert.Equal(@"\Notas\Cfe\1608\Autorizado\" + ad + ".xml", Rel(SatIO.FileName(Tipos.Funcao.CfeRet)));
        Assert.Equal(@"\Notas\Cfe\" + Chave + ".xml", Rel(SatIO.FileName(Tipos.Funcao.CfeCanc)));
        Assert.Equal(@"\Notas\Cfe\1608\Cancelado\" + Chave.Replace("CFe", "ADC") + ".xml", Rel(SatIO.FileName(Tipos.Funcao.CfeCancRet)));
        Assert.Equal(@"\Notas\Config.xml", Rel(SatIO.FileName(Tipos.Funcao.Config)));
        Assert.Equal(@"\Notas\Email.xml", Rel(SatIO.FileName(Tipos.Funcao.Email)));
        Assert.Equal(@"\Notas\Cfe\Nuvem\" + ad + ".xml", Rel(SatIO.FileName(Tipos.Funcao.PastaNuvem)));
        // Assert.Throws demands exactly System.Exception, so FileName must throw that base type
        // for PastaMes and not a subclass.
        Assert.Throws<Exception>(() => SatIO.FileName(Tipos.Funcao.PastaMes));
        // Resolving the CfeRet name creates the Autorizado folder as a side effect; Dispose
        // removes it through the Cfe/1608 entry.
        Assert.True(Directory.Exists(Path.Combine(notas, "Cfe", "1608", "Autorizado")));

        variaveis.Instance.Param.UltimoCFe = "";
        // With no key set, the month folder falls back to the current yyMM.
        Assert.Equal(@"\Notas\Cfe\" + DateTime.Now.ToString("yyMM"), Rel(SatIO.GetLocal(Tipos.Funcao.PastaMes)));
    }

    [Fact]
    public void Html_com_tabela()
    {
        HtmlCreatecs html = new HtmlCreatecs();
        html.AddRow(new System.Collections.Generic.List<string> { "nCFe", "Valor" });
        string s = html.GetHTML();
        // GetHTML closes the table and the document after the rows, and renders the first row as
        // th header cells.
        Assert.Contains("<table id=\"t01\"><tr><th>nCFe</th><th>Valor</th></tr></table></body></html>", s);
    }

    [Fact]
    public void Unidades_locais_desta_maquina()
    {
        var drives = PhysicalMedia.GetLocalDrives().ToList();
        // One entry per DriveInfo drive, sorted by name.
        Assert.Equal(DriveInfo.GetDrives().Select(d => d.Name).OrderBy(n => n), drives.Select(d => d.Drive));
        // ToString appends the drive type in brackets; this check holds only on a machine whose
        // root "/" is reported as Local Disk.
        Assert.Contains(drives, d => d.Drive == "/" && d.ToString() == "/ [Local Disk]");
    }

    [Fact]
    public void Controles_por_caixa()
    {
        // UpdControle also copies the key into Param.UltimoCFe. delControle accepts "001" for
        // caixa 1, so caixa text is compared by number.
        variaveis.Instance.UpdControle(1, 5, "CFe1", true);
        Assert.Equal("CFe1", variaveis.Instance.Param.UltimoCFe);
        variaveis.Instance.delControle("001", 5);

        Controles c = new Controles();
        Assert.True(c.Add("1", 5));
        c.Update(1, 5, "CFe5", true);
        variaveis.Instance.Param.UltimoCFe = "";
        // A second Add for the same pair, even written "001", returns false and puts the stored
        // key back into Param.UltimoCFe, which was cleared just above to show this.
        Assert.False(c.Add("001", 5));
        Assert.Equal("CFe5", variaveis.Instance.Param.UltimoCFe);
        Assert.True(c.Add("1", 6));
        // ThrowsAny also accepts subclasses of ArgumentException. After (1, 6) is added, (1, 5)
        // can no longer be fetched, and once (1, 6) is deleted, Add for (1, 5) succeeds again.
        Assert.ThrowsAny<ArgumentException>(() => c.GetChave("1", 5));
        c.Del("1", 6);
        Assert.True(c.Add("1", 5));
    }

    [Fact]
    public void HelperEnum_e_listas_de_Tipos()
    {
        // ParseEnum ignores case, and GetXmlEnumValue throws ArgumentException for a name that no
        // member carries.
        Assert.Equal("0008", Tipos.VersaoSW.Versao0_08.GetValueFromDescription<Tipos.VersaoSW>());
        Assert.Equal(Tipos.SATFab.GertecMFe, HelperEnum.GetXmlEnumValue<Tipos.SATFab>("GertecMFe"));
        Assert.Equal(Tipos.Funcao.CfeRet, HelperEnum.ParseEnum<Tipos.Funcao>("cferet"));
        Assert.Throws<ArgumentException>(() => HelperEnum.GetXmlEnumValue<Tipos.SATFab>("X"));

        Tipos t = new Tipos();
        // GetMeioPgto looks up by description or by code. The unknown code 7 still returns an
        // entry, but its desc is null.
        Assert.Equal(34, t.GetAdmCartao().Count);
        Assert.Equal("01.027.058/0001-91", t.GetAdmCartao(12).cnpj);
        Assert.Equal(4, t.GetMeioPgto("Débito").cod);
        Assert.Equal("Outros", t.GetMeioPgto(99).desc);
        Assert.Null(t.GetMeioPgto(7).desc);
        Assert.Equal(3, Tipos.AmbienteAtualizacao().Count);
    }

    [Fact]
    public void StatusOp_memoria_notas_e_datas()
    {
        var st = new Tipos.StatusOp
        {
            MT_Total = "2 GB", MT_Usada = "512 MB", Ultimo_CF = Chave.Substring(3),
            Lista_Inicial = "CFe35160861099008000141599000021870015302948144",
            Lista_Final = "CFe35160861099008000141599000021870015332948144",
            DH_AtualStr = "20240131153045"
        };
        // "2 GB" becomes 2048 and "512 MB" stays 512, so the used share is 512 / 2048 × 100 = 25.
        Assert.Equal(new decimal[] { 2048, 512, 25 }, new[] { st.MemoriaTotal, st.MemoriaUtilizada, st.pMemoriaUtilizada });
        // The count in memory runs from first to last inclusive, 1533 − 1530 + 1 = 4, and the last
        // transmitted is one below the first still held, 1529.
        Assert.Equal(new[] { 1533, 1530, 1529, 4 }, new[] { st.CFeUltimoEmitido, st.CFePrimeiroNaMemoria, st.CFeUltimoTransmitido, st.CFeQtdeNaMemoria });
        Assert.Equal("61099008000141", st.CNPJ);
        // DH_AtualStr is parsed as yyyyMMddHHmmss; DH_CFe was never set and reads as
        // DateTime.MinValue.
        Assert.Equal(new DateTime(2024, 1, 31, 15, 30, 45), st.DH_Atual);
        Assert.Equal(DateTime.MinValue, st.DH_CFe);
    }

    [Fact]
    public void Digitos_de_CPF_CNPJ_e_GTIN()
    {
        // A wrong final check digit fails. Eleven equal digits are refused even though they
        // satisfy the check-digit arithmetic.
        Assert.True(Funcoes.VerCPF("52998224725"));
        Assert.False(Funcoes.VerCPF("52998224724"));
        Assert.False(Funcoes.VerCPF("11111111111"));
        Assert.True(Funcoes.VerCNPJ("11222333000181"));
        Assert.True(Funcoes.VerCNPJ("61099008000141"));
        Assert.False(Funcoes.VerCNPJ("11222333000180"));
        // For 4006381333931, the first twelve digits weighted 1, 3, 1, 3… sum to 89, and 10 − 9 =
        // 1 matches the last digit. A wrong digit, or the twelve digits alone, gives null, so no
        // check digit is ever appended.
        Assert.Equal("4006381333931", Funcoes.Barras.Validar("4006381333931"));
        Assert.Equal("96385074", Funcoes.Barras.Validar("96385074"));
        Assert.Null(Funcoes.Barras.Validar("4006381333932"));
        Assert.Null(Funcoes.Barras.Validar("400638133393"));
    }

    [Fact]
    public void Conversoes_com_ponto_decimal_e_limpeza_de_texto()
    {
        CultureInfo antes = Thread.CurrentThread.CurrentCulture;
        // pt-BR uses a comma as its decimal separator, so these asserts show that DecToStr and
        // StrToDec use a point whatever the thread culture is; finally restores the culture.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
        try
        {
            // The second argument is the number of decimals, padded with zeros: 0.076 with 4 gives
            // 0.0760.
            Assert.Equal("0.0760", Funcoes.DecToStr(0.076m, 4));
            Assert.Equal("18.00", Funcoes.DecToStr(18m, 2));
            Assert.Equal(3.5m, "3.50".StrToDec());
            Assert.Equal(0m, Funcoes.StrToDec(null));
        }
        finally { Thread.CurrentThread.CurrentCulture = antes; }
        // Only the digits are kept ("2 GB" → "2"), and an empty string is returned when there are
        // none.
        Assert.Equal(2, Funcoes.StrToInt(Funcoes.ExtrairNumero("2 GB")));
        Assert.Equal("", Funcoes.ExtrairNumero("sem"));
        // The decoded bytes are read as UTF-8, so accented characters survive.
        Assert.Equal("<CFe>ação</CFe>", Funcoes.Base64ToASCII(Convert.ToBase64String(Encoding.UTF8.GetBytes("<CFe>ação</CFe>"))));
        Assert.Equal("a|b\tc", Funcoes.CleanInvalidXmlChars("a\u0001|b\tc\u0000"));
        Assert.Equal("código de ativação inválido", Funcoes.ToUTF8("código de ativação inválido"));
        // Trims, collapses double spaces, removes accents (Açúcar → Acucar) and symbols such as ™,
        // and keeps digits and the comma.
        Assert.Equal("Acucar Cristal 1,5 kg", Funcoes.Limpa_Texto(" Açúcar  Cristal™ 1,5 kg "));
        // A doubled final period shrinks to one and the text is trimmed; running the method again
        // on text it already cleaned changes nothing.
        Assert.Equal("Volte sempre. Obrigado.", Funcoes.Limpa_Texto_Mask(Funcoes.Limpa_Texto_Mask("Volte sempre.") + " " + Funcoes.Limpa_Texto_Mask("Obrigado..") + " "));
        Assert.True(Funcoes.Verificar_Validade() <= 0);
    }

    [Fact]
    public void Imagens_QRCode_e_Code128_legiveis()
    {
        string chave = Chave.Substring(3);
        var leitor = new BarcodeReader();
        // ZXing reads the QR text back exactly, including the empty field between the two pipes.
        using (Bitmap qr = (Bitmap)Funcoes.QRCode(chave + "|20160815153045|10.00||assinatura"))
            Assert.Equal(chave + "|20160815153045|10.00||assinatura", leitor.Decode(qr).Text);
        using (Bitmap barras = (Bitmap)Funcoes.Barras.ToBarras(chave))
        {
            Result r = leitor.Decode(barras);
            Assert.Equal(BarcodeFormat.CODE_128, r.BarcodeFormat);
            Assert.Equal(chave, r.Text);
        }
    }

    [Fact]
    public void Schema_recusa_documento_sem_campo_obrigatorio()
    {
        // One-element schema: CFe must hold exactly one CNPJ made of 14 digits.
        string xsd = Path.GetTempFileName();
        File.WriteAllText(xsd, "<xs:schema xmlns:xs=\"http://www.w3.org/2001/XMLSchema\"><xs:element name=\"CFe\"><xs:complexType><xs:sequence>"
            + "<xs:element name=\"CNPJ\"><xs:simpleType><xs:restriction base=\"xs:string\"><xs:pattern value=\"[0-9]{14}\"/></xs:restriction></xs:simpleType></xs:element>"
            + "</xs:sequence></xs:complexType></xs:element></xs:schema>");
        string xml = Path.GetTempFileName();
        File.WriteAllText(xml, "<CFe><CNPJ>61099008000141</CNPJ></CFe>");
        try
        {
            var v = new ValidadorXML();
            // Takes a file path here and raw XML text in the calls below; Retorno is 0 only for a
            // valid document.
            v.ValidarXML(xml, xsd);
            Assert.Equal(0, v.Retorno);
            v.ValidarXML("<CFe><CNPJ>6109900800014X</CNPJ></CFe>", xsd);
            Assert.NotEqual(0, v.Retorno);
            v.ValidarXML("<CFe></CFe>", xsd);
            Assert.NotEqual(0, v.Retorno);
            Assert.Contains("CNPJ", v.RetornoString);
        }
        finally { File.Delete(xsd); File.Delete(xml); }
    }

    [Fact]
    public void Processo_que_prende_o_arquivo()
    {
        string f = Path.GetTempFileName();
        try
        {
            // While this process holds the FileStream, WhoIsLocking lists it; after disposal the
            // list is empty.
            using (new FileStream(f, FileMode.Open))
                Assert.Contains(ArquivoPreso.WhoIsLocking(f), p => p.Id == Process.GetCurrentProcess().Id);
            Assert.Empty(ArquivoPreso.WhoIsLocking(f));
        }
        finally { File.Delete(f); }
    }

    [Fact]
    public async Task Email_enviado_por_SMTP_local()
    {
        // Port 0 lets the system pick a free loopback port, which is read back from LocalEndpoint
        // below.
        var servidor = new TcpListener(IPAddress.Loopback, 0);
        servidor.Start();
        // Minimal SMTP peer: it greets with 220 and answers 250 to each command. After DATA it
        // replies 354, collects lines up to the lone ".", then answers 250. QUIT gets 221 and ends
        // the loop, and every received line is returned.
        Task<string> recebido = Task.Run(() =>
        {
            using (TcpClient cli = servidor.AcceptTcpClient())
            using (var rd = new StreamReader(cli.GetStream()))
            using (var wr = new StreamWriter(cli.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
            {
                StringBuilder sb = new StringBuilder();
                wr.WriteLine("220 teste");
                string l;
                while ((l = rd.ReadLine()) != null)
                {
                    sb.AppendLine(l);
                    if (l.StartsWith("DATA")) { wr.WriteLine("354 ok"); while ((l = rd.ReadLine()) != ".") sb.AppendLine(l); wr.WriteLine("250 ok"); }
                    else if (l.StartsWith("QUIT")) { wr.WriteLine("221 ok"); break; }
                    else wr.WriteLine("250 ok");
                }
                return sb.ToString();
            }
        });
        var rem = new Malito.Remetente
        {
            Assunto = "Alerta SAT", BodyText = "CFe sem retorno", Email = "loja@exemplo.com.br", EmailSMTP = "loja@exemplo.com.br",
            SMTP = "127.0.0.1", Porta = ((IPEndPoint)servidor.LocalEndpoint).Port
        };
        new Malito(rem).Enviar(new Malito.Destinatario { Email = "suporte@exemplo.com.br", Razao = "Suporte" });
        // The 20-second delay turns a stalled exchange into a failed assert instead of a blocked
        // test.
        Assert.Same(recebido, await Task.WhenAny(recebido, Task.Delay(20000)));
        servidor.Stop();
        string texto = await recebido;
        Assert.Contains("RCPT TO:<suporte@exemplo.com.br>", texto);
        Assert.Contains("Subject: Alerta SAT", texto);
        // The body is expected as base64 of its UTF-8 bytes, not as plain text.
        Assert.Contains(Convert.ToBase64String(Encoding.UTF8.GetBytes("CFe sem retorno")), texto);
    }
}
