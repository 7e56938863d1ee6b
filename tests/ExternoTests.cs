/*
 * Tests the device layer end to end. Each test picks a SAT model, clears the implementation cached
 * by ImportSATDLL through reflection and drives the public Caixa calls, checking the return code
 * in field 1 of each split reply. The constructor points the SAT_ESTADO environment variable at a
 * file in a fresh temporary folder and sets the activation code. Dispose restores the code and
 * model read at construction, clears the cache again, removes the variable and deletes the folder.
 * Because these tests change process-wide state, the assembly disables parallel test runs.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using Xunit;
using zenvara.sat.externo;
using zenvara.sat.uteis;

/// <summary>
/// Device layer (Caixa -> ImportSATDLL -> SATGenerico / SATGertec) against the SAT stand-in of
/// stubs/sat, which the build puts beside this assembly. Each test gives the stand-in its own
/// state file; the stand-in's activation code is its default, 12345678.
/// </summary>
public class ExternoTests : IDisposable
{
    /// <summary>
    /// Sale input without totals: one item of 2 units at 3.50, so the device computes 2 × 3.50 =
    /// 7.00 as vCFe, which the tests look for in the signed reply.
    /// </summary>
    const string Venda = "<CFe><infCFe versaoDadosEnt=\"0.07\"><ide><CNPJ>16716114000172</CNPJ><signAC>AC</signAC><numeroCaixa>001</numeroCaixa></ide>" +
        "<emit><CNPJ>61099008000141</CNPJ><IE>111111111111</IE><indRatISSQN>N</indRatISSQN></emit><dest><CPF>12345678909</CPF></dest>" +
        "<det nItem=\"1\"><prod><cProd>1</cProd><xProd>CAFE</xProd><CFOP>5102</CFOP><uCom>UN</uCom><qCom>2.0000</qCom><vUnCom>3.50</vUnCom><indRegra>A</indRegra></prod>" +
        "<imposto><ICMS><ICMS40><Orig>0</Orig><CST>40</CST></ICMS40></ICMS><PIS><PISNT><CST>04</CST></PISNT></PIS><COFINS><COFINSNT><CST>04</CST></COFINSNT></COFINS></imposto></det>" +
        "<total/><pgto><MP><cMP>01</cMP><vMP>10.00</vMP></MP></pgto></infCFe></CFe>";

    /// <summary>
    /// Each test instance gets its own folder, so the state files of different tests never collide.
    /// </summary>
    readonly string pasta = Path.Combine(Path.GetTempPath(), "sat_" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Shared configuration values read before the test changes them; Dispose puts them back.
    /// </summary>
    readonly string cAtivacao = variaveis.Instance.Param.cAtivacao;
    readonly Tipos.SATFab satMod = variaveis.Instance.Param.SATMod;

    public ExternoTests()
    {
        Directory.CreateDirectory(pasta);
        Environment.SetEnvironmentVariable("SAT_ESTADO", Path.Combine(pasta, "estado.txt"));
        variaveis.Instance.Param.cAtivacao = "12345678";
    }

    public void Dispose()
    {
        variaveis.Instance.Param.cAtivacao = cAtivacao;
        Modelo(satMod);
        Environment.SetEnvironmentVariable("SAT_ESTADO", null);
        Directory.Delete(pasta, true);
    }

    /// <summary>ImportSATDLL keeps the implementation it chose for the process; a test starts it again.</summary>
    static void Modelo(Tipos.SATFab fab)
    {
        // The model is stored before the cache is cleared, so the implementation chosen on the
        // next device call follows it.
        variaveis.Instance.Param.SATMod = fab;
        typeof(Caixa).Assembly.GetType("zenvara.sat.externo.ImportSATDLL")
            .GetField("SATDLL", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    [Theory]
    [InlineData(Tipos.SATFab.DARUMA)]   // SATGenerico (dllsat.dll), CNPJs sent as an array
    [InlineData(Tipos.SATFab.GERTEC)]   // SATGertec (GERSAT.dll imports)
    public void ComandosDoCaixaChegamAoSAT(Tipos.SATFab fab)
    {
        Modelo(fab);
        // Replies are split into fields, and field 1 carries the return code, for example 08000
        // for a successful query.
        Assert.Equal("08000", Caixa.ConsultarSAT()[1]);
        Assert.Equal("04000", Caixa.AtivarSAT(1, "61099008000141", 35)[1]);
        string[] assoc = Caixa.AssociarAssinatura(new[] { "16716114000172", "61099008000141" }, "AC");
        Assert.Equal("13000", assoc[1]);
        // Field 2 of the association reply names both CNPJs in the order they were given.
        Assert.Contains("SH 16716114000172, contribuinte 61099008000141", assoc[2]);
        Assert.Equal("05000", Caixa.ComunicarCertificadoICPBRASIL("<certificado>MIIB</certificado>")[1]);
        Assert.Equal("14000", Caixa.AtualizarSoftwareSAT()[1]);
        Assert.Equal("16000", Caixa.BloquearSAT()[1]);
        // While blocked, the status object reports operation state 2. After unblocking and the
        // end-to-end test, it reads 0 again.
        Assert.Equal(2, Caixa.ConsultarStatusOperacionalToObj().cEstado_Operacao);
        Assert.Equal("17000", Caixa.DesbloquearSAT()[1]);
        string[] teste = Caixa.TesteFimAFim(Venda);
        Assert.Equal("09000", teste[1]);
        // Field 6 of the end-to-end reply holds the signed document in Base64, and decoding it
        // shows the computed total 7.00.
        Assert.Contains("<vCFe>7.00</vCFe>", Funcoes.Base64ToASCII(teste[6]));

        string[] status = Caixa.ConsultarStatusOperacional();
        // The full operational status reply has 28 fields.
        Assert.Equal(28, status.Length);
        Assert.Equal("10000", status[1]);
        Tipos.StatusOp op = Caixa.ConsultarStatusOperacionalToObj();
        Assert.True(op.IsConsulta);
        Assert.Equal("01.00.01", op.Ver_SB);
        Assert.Equal(0, op.cEstado_Operacao);
        // The device clock must be within one minute of the local clock, in either direction.
        Assert.True((DateTime.Now - op.DH_Atual).Duration() < TimeSpan.FromMinutes(1));

        string[] logs = Caixa.ExtrairLogs();
        Assert.Equal("15000", logs[1]);
        // Field 5 of the log reply is Base64 text listing earlier commands with their return
        // codes, including the block made above.
        Assert.Contains("|BloquearSAT|16000", Encoding.UTF8.GetString(Convert.FromBase64String(logs[5])));

        // option 1: the activation code itself
        MethodInfo trocar = typeof(Caixa).Assembly.GetType("zenvara.sat.externo.ImportSATDLL").GetMethod("mTrocarCodigoDeAtivacao");
        // ImportSATDLL is reached by name through reflection, and its reply is a single
        // pipe-separated string. After the code changes to 87654321 the configuration must follow,
        // and the successful block below shows the new code is in force.
        Assert.Equal("18000", ((string)trocar.Invoke(null, new object[] { Funcoes.GetSessao(), "12345678", "1", "87654321", "87654321" })).Split('|')[1]);
        variaveis.Instance.Param.cAtivacao = "87654321";
        Assert.Equal("16000", Caixa.BloquearSAT()[1]);
    }

    [Fact]
    public void VendaStatusECancelamento()
    {
        // Sale, status and cancellation all run against one model and one state file.
        Modelo(Tipos.SATFab.DIMEP);
        string[] venda = Caixa.EnviarCfe(Venda);
        Assert.Equal(12, venda.Length);
        Assert.Equal("06000", venda[1]);
        // Field 8 of the sale reply is the sale key and field 9 its total, 2 × 3.50 = 7.00.
        Assert.Equal("7.00", venda[9]);

        Tipos.StatusOp op = Caixa.ConsultarStatusOperacionalToObj();
        // The status reports the last key without its first three characters, the issuing CNPJ and
        // exactly one document emitted and held in memory.
        Assert.Equal(venda[8].Substring(3), op.Ultimo_CF);
        Assert.Equal("61099008000141", op.CNPJ);
        Assert.Equal(1, op.CFeUltimoEmitido);
        Assert.Equal(1, op.CFeQtdeNaMemoria);

        string canc = "<CFeCanc><infCFe chCanc=\"" + venda[8] + "\"><ide><CNPJ>16716114000172</CNPJ><signAC>AC</signAC><numeroCaixa>001</numeroCaixa></ide>" +
            "<emit/><dest><CPF>12345678909</CPF></dest><total/></infCFe></CFeCanc>";
        // Cancelling takes the session, the activation code, the key of the sale and a
        // cancellation XML that cites that key in chCanc.
        string[] cancelado = Caixa.CancelarCfe(Funcoes.GetSessao(), "12345678", venda[8], canc);
        Assert.Equal("07000", cancelado[1]);
        Assert.Contains("chCanc=\"" + venda[8] + "\"", Funcoes.Base64ToASCII(cancelado[6]));
        // only the last sale, and only once
        string[] outra = Caixa.CancelarCfe(Funcoes.GetSessao(), "12345678", venda[8], canc);
        // A second cancellation of the same sale is refused with 07007 and error code 1218 in
        // field 2.
        Assert.Equal(new[] { "07007", "1218" }, new[] { outra[1], outra[2] });
    }

    [Fact]
    public void CodigoDeAtivacaoErradoParaSemRepetir()
    {
        Modelo(Tipos.SATFab.GERTEC);
        variaveis.Instance.Param.cAtivacao = "00000000";
        // The attempt counter is read before the call so the test can check that exactly one
        // attempt was added.
        int tentativas = variaveis.Instance.nTentativas;

        string[] ret = Caixa.BloquearSAT();

        Assert.Equal("16001", ret[1]);
        Assert.Equal("Código de ativação inválido", ret[2]);
        Assert.Equal(tentativas + 1, variaveis.Instance.nTentativas);   // validaRet: Finalize, one call
        Tipos.StatusOp op = Caixa.ConsultarStatusOperacionalToObj();
        // After a refused call, the status object is marked as not being a query result and
        // carries the refusal message.
        Assert.False(op.IsConsulta);
        Assert.Equal("Código de ativação inválido", op.Mensagem);
    }

    [Fact]
    public void DllAusente()
    {
        Modelo(Tipos.SATFab.BEMATECH);
        // The model's shared library is renamed away and restored in finally, so later tests still
        // find it. Meanwhile the query must throw an exception naming the missing DLL.
        string dll = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libBemaSAT.so");
        File.Move(dll, dll + ".fora");
        try
        {
            Exception ex = Assert.Throws<Exception>(() => Caixa.ConsultarSAT());
            Assert.Contains("DLL não encontrada", ex.Message);
        }
        finally
        {
            File.Move(dll + ".fora", dll);
        }
    }
}
