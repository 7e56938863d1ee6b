/*
 * Exercises the monitor's startup and windows against the device library. Sales are built from
 * pipe-separated rows, sent through Caixa and saved. The status, reprint and cancellation screens
 * are then opened, their private controls fetched by reflection and clicked, and any modal boxes
 * answered by a timer. The constructor points SAT_ESTADO at a unique temp file, sets the
 * activation code in the environment and the configuration, selects one model, clears the cached
 * implementation, prints to the PDF queue and switches to pt-BR. Dispose restores code, printer
 * and culture and deletes the state files.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SATMonitor;
using Xunit;
using zenvara.sat.dados;
using zenvara.sat.externo;
using zenvara.sat.uteis;

public class MonitorTests : IDisposable
{
    /// <summary>
    /// Dispose deletes every temp file whose name starts with this one, so files derived from it
    /// are removed too.
    /// </summary>
    private readonly string estado = Path.Combine(Path.GetTempPath(), "sat_monitor_" + Guid.NewGuid().ToString("N") + ".txt");
    private readonly string cAtivacao = variaveis.Instance.Param.cAtivacao;
    private readonly string impressora = variaveis.Instance.Param.NomeImpressora;
    private readonly CultureInfo cultura = Thread.CurrentThread.CurrentCulture;

    public MonitorTests()
    {
        Environment.SetEnvironmentVariable("SAT_ESTADO", estado);
        Environment.SetEnvironmentVariable("SAT_CODIGO_ATIVACAO", "12345678");
        variaveis.Instance.Param.cAtivacao = "12345678";
        variaveis.Instance.Param.NomeImpressora = "PDF";
        variaveis.Instance.Param.SATMod = Tipos.SATFab.DIMEP;
        // Clearing the cached SATDLL makes the model chosen above take effect for this test.
        typeof(Caixa).Assembly.GetType("zenvara.sat.externo.ImportSATDLL").GetField("SATDLL", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, null);
        Thread.CurrentThread.CurrentCulture = new CultureInfo("pt-BR");
    }

    public void Dispose()
    {
        variaveis.Instance.Param.cAtivacao = cAtivacao;
        variaveis.Instance.Param.NomeImpressora = impressora;
        Thread.CurrentThread.CurrentCulture = cultura;
        foreach (string f in Directory.GetFiles(Path.GetTempPath(), Path.GetFileName(estado) + "*"))
            File.Delete(f);
        Environment.SetEnvironmentVariable("SAT_ESTADO", null);
    }

    /// <summary>
    /// Reads a private instance field by name; a missing field makes the call fail, unlike the
    /// optional overload below.
    /// </summary>
    private static T Campo<T>(object o, string nome)
    {
        return (T)o.GetType().GetField(nome, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
    }

    private static void Clicar(Control c)
    {
        // Calls the protected OnClick directly, so it works for any control, including the
        // PictureBox used as a close button.
        typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { EventArgs.Empty });
    }

    /// <summary>Runs the action and answers every modal window it opens, returning their texts.</summary>
    private static List<string> Responder(Action acao, string botao)
    {
        List<string> vistos = new List<string>();
        // The timer ticks on the UI thread inside each modal box's message loop, so it can inspect
        // and answer the box while acao is blocked in ShowDialog.
        System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 300 };
        t.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
            {
                List<Control> todos = Todos(f).ToList();
                // Each record joins the form's type, its title, the text of every nested control
                // and, when present, the private msgbox_text; tests search these strings.
                vistos.Add(f.GetType().Name + ":" + f.Text + ":" + string.Join(" ", todos.Select(c => c.Text)) + Campo<string>(f, "msgbox_text", true));
                Button b = todos.OfType<Button>().FirstOrDefault(x => x.Text == botao);
                // The named button is clicked when present; otherwise the box is closed, so no
                // modal window can hang the test.
                if (b != null) b.PerformClick(); else f.Close();
            }
        };
        t.Start();
        // The timer is stopped even when the action throws, so it cannot answer windows opened
        // later.
        try { acao(); } finally { t.Stop(); }
        return vistos;
    }

    private static T Campo<T>(object o, string nome, bool opcional) where T : class
    {
        FieldInfo fi = o.GetType().GetField(nome, BindingFlags.Instance | BindingFlags.NonPublic);
        // Returns null both when the field is missing and when its value is not a T.
        return fi == null ? null : fi.GetValue(o) as T;
    }

    private static IEnumerable<Control> Todos(Control c)
    {
        // Depth-first walk that yields each child before that child's descendants.
        foreach (Control filho in c.Controls)
        {
            yield return filho;
            foreach (Control neto in Todos(filho)) yield return neto;
        }
    }

    private static string Vender(decimal preco)
    {
        // Rows in the text layout read by VendaHelperTxt: one item of quantity 2 at the given
        // price, paid with 100.00 in cash. The price is written with an invariant point, so the
        // pt-BR culture cannot turn it into a comma.
        List<string> rows = new List<string>
        {
            "IDENTIFICA|7",
            "infCFe|",
            "ide|22333444000181|SGR-SAT SISTEMA DE GESTAO E RETAGUARDA DO SAT|1",
            "emit|11222333000181|111111111111||N",
            "prod|1|1001|7891000100011|ARROZ TIPO 1 5KG|10063021|5102|UN|2|" + preco.ToString(CultureInfo.InvariantCulture) + "|A||",
            "vItem12741|0.00", "ICMS40|0|40", "PISNT|04", "COFINSNT|04",
            "total|0.00|0.00|0.00",
            "pgto||01|100.00",
        };
        Venda venda = new Venda(new VendaHelperTxt(rows).GerarCfeSAT());
        // The input XML is saved before sending, and the reply is recorded with RetornoOK
        // afterwards, which is how the screens later list the sale.
        venda.GravarXML();
        string[] ret = Caixa.EnviarCfe(venda.GetXML());
        Assert.Equal("06000", ret[1]);
        venda.RetornoOK(ret);
        // Returns the saved file's base name: the key from field 8 with CFe replaced by AD,
        // matching the AD*.xml files listed elsewhere.
        return ret[8].Replace("CFe", "AD");
    }

    private static int PdfsImpressos()
    {
        // Counts the non-empty lines in the list of completed jobs on the PDF queue; tests compare
        // the count before and after printing.
        Process p = Process.Start(new ProcessStartInfo("lpstat", "-W completed -o PDF") { RedirectStandardOutput = true, UseShellExecute = false });
        string saida = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return saida.Split('\n').Count(l => l.Trim().Length > 0);
    }

    [Fact]
    public void Partida_MoveUpgradeCriaConfiguracaoEAbreJanela()
    {
        string dir = Path.Combine(Path.GetTempPath(), "satmon_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dir, "Upgrade"));
        Directory.CreateDirectory(Path.Combine(dir, "Upgrade.novo"));
        // Upgrade holds the old file and Upgrade.novo the new one. At startup, the new set must
        // replace the old, the staging folder must disappear, and the old file must be kept in a
        // backup folder under Upgrade/BkpAuto.upgrade.
        File.WriteAllText(Path.Combine(dir, "Upgrade", "a.dll"), "velho");
        File.WriteAllText(Path.Combine(dir, "Upgrade.novo", "a.dll"), "novo");
        string config = Path.Combine(variaveis.Instance.PathStartup, "Notas", "Config.xml");
        // The configuration file is deleted, so its reappearance shows it was created at startup.
        File.Delete(config);

        string exe = typeof(Form1).Assembly.Location;
        // The monitor executable runs under mono, with the test folder as working directory and
        // the arguments +l lastversion=1.2.
        ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" +l lastversion=1.2") { WorkingDirectory = dir, UseShellExecute = false };
        using (Process p = Process.Start(psi))
        {
            try
            {
                // Waits up to 30 seconds for the configuration file, then two more seconds, after
                // which the process must still be running.
                for (int i = 0; i < 60 && !File.Exists(config); i++) Thread.Sleep(500);
                Thread.Sleep(2000);
                Assert.False(p.HasExited);
                Assert.True(File.Exists(config));
                Assert.Equal("novo", File.ReadAllText(Path.Combine(dir, "Upgrade", "a.dll")));
                Assert.False(Directory.Exists(Path.Combine(dir, "Upgrade.novo")));
                string bkp = Directory.GetDirectories(Path.Combine(dir, "Upgrade", "BkpAuto.upgrade")).Single();
                Assert.Equal("velho", File.ReadAllText(Path.Combine(bkp, "a.dll")));
            }
            finally
            {
                // The process is killed in finally, so it never outlives a failing assertion.
                p.Kill();
                Directory.Delete(dir, true);
            }
        }
        // Reloads the configuration into this process now that the file has been recreated.
        SatIO.LerConfig();
    }

    [Fact]
    public void Form1_CarregaConfiguracaoEAbreAsTelas()
    {
        using (Form1 frm = new Form1())
        {
            // Showing the form and pumping messages runs Form1_Load, which reads the configuration
            // before any button is clicked.
            frm.Show();
            Application.DoEvents();
            // Each click opens a modal screen, which Responder records and answers with OK or
            // closes.
            List<string> telas = Responder(() => Clicar(Campo<Button>(frm, "btnStatus")), "OK");
            telas.AddRange(Responder(() => Clicar(Campo<Button>(frm, "btnReimpressao")), "OK"));
            Assert.Contains(telas, t => t.StartsWith("FrmStatusOperacional"));
            Assert.Contains(telas, t => t.StartsWith("FrmImpressao"));
        }
    }

    [Fact]
    public void StatusOperacional_MostraCamposEErroEmVermelho()
    {
        using (FrmStatusOperacional frm = new FrmStatusOperacional())
        {
            frm.Show();
            Assert.Equal("10000", Campo<Label>(frm, "lblEEEEE").Text);
            Assert.Equal("900000001", Campo<Label>(frm, "lblNSerie").Text);
            var grafico = Campo<System.Windows.Forms.DataVisualization.Charting.Chart>(frm, "chart1");
            Assert.Equal(2, grafico.Series[0].Points.Count);
            // the slices are drawn in colours, not in the grey of the background
            using (Bitmap bmp = new Bitmap(grafico.Width, grafico.Height))
            {
                grafico.DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
                var cores = new HashSet<int>();
                for (int x = 0; x < bmp.Width; x++)
                    for (int y = 0; y < bmp.Height; y++)
                    {
                        Color c = bmp.GetPixel(x, y);
                        // A pixel counts as coloured when its strongest and weakest channels
                        // differ by more than 80, which a grey never does.
                        if (Math.Max(c.R, Math.Max(c.G, c.B)) - Math.Min(c.R, Math.Min(c.G, c.B)) > 80) cores.Add(c.ToArgb());
                    }
                Assert.True(cores.Count >= 2);
            }
            // Clicking the close picture box must hide the form.
            Clicar(Campo<PictureBox>(frm, "btnClose_picBox"));
            Assert.False(frm.Visible);
        }

        // With a wrong activation code the status query fails, and the screen shows the refusal in
        // red in the session label.
        variaveis.Instance.Param.cAtivacao = "00000000";
        using (FrmStatusOperacional frm = new FrmStatusOperacional())
        {
            frm.Show();
            Label erro = Campo<Label>(frm, "lblNumeroSessao");
            Assert.Equal(Color.Red, erro.ForeColor);
            Assert.Contains("inválido", erro.Text, StringComparison.OrdinalIgnoreCase);
        }
    }

    [Fact]
    public void Reimpressao_OrganizaListaTotalizaReimprimeECorta()
    {
        // Two units at 12.50, so this sale's row totals 25.00.
        string chave = Vender(12.50m);
        // left by an earlier version outside the month's Autorizado folder
        variaveis.Instance.Param.UltimoCFe = chave;
        string salvo = SatIO.FileName(Tipos.Funcao.CfeRet);
        // The saved reply is moved out of its usual place into the CFe folder under the key's
        // name. The list must still find it, and reprinting must put a file back at the usual
        // path.
        File.Move(salvo, Path.Combine(SatIO.GetLocal(Tipos.Funcao.Cfe), chave + ".xml"));
        variaveis.Instance.Param.CortePapel = "27,109";
        using (FrmImpressao frm = new FrmImpressao(FrmImpressao.TpTela.Reimpressao))
        {
            frm.Show();
            DataGridView dgv = Campo<DataGridView>(frm, "dgv_Cfes");
            DataGridViewRow row = dgv.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["Arquivo"].Value.ToString() == chave + ".xml");
            // The footer label must equal the sum of all listed totals, parsed with the pt-BR
            // culture.
            Assert.Equal(25.00m, (decimal)row.Cells["Total"].Value);
            decimal soma = dgv.Rows.Cast<DataGridViewRow>().Sum(r => (decimal)r.Cells["Total"].Value);
            Assert.Equal(soma, decimal.Parse(Campo<Label>(frm, "lblTotalEmitido").Text));

            dgv.CurrentCell = row.Cells["nCF"];
            int antes = PdfsImpressos();
            Clicar(Campo<Button>(frm, "btnImprimir"));
            // Polls for up to 20 seconds until at least two more jobs have completed on the PDF
            // queue.
            for (int i = 0; i < 40 && PdfsImpressos() < antes + 2; i++) Thread.Sleep(500);
            Assert.True(PdfsImpressos() >= antes + 2);
            Assert.True(File.Exists(salvo));

            // cancelling is not offered outside the 30-minute view
            CheckBox cancelados = Campo<CheckBox>(frm, "txtCancelamento_chk");
            // Switching to the cancelled view and back goes through any box it opens, answered
            // with OK.
            Responder(() => { cancelados.Checked = true; cancelados.Checked = false; }, "OK");
            Assert.False(Campo<Button>(frm, "btnCancelarCFe").Visible);

            // a date picked in the "Data" view reloads the list
            Campo<ComboBox>(frm, "txtBuscar_cbo").SelectedIndex = 1;
            DateTimePicker data = Campo<DateTimePicker>(frm, "txtInicio_dtp");
            // A date one year back lists nothing, so the total reads 0.00; today's date lists the
            // sale again.
            Responder(() => data.Value = DateTime.Today.AddYears(-1), "OK");
            Assert.Equal("0.00", Campo<Label>(frm, "lblTotalEmitido").Text);
            Responder(() => data.Value = DateTime.Today, "OK");
            Assert.Contains(dgv.Rows.Cast<DataGridViewRow>(), r => r.Cells["Arquivo"].Value.ToString() == chave + ".xml");
        }
        variaveis.Instance.Param.CortePapel = string.Empty;
    }

    [Fact]
    public void Cancelamento_CancelaEReimpressaoMarcaCancelado()
    {
        string chave = Vender(3.00m);
        using (FrmImpressao frm = new FrmImpressao(FrmImpressao.TpTela.Cancelamento))
        {
            frm.Show();
            DataGridView dgv = Campo<DataGridView>(frm, "dgv_Cfes");
            dgv.CurrentCell = dgv.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["Arquivo"].Value.ToString() == chave + ".xml").Cells["nCF"];
            // The confirmation is answered with Yes, and the recorded texts must include the reply
            // line Confirma|1.
            List<string> msgs = Responder(() => Clicar(Campo<Button>(frm, "btnCancelarCFe")), "Yes");
            Assert.Contains(msgs, m => m.Contains("Confirma|1"));
            // the list is reloaded, so the row is flagged and cannot be cancelled again
            Assert.Equal("Cancelado", dgv.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["Arquivo"].Value.ToString() == chave + ".xml").Cells["CNPJ"].Value);
        }

        using (FrmImpressao frm = new FrmImpressao(FrmImpressao.TpTela.Reimpressao))
        {
            frm.Show();
            DataGridView dgv = Campo<DataGridView>(frm, "dgv_Cfes");
            Assert.Equal("Cancelado", dgv.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["Arquivo"].Value.ToString() == chave + ".xml").Cells["CNPJ"].Value);
        }
    }

    [Fact]
    public void Cancelamento_RecusadoNaoDeixaCupomNovoNasListas()
    {
        // listar opens a reprint screen and returns each row's file name and total, so the lists
        // before and after can be compared.
        Func<List<string>> listar = () =>
        {
            using (FrmImpressao frm = new FrmImpressao(FrmImpressao.TpTela.Reimpressao))
            {
                frm.Show();
                return Campo<DataGridView>(frm, "dgv_Cfes").Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Arquivo"].Value + " " + r.Cells["Total"].Value).ToList();
            }
        };
        string chave = Vender(4.00m);
        Vender(5.00m);
        // UltimoCFe points at the first sale, while the device's last sale is the second.
        variaveis.Instance.Param.UltimoCFe = chave;
        string autorizado = SatIO.GetLocal(Tipos.Funcao.CfeRet);
        List<string> lista = listar();
        string[] antes = Directory.GetFiles(autorizado, "AD*.xml").OrderBy(f => f).ToArray();

        // the device cancels only its last sale
        List<string> ret = new TxtToCfe.Cancelamento().Gerar(chave);
        Assert.Contains("Confirma|0", ret);

        // After the refusal, the list and the saved AD files must be exactly as before.
        Assert.Equal(lista, listar());
        Assert.Equal(antes, Directory.GetFiles(autorizado, "AD*.xml").OrderBy(f => f));
    }
}
