/*
 * Lists receipt files for a month in a grid, shows their emitted, cancelled and net totals, and
 * reprints or cancels the selected receipt. On load the filter combo is filled for the chosen mode
 * and set to its first item. Its index change runs Carregar, which picks files by filter, builds
 * one DataTable row per file from the file name and two XML tags, binds the grid, sums Total, and
 * then calls CarregarCancelados to flag cancelled rows and compute the net. Carregar,
 * CarregarCancelados and the `load` flag share `dt`, and every folder lookup sets
 * variaveis.Instance.UltimoCFe first. The reprint and cancel buttons act on the grid's current
 * row, and a cancel reloads the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TxtToCfe;

namespace SATMonitor
{
    /// <summary>
    /// Lists receipt XML files from the folder given by variaveis.Instance.LocalFile. It works in
    /// reprint or cancellation mode, chosen by TpTela, and flags rows whose cancellation file
    /// exists.
    /// </summary>
    public class FrmImpressao : Form
    {
        /// <summary>
        /// Set to DateTime.Now at the start of each Carregar. It gives the default listing the
        /// current month and is compared against the picker in txtInicio_dtp_ValueChanged.
        /// </summary>
        private DateTime dataInicio;
        /// <summary>
        /// Grid data source. Each Carregar sets it to null, and the first file processed recreates
        /// it, so a table with no rows still gets its columns.
        /// </summary>
        private DataTable dt;
        private Boolean load = true;
        /// <summary>
        /// Replaced by the constructor before Load reads it to pick the combo items and the
        /// 30-minute rule.
        /// </summary>
        private TpTela tptela = TpTela.Reimpressao;

        /// <summary>
        /// The two screen modes. Cancelamento hides the cancelled-only checkbox and the date
        /// pickers, offers only the 30-minute filter, and always lists by creation time over the
        /// last 30 minutes.
        /// </summary>
        public enum TpTela
        {
            Reimpressao,
            Cancelamento
        }

        /// <summary>
        /// InitializeComponent must run first so the controls exist. The mode is stored before the
        /// Load event, which branches on it.
        /// </summary>
        public FrmImpressao(TpTela tptela)
        {
            InitializeComponent();
            this.tptela = tptela;
        }

        /// <summary>
        /// Closes without setting DialogResult, unlike btnClose_picBox_Click, which sets Cancel
        /// first.
        /// </summary>
        private void btnFechar_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Works on the grid's current row. If no row is current, the lookup throws and the catch
        /// below shows the exception text.
        /// </summary>
        private void btnImprimir_Click(object sender, EventArgs e)
        {
            try
            {
                // A row flagged Cancelado is reprinted from its cancellation key with the flag
                // true. Other rows use their own file and the checkbox state.
                if (dgv_Cfes.Rows[dgv_Cfes.CurrentRow.Index].Cells["CNPJ"].Value.ToString().Equals("Cancelado"))
                    SAT.ReImpressao(dgv_Cfes.Rows[dgv_Cfes.CurrentRow.Index].Cells["ChaveReferencia"].Value.ToString(), true);
                else
                    SAT.ReImpressao(dgv_Cfes.Rows[dgv_Cfes.CurrentRow.Index].Cells["Arquivo"].Value.ToString(), txtCancelamento_chk.Checked);

                // Reached only when ReImpressao returned without throwing.
                SAT.CutterForce();
            }
            catch (Exception ex)
            {
                // The message holds the exception text, then the inner exception text and the
                // stack trace when present, separated by blank lines.
                StringBuilder msg = new StringBuilder();
                msg.Append(("..:: Erro ao Cancelar Cfe-Sat ::.." + ("\n\n" + ex.Message)));
                if ((ex.InnerException != null))
                    msg.Append(("\n\nInner.: " + ex.InnerException.Message));
                if ((ex.StackTrace != null))
                    msg.Append(("\n\nStack.: " + ex.StackTrace));

                MessageBox.Show(msg.ToString(), "..::  Resultado da Cfe-Sat  ::..", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// load gates reloads. It starts true, so the first index change loads once. After that it
        /// stays false until SelectionChangeCommitted or a new date sets it again.
        /// </summary>
        private void txtBuscar_cbo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (load) Carregar();
            load = false;
        }

        private void Carregar()
        {
            // Captures the time once, so the default month prefix and the later comparison use the
            // same value.
            dataInicio = DateTime.Now;
            // Sets the date controls and the cancel button for the current filter before any files
            // are read.
            ControlarTela();
            // UltimoCFe is assigned before every LocalFile call in this form. Each case below
            // reassigns it and resolves dir again.
            variaveis.Instance.UltimoCFe = "35" + dataInicio.ToString("yyMM");
            // Prefix "35" plus two-digit year and month, so the default folder is the current
            // month's. LocalFile receives the checkbox state.
            var dir = new DirectoryInfo(variaveis.Instance.LocalFile(txtCancelamento_chk.Checked));

            // Reset so PreencheTable rebuilds the table. If it is still null after the loop, no
            // file matched.
            dt = null;

            // ADC*.xml when the cancelled-only box is ticked, AD*.xml otherwise.
            string extencao = string.Empty;

            //Caso seja Cancelamento traz só os ultimos CANCELADOS
            if (txtCancelamento_chk.Checked)
                extencao = "ADC*.xml";
            else
                extencao = "AD*.xml";

            // The default is the 15 newest files by creation time, kept for "Ultimos 15" since no
            // case below matches it. "AD*.xml" also matches ADC files in the same folder.
            var cfesFile = dir.GetFiles(extencao)
                .OrderByDescending(fi => fi.CreationTime).Take(15).ToArray();

            // The combo table has one column, so the row's first value is its text. These strings
            // must match those added in CarregarComboBuscar and the cases in ControlarTela.
            switch (((DataRowView)txtBuscar_cbo.SelectedItem).Row.ItemArray.Length == 1 ? ((DataRowView)txtBuscar_cbo.SelectedItem).Row.ItemArray[0].ToString() : "Ultimos 15")
            {
                // Uses the picker's month for the folder and then keeps only files created on the
                // picker's day.
                case "Data":
                    variaveis.Instance.UltimoCFe = "35" + txtInicio_dtp.Value.ToString("yyMM");
                    dir = new DirectoryInfo(variaveis.Instance.LocalFile(txtCancelamento_chk.Checked));
                    // Filters by file creation date, not by any date inside the XML.
                    cfesFile = dir.GetFiles(extencao).Where(fi => fi.CreationTime.Date == txtInicio_dtp.Value.Date).ToArray();
                    break;

                // Same folder as "Data" but without a day filter, so the whole month is listed in
                // file-system order.
                case "Mês":
                    variaveis.Instance.UltimoCFe = "35" + txtInicio_dtp.Value.ToString("yyMM");
                    dir = new DirectoryInfo(variaveis.Instance.LocalFile(txtCancelamento_chk.Checked));
                    // Takes every file in the folder resolved for the picked month, unfiltered.
                    cfesFile = dir.GetFiles(extencao);
                    break;

                // Always resolves the current month's folder, whatever the picker shows.
                case "< 30 Minutos":
                    variaveis.Instance.UltimoCFe = "35" + DateTime.Now.ToString("yyMM");
                    dir = new DirectoryInfo(variaveis.Instance.LocalFile(txtCancelamento_chk.Checked));
                    // Sorted newest first before filtering, and Where keeps that order.
                    cfesFile = dir.GetFiles(extencao).OrderByDescending(fi => fi.CreationTime).
                        Where(fi => fi.CreationTime >= System.DateTime.Now.AddMinutes(-30)).ToArray();

                    break;
            }

            // The cancellation screen ignores the selected filter and always lists files created
            // in the last 30 minutes, unordered.
            if (tptela == TpTela.Cancelamento)
            {
                // Reuses dir from the switch. In this mode the combo holds only "< 30 Minutos", so
                // dir is the current month's folder.
                cfesFile = dir.GetFiles(extencao)
                    .Where(fi => fi.CreationTime >= System.DateTime.Now.AddMinutes(-30)).ToArray();
            }

            // One row per file. A file name too short for PreencheRow's fixed positions throws out
            // of Carregar.
            for (int i = 0; i < cfesFile.Length; i++)
            {
                PreencheTable(cfesFile[i]);
            }

            // dt stays null only when cfesFile was empty, because PreencheTable creates it on the
            // first file.
            if (dt == null)
            {
                btnImprimir.Visible = false;
                btnCancelarCFe.Visible = false;
                // The empty table still needs its columns, because the formatting below looks them
                // up by name.
                CreateTable();
                this.dgv_Cfes.DataSource = dt;
                // This text is later passed to decimal.Parse in ValidarCancelados, so it must stay
                // numeric.
                lblTotalEmitido.Text = "0.00";
            }
            else
            {
                btnImprimir.Visible = true;
                // The cancel button shows only where ControlarTela offers it.
                ControlarTela();
                // Total is a Decimal column, so Compute returns a decimal sum. The "0.00" format
                // uses the current culture, and decimal.Parse reads it back in the same culture.
                lblTotalEmitido.Text = string.Format("{0:0.00}", dt.Compute("SUM(Total)", ""));
            }

            // Prevents the blank new-row placeholder, whose Arquivo value would break the name
            // comparison loop in ValidarCancelados.
            dgv_Cfes.AllowUserToAddRows = false;
            dgv_Cfes.DataSource = dt;

            // Column lookups by name throw if a column is missing, so both branches above must
            // leave dt with all its columns.
            dgv_Cfes.Columns["Mes"].Width = 50;

            dgv_Cfes.Columns["nCF"].Width = 65;

            dgv_Cfes.Columns["Total"].Width = 80;
            dgv_Cfes.Columns["Total"].HeaderCell.Style.Alignment = DataGridViewContentAlignment.BottomCenter;
            dgv_Cfes.Columns["Total"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            // The same blue is used by the header panel and the print button.
            Color corTotal = Color.FromArgb(0, 122, 204);
            dgv_Cfes.Columns["Total"].DefaultCellStyle.BackColor = corTotal;

            dgv_Cfes.Columns["Total"].DefaultCellStyle.Format = "n2";
            dgv_Cfes.Columns["nCF"].DefaultCellStyle.BackColor = corTotal;
            dgv_Cfes.Columns["nCF"].Width = 65;
            dgv_Cfes.Columns["nCaixa"].Width = 50;
            dgv_Cfes.Columns["nCaixa"].HeaderText = "Caixa";
            dgv_Cfes.Columns["nCaixa"].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgv_Cfes.Columns["nCaixa"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgv_Cfes.Columns["nCaixa"].DefaultCellStyle.BackColor = corTotal;
            dgv_Cfes.Columns["Cnpj"].Width = 150;
            dgv_Cfes.Columns["Serie"].Width = 110;
            dgv_Cfes.Columns["Arquivo"].Width = dgv_Cfes.Width - 401;
            // Fill mode makes the file-name column take the width left over by the other columns.
            dgv_Cfes.Columns["Arquivo"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            // Holds the cancellation file key written by ValidarCancelados, which is read only on
            // reprint.
            dgv_Cfes.Columns["ChaveReferencia"].Visible = false;


            dgv_Cfes.Columns["nCF"].HeaderText = "CF-e";
            dgv_Cfes.Columns["Mes"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            // dt is never null here, because the empty branch called CreateTable.
            if (dt.Rows.Count < 1)
            {
                // With no rows the grid is replaced by the "no receipt" label and both action
                // buttons are disabled.
                dgv_Cfes.Visible = false;
                lblMsg.Visible = true;
                btnImprimir.Enabled = false;
                btnCancelarCFe.Enabled = false;
            }
            else
            {
                dgv_Cfes.Visible = true;
                lblMsg.Visible = false;
                btnImprimir.Enabled = true;
                btnCancelarCFe.Enabled = true;
            }

            // Must run last: it marks rows already bound to the grid and reads lblTotalEmitido to
            // compute the net total.
            CarregarCancelados();
        }

        /// <summary>
        /// Only toggles visibility. It shows the date picker for "Data" and "Mês", and it decides
        /// whether the cancel button appears.
        /// </summary>
        private void ControlarTela()
        {
            // Same selection text as in Carregar. A combo row with more than one column falls back
            // to "Ultimos 15".
            switch ((((DataRowView)txtBuscar_cbo.SelectedItem).Row.ItemArray.Length == 1 ? ((DataRowView)txtBuscar_cbo.SelectedItem).Row.ItemArray[0].ToString() : "Ultimos 15"))
            {
                case "Ultimos 15":
                    label2.Visible = false;
                    label3.Visible = false;
                    txtInicio_dtp.Visible = false;
                    txtFim_dtp.Visible = false;
                    btnCancelarCFe.Visible = false;
                    break;
                case "Data":
                    label2.Visible = true;
                    label3.Visible = false;
                    txtInicio_dtp.Visible = true;
                    txtFim_dtp.Visible = false;
                    btnCancelarCFe.Visible = false;
                    break;
                case "Mês":
                    label2.Visible = true;
                    label3.Visible = false;
                    txtInicio_dtp.Visible = true;
                    txtFim_dtp.Visible = false;
                    btnCancelarCFe.Visible = false;
                    break;
                // Cancelling is offered only in the 30-minute view, and not while listing
                // cancellation files.
                case "< 30 Minutos":
                    label2.Visible = false;
                    label3.Visible = false;
                    txtInicio_dtp.Visible = false;
                    txtFim_dtp.Visible = false;
                    if (txtCancelamento_chk.Checked)
                    {
                        btnCancelarCFe.Visible = false;
                    }
                    else
                    {
                        btnCancelarCFe.Visible = true;
                    }

                    break;
            }
        }

        private void FrmImpressao_Load(object sender, EventArgs e)
        {
            // Runs before the combo is filled, so it finishes before the first listing reads any
            // folder.
            new Organiza().OrganizarArquivosVersaoAnterior();
            if (tptela == TpTela.Cancelamento)
            {
                txtCancelamento_chk.Visible = false;
                label2.Visible = false;
                label3.Visible = false;
                txtFim_dtp.Visible = false;
                txtInicio_dtp.Visible = false;

                // Cancellation mode offers only the 30-minute filter, so the user cannot pick
                // another.
                CarregarComboBuscar(false);
                lblCancelamento.Visible = true;
            }
            else
            {
                txtCancelamento_chk.Visible = true;
                label2.Visible = true;
                label3.Visible = true;
                txtFim_dtp.Visible = true;
                txtInicio_dtp.Visible = true;

                CarregarComboBuscar(true);
                lblCancelamento.Visible = false;
            }

            // Carregar reads SelectedItem, so the first listing can only happen once the combo
            // holds items and one is selected.
            txtBuscar_cbo.SelectedIndex = 0;
            // Refreshes the visibility that Load set above to match the selected filter.
            ControlarTela();
        }

        private void CarregarComboBuscar(Boolean isReimp)
        {
            // A single column keeps ItemArray.Length at 1, which the switches in Carregar and
            // ControlarTela check before reading the text.
            DataTable t = new DataTable();
            t.Columns.Add("Desc");

            // Reprint mode offers four filters, while cancellation mode offers only "< 30
            // Minutos". The texts are matched literally by the switches in Carregar and
            // ControlarTela.
            if (isReimp)
            {
                var newRow = t.NewRow();
                newRow["Desc"] = "Ultimos 15";
                t.Rows.Add(newRow);

                newRow = t.NewRow();
                newRow["Desc"] = "Data";
                t.Rows.Add(newRow);

                newRow = t.NewRow();
                newRow["Desc"] = "Mês";
                t.Rows.Add(newRow);

                newRow = t.NewRow();
                newRow["Desc"] = "< 30 Minutos";
                t.Rows.Add(newRow);

                btnImprimir.Text = "Imprimir";
                // Tag is 0 in reprint mode and 1 in cancellation mode. The caption is the same in
                // both.
                btnImprimir.Tag = 0;
            }
            else
            {
                var newRow = t.NewRow();
                newRow["Desc"] = "< 30 Minutos";
                t.Rows.Add(newRow);

                btnImprimir.Text = "Imprimir";
                btnImprimir.Tag = 1;
            }

            // Binding the DataTable makes each combo item a DataRowView, which the switches cast
            // SelectedItem to.
            txtBuscar_cbo.DataSource = t;
            txtBuscar_cbo.DisplayMember = "Desc";
        }

        /// <summary>
        /// Builds a grid row from the file-name fields plus vCFe and numeroCaixa read from the XML
        /// text.
        /// </summary>
        private System.Data.DataRow PreencheRow(FileSystemInfo fileInfo)
        {
            // Defaults that remain when the XML cannot be read or parsed.
            decimal Valor = 0;
            string nCxa = string.Empty;
            try
            {
                // Code page 28591 is ISO-8859-1. A read failure or a missing tag is swallowed, so
                // the row is still added with Total 0 and an empty Caixa.
                var str = File.ReadAllText(fileInfo.FullName, Encoding.GetEncoding(28591));
                // The dot is swapped for a comma so the parse fits a culture whose decimal
                // separator is a comma, e.g. "12.50" becomes "12,50". A failed parse leaves Valor
                // at 0.
                decimal.TryParse(subString(str, "<vCFe>", "</vCFe>").Replace('.', ','), out Valor);

                nCxa = subString(str, "<numeroCaixa>", "</numeroCaixa>");
            }
            catch
            {

            }

            var arqNome = fileInfo.Name;
            // Field positions in the file name are fixed: chars 4-7 a four-char field, CNPJ at
            // 8-21, Serie at 24-32, nCF at 33-38. A name shorter than 39 chars throws here,
            // outside the try block, and the exception leaves Carregar.
            var Mes = arqNome.Substring(4, 4);
            var nCNPJ = arqNome.Substring(8, 14);
            var nSerie = arqNome.Substring(24, 9);
            var numeroCf = arqNome.Substring(33, 6);

            // dt must already exist. PreencheTable calls CreateTable before this.
            var row = dt.NewRow();
            // Only the last two of those four chars are kept; chars 4-7 of "2405" give Mes "05".
            row["Mes"] = Mes.Substring(2, 2);
            // A string is stored in the Decimal column, so the column converts it back to a number
            // using the current culture.
            row["Total"] = string.Format("{0:0.00}", Valor);
            row["nCaixa"] = nCxa;
            row["nCF"] = numeroCf;
            row["Cnpj"] = nCNPJ;
            row["Serie"] = nSerie;
            // Keeps the ".xml" extension, which ValidarCancelados matches by appending ".xml" to
            // the key it gets back.
            row["Arquivo"] = fileInfo.Name.Trim();

            return row;
        }

        /// <summary>
        /// Returns the text between the first v1 and the first v2. If v2 is missing, IndexOf gives
        /// -1, Substring throws, and PreencheRow's catch absorbs it.
        /// </summary>
        private string subString(string conteudo, string v1, string v2)
        {
            // Both tags must be present, start tag first, or the offsets are wrong. Only the first
            // occurrence of each is used. Example: "<vCFe>12.50</vCFe>" gives ini 6, end 11,
            // result "12.50".
            var ini = conteudo.IndexOf(v1) + v1.Length;
            return conteudo.Substring(ini, conteudo.IndexOf(v2) - ini);
        }

        /// <summary>
        /// Idempotent: it builds the columns only when dt is null, so repeated calls from
        /// PreencheTable keep the existing table and rows.
        /// </summary>
        private void CreateTable()
        {
            if (dt == null)
            {
                dt = new DataTable("Arquivos");
                dt.Columns.Add("nCF");

                DataColumn dc = new DataColumn();
                // Total is typed Decimal so dt.Compute("SUM(Total)") sums numbers. The formatted
                // strings set in PreencheRow are converted by the column on assignment.
                dc.DataType = System.Type.GetType("System.Decimal");
                dc.ColumnName = "Total";
                dt.Columns.Add(dc);

                dt.Columns.Add("nCaixa");
                dt.Columns.Add("Mes");
                dt.Columns.Add("Serie");
                dt.Columns.Add("Cnpj");
                dt.Columns.Add("Arquivo");
                // Empty until a row is flagged as cancelled.
                dt.Columns.Add("ChaveReferencia");
            }
        }

        /// <summary>
        /// Each call appends one row, so calling it twice for a file lists that file twice.
        /// </summary>
        private void PreencheTable(FileSystemInfo fileInfo)
        {
            CreateTable();
            dt.Rows.Add(PreencheRow(fileInfo));
        }

        /// <summary>
        /// Reloads directly, without going through the `load` flag, and switches between the ADC
        /// and AD file patterns.
        /// </summary>
        private void txtCancelamento_chk_CheckedChanged(object sender, EventArgs e)
        {
            Carregar();
        }

        private void txtBuscar_cbo_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ControlarTela();

            // Arms the next SelectedIndexChanged to reload with the newly chosen filter.
            this.load = true;
        }

        private void btnCancelarCFe_Click(object sender, EventArgs e)
        {
            try
            {
                // With no current row this throws, and the catch below reports it.
                string msg = "Tem certeza que deseja cancelar o CF-e " + dgv_Cfes.Rows[dgv_Cfes.CurrentRow.Index].Cells["nCF"].Value.ToString();

                if (MessageBox.Show(msg, "Cancelar CFe", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    String chave = dgv_Cfes.Rows[dgv_Cfes.CurrentRow.Index].Cells["Arquivo"].Value.ToString();

                    // The cancellation key is the file name without ".xml".
                    chave = chave.Replace(".xml", "");

                    // Gerar returns the messages that are shown after the list is reloaded.
                    List<string> listMsg = new Cancelamento().Gerar(chave);

                    this.Focus();
                    // Re-runs ControlarTela and re-arms load so the next combo change reloads the
                    // list, then reloads it so the cancelled row is flagged.
                    txtBuscar_cbo_SelectionChangeCommitted(null, null);
                    Carregar();
                    this.Refresh();

                    string retorno;

                    // Joined with "\n-": ["A","B"] gives "A\n-B", so the first message has no
                    // dash.
                    retorno = String.Join("\n-", listMsg.ToArray());

                    MessageBox.Show(retorno, "Resultado do Cancelamento");
                }

            }
            catch (Exception ex)
            {
                StringBuilder msg = new StringBuilder();
                msg.Append(("..:: Erro ao Cancelar Cfe-Sat ::.." + ("\n\n" + ex.Message)));
                if ((ex.InnerException != null))
                    msg.Append(("\n\nInner.: " + ex.InnerException.Message));
                if ((ex.StackTrace != null))
                    msg.Append(("\n\nStack.: " + ex.StackTrace));

                MessageBox.Show(msg.ToString(), "..::  Resultado da Cfe-Sat  ::..", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        private void txtInicio_dtp_Validated(object sender, EventArgs e)
        {
        }

        private void txtInicio_dtp_ValueChanged(object sender, EventArgs e)
        {
            // dataInicio holds DateTime.Now from the last load, time included, not the picked
            // date.
            if (this.dataInicio != txtInicio_dtp.Value)
            {
                // Sets the flag before reloading, so it stays true after Carregar, which never
                // clears it.
                this.load = true;
                Carregar();
            }
        }

        /// <summary>
        /// Reads every ADC file in the picked month's folder, whatever filter is selected, to flag
        /// and total cancelled rows.
        /// </summary>
        private void CarregarCancelados()
        {
            // Every load reads the picked month's ADC files for flagging, so a picker on another
            // month flags nothing in a current-month listing.
            variaveis.Instance.UltimoCFe = "35" + txtInicio_dtp.Value.ToString("yyMM");
            var dir = new DirectoryInfo(variaveis.Instance.LocalFile(true));

            string extencao = string.Empty;
            extencao = "ADC*.xml";

            // Newest cancellation first. The order does not change the totals, because each ADC
            // file is matched on its own.
            var cfesFile = dir.GetFiles(extencao)
                .OrderByDescending(fi => fi.CreationTime).ToArray();

            ValidarCancelados(cfesFile);

        }

        /// <summary>
        /// For each cancellation file, finds the grid row of the receipt it cancels, flags and
        /// recolours it, and adds its Total to the cancelled sum. Cost grows with files times rows.
        /// </summary>
        private void ValidarCancelados(FileSystemInfo[] arq)
        {
            // Stays 0 when no file matches, so the net then equals the emitted total.
            decimal saldoCancelado = 0;

            foreach (var item in arq)
            {
                // Each ADC file is mapped to the file name of the receipt it cancels. The grid row
                // whose Arquivo equals that name gets flagged.
                string nomeArquivoLiberado = TxtToCfe.SAT.GetChaveAutorizadoOfCancelado(item.Name.Replace(".xml","")) + ".xml";
 
                foreach (DataGridViewRow row in dgv_Cfes.Rows)
                {
                    // Exact, case-sensitive comparison of the full file name, extension included.
                    if (row.Cells["Arquivo"].Value.ToString().Equals(nomeArquivoLiberado))
                    {
                        // The row turns light red, and the number columns turn a darker red to
                        // stay apart from the blue used for normal rows.
                        row.DefaultCellStyle.BackColor = Color.LightCoral;
                        var color = Color.FromArgb(213, 0, 0);
                        row.Cells["Total"].Style.BackColor = color;
                        row.Cells["nCF"].Style.BackColor = color;
                        row.Cells["nCaixa"].Style.BackColor = color;

                        // The CNPJ cell doubles as the cancelled flag, tested by btnImprimir_Click
                        // and dgv_Cfes_SelectionChanged. ChaveReferencia keeps the ADC key, so a
                        // reprint of this row uses the cancellation file.
                        row.Cells["CNPJ"].Value = "Cancelado";
                        row.Cells["ChaveReferencia"].Value = item.Name.Replace(".xml","");

                        decimal v = 0;
                        // The cell holds a decimal. Its text is parsed back in the same culture,
                        // and a failure adds 0.
                        decimal.TryParse(row.Cells["Total"].Value.ToString(), out v);
                        saldoCancelado = saldoCancelado + v;
                        // Stops at the first matching row, so each cancellation file counts once.
                        break;
                    }
                }
            }
            // Rewritten on every reload, so it reflects only the rows in the current listing.
            lblTotalCancelado.Text = saldoCancelado.ToString("n2");
            // Net = emitted minus cancelled, e.g. 150.00 - 20.00 = 130.00. Only cancelled rows
            // present in the grid are counted.
            lblTotalSaldo.Text = (decimal.Parse(lblTotalEmitido.Text) - saldoCancelado).ToString("n2");
        }

        /// <summary>
        /// Runs on every selection change, including those caused by rebinding the grid in
        /// Carregar.
        /// </summary>
        private void dgv_Cfes_SelectionChanged(object sender, EventArgs e)
        {
            string msg = string.Empty;
            // A null CurrentRow shows a prompt, unless a reload cleared it while the grid had no
            // focus. A row flagged Cancelado disables the cancel button.
            if (dgv_Cfes.CurrentRow == null)
            {
                msg = "É necessário selecionar um cupom para ser cancelado!";
                if (dgv_Cfes.Focused)
                    MessageBox.Show(msg, "Cancelar CFe", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
                if (dgv_Cfes.Rows[dgv_Cfes.CurrentRow.Index].Cells["CNPJ"].Value.ToString().Equals("Cancelado"))
                btnCancelarCFe.Enabled = false;
            else
                btnCancelarCFe.Enabled = true;
        }

        private void btnClose_picBox_Click(object sender, EventArgs e)
        {
            // Closing with Cancel lets a caller that opened the form with ShowDialog tell this
            // close apart.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// InitializeComponent never assigns it, so it stays null and Dispose skips it.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Disposes the container when it is set, then lets Form dispose the controls it owns.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a four-row layout: a 50-pixel header, a 60-pixel filter bar, the grid filling the
        /// rest, and a 60-pixel button and totals bar. It also wires every event handler this form
        /// uses.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            this.panel1 = new Panel();
            this.dgv_Cfes = new DataGridView();
            this.lblMsg = new Label();
            this.txtBuscar_cbo = new ComboBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.txtInicio_dtp = new DateTimePicker();
            this.label3 = new Label();
            this.txtFim_dtp = new DateTimePicker();
            this.txtCancelamento_chk = new CheckBox();
            this.lblCancelamento = new Label();
            this.label4 = new Label();
            this.lblTotalEmitido = new Label();
            this.label5 = new Label();
            this.lblTotalCancelado = new Label();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.lblTotalSaldo = new Label();
            this.label6 = new Label();
            this.panel2 = new Panel();
            this.label7 = new Label();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.panel3 = new Panel();
            this.panel4 = new Panel();
            this.btnClose_picBox = new PictureBox();
            this.pictureBox1 = new PictureBox();
            this.btnImprimir = new Button();
            this.btnFechar = new Button();
            this.btnCancelarCFe = new Button();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)(this.dgv_Cfes)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            ((ISupportInitialize)(this.btnClose_picBox)).BeginInit();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.dgv_Cfes);
            this.panel1.Controls.Add(this.lblMsg);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(3, 113);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(703, 301);
            this.panel1.TabIndex = 1;
            // 
            // dgv_Cfes
            // 
            this.dgv_Cfes.BackgroundColor = Color.FromArgb(64, 64, 64);
            this.dgv_Cfes.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(64, 64, 64);
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = SystemColors.Window;
            dataGridViewCellStyle1.SelectionBackColor = Color.FromArgb(14, 151, 221);
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.False;
            this.dgv_Cfes.DefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_Cfes.Dock = DockStyle.Fill;
            this.dgv_Cfes.GridColor = Color.FromArgb(64, 64, 64);
            this.dgv_Cfes.Location = new Point(0, 0);
            this.dgv_Cfes.Name = "dgv_Cfes";
            this.dgv_Cfes.RowHeadersVisible = false;
            this.dgv_Cfes.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgv_Cfes.Size = new Size(701, 299);
            this.dgv_Cfes.TabIndex = 0;
            this.dgv_Cfes.SelectionChanged += new EventHandler(this.dgv_Cfes_SelectionChanged);
            // 
            // lblMsg
            // 
            this.lblMsg.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lblMsg.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblMsg.Location = new Point(19, 74);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new Size(658, 44);
            this.lblMsg.TabIndex = 1;
            this.lblMsg.Text = "Sem cupom emitido no período";
            this.lblMsg.TextAlign = ContentAlignment.MiddleCenter;
            this.lblMsg.Visible = false;
            // 
            // txtBuscar_cbo
            // 
            this.txtBuscar_cbo.FormattingEnabled = true;
            this.txtBuscar_cbo.Location = new Point(88, 3);
            this.txtBuscar_cbo.Name = "txtBuscar_cbo";
            this.txtBuscar_cbo.Size = new Size(219, 28);
            this.txtBuscar_cbo.TabIndex = 2;
            this.txtBuscar_cbo.SelectedIndexChanged += new EventHandler(this.txtBuscar_cbo_SelectedIndexChanged);
            this.txtBuscar_cbo.SelectionChangeCommitted += new EventHandler(this.txtBuscar_cbo_SelectionChangeCommitted);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(3, 7);
            this.label1.Name = "label1";
            this.label1.Size = new Size(86, 20);
            this.label1.TabIndex = 3;
            this.label1.Text = "Buscar por";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(326, 7);
            this.label2.Name = "label2";
            this.label2.Size = new Size(44, 20);
            this.label2.TabIndex = 4;
            this.label2.Text = "Data";
            // 
            // txtInicio_dtp
            // 
            this.txtInicio_dtp.Format = DateTimePickerFormat.Short;
            this.txtInicio_dtp.Location = new Point(368, 4);
            this.txtInicio_dtp.Name = "txtInicio_dtp";
            this.txtInicio_dtp.Size = new Size(118, 26);
            this.txtInicio_dtp.TabIndex = 5;
            this.txtInicio_dtp.ValueChanged += new EventHandler(this.txtInicio_dtp_ValueChanged);
            this.txtInicio_dtp.Validated += new EventHandler(this.txtInicio_dtp_Validated);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(508, 7);
            this.label3.Name = "label3";
            this.label3.Size = new Size(35, 20);
            this.label3.TabIndex = 4;
            this.label3.Text = "Fim";
            // 
            // txtFim_dtp
            // 
            this.txtFim_dtp.Format = DateTimePickerFormat.Short;
            this.txtFim_dtp.Location = new Point(541, 4);
            this.txtFim_dtp.Name = "txtFim_dtp";
            this.txtFim_dtp.Size = new Size(118, 26);
            this.txtFim_dtp.TabIndex = 5;
            // 
            // txtCancelamento_chk
            // 
            this.txtCancelamento_chk.AutoSize = true;
            this.txtCancelamento_chk.ForeColor = Color.Red;
            this.txtCancelamento_chk.Location = new Point(7, 31);
            this.txtCancelamento_chk.Name = "txtCancelamento_chk";
            this.txtCancelamento_chk.Size = new Size(300, 24);
            this.txtCancelamento_chk.TabIndex = 6;
            this.txtCancelamento_chk.Text = "Carregar APENAS cupons cancelados";
            this.txtCancelamento_chk.UseVisualStyleBackColor = true;
            this.txtCancelamento_chk.CheckedChanged += new EventHandler(this.txtCancelamento_chk_CheckedChanged);
            // 
            // lblCancelamento
            // 
            this.lblCancelamento.AutoSize = true;
            this.lblCancelamento.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblCancelamento.ForeColor = Color.Red;
            this.lblCancelamento.Location = new Point(319, 35);
            this.lblCancelamento.Name = "lblCancelamento";
            this.lblCancelamento.Size = new Size(381, 16);
            this.lblCancelamento.TabIndex = 7;
            this.lblCancelamento.Text = "Cancelamento permitido p/ cupons emitidos nos últimos 30 min";
            // 
            // label4
            // 
            this.label4.Anchor = AnchorStyles.Right;
            this.label4.AutoSize = true;
            this.label4.Location = new Point(19, 0);
            this.label4.Name = "label4";
            this.label4.Size = new Size(87, 16);
            this.label4.TabIndex = 8;
            this.label4.Text = "Total Emitido";
            // 
            // lblTotalEmitido
            // 
            this.lblTotalEmitido.Anchor = AnchorStyles.Right;
            this.lblTotalEmitido.AutoSize = true;
            this.lblTotalEmitido.Location = new Point(133, 0);
            this.lblTotalEmitido.Name = "lblTotalEmitido";
            this.lblTotalEmitido.Size = new Size(56, 16);
            this.lblTotalEmitido.TabIndex = 8;
            this.lblTotalEmitido.Text = "0.000,00";
            this.lblTotalEmitido.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.Anchor = AnchorStyles.Right;
            this.label5.AutoSize = true;
            this.label5.Location = new Point(25, 16);
            this.label5.Name = "label5";
            this.label5.Size = new Size(81, 16);
            this.label5.TabIndex = 8;
            this.label5.Text = "Cancelados";
            // 
            // lblTotalCancelado
            // 
            this.lblTotalCancelado.Anchor = AnchorStyles.Right;
            this.lblTotalCancelado.AutoSize = true;
            this.lblTotalCancelado.Location = new Point(133, 16);
            this.lblTotalCancelado.Name = "lblTotalCancelado";
            this.lblTotalCancelado.Size = new Size(56, 16);
            this.lblTotalCancelado.TabIndex = 8;
            this.lblTotalCancelado.Text = "0.000,00";
            this.lblTotalCancelado.TextAlign = ContentAlignment.MiddleRight;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 56.98324F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 43.01676F));
            this.tableLayoutPanel1.Controls.Add(this.label4, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblTotalCancelado, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label5, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblTotalEmitido, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblTotalSaldo, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.label6, 0, 2);
            this.tableLayoutPanel1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.tableLayoutPanel1.Location = new Point(357, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 48.48485F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 51.51515F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 17F));
            this.tableLayoutPanel1.Size = new Size(192, 51);
            this.tableLayoutPanel1.TabIndex = 9;
            // 
            // lblTotalSaldo
            // 
            this.lblTotalSaldo.Anchor = AnchorStyles.Right;
            this.lblTotalSaldo.AutoSize = true;
            this.lblTotalSaldo.Location = new Point(133, 34);
            this.lblTotalSaldo.Name = "lblTotalSaldo";
            this.lblTotalSaldo.Size = new Size(56, 16);
            this.lblTotalSaldo.TabIndex = 10;
            this.lblTotalSaldo.Text = "0.000,00";
            this.lblTotalSaldo.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.Anchor = AnchorStyles.Right;
            this.label6.AutoSize = true;
            this.label6.Location = new Point(14, 34);
            this.label6.Name = "label6";
            this.label6.Size = new Size(92, 16);
            this.label6.TabIndex = 9;
            this.label6.Text = "Saldo Emitido";
            // 
            // panel2
            // 
            this.panel2.BackColor = Color.FromArgb(0, 122, 204);
            this.panel2.Controls.Add(this.btnClose_picBox);
            this.panel2.Controls.Add(this.label7);
            this.panel2.Controls.Add(this.pictureBox1);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Location = new Point(0, 0);
            this.panel2.Margin = new Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(709, 50);
            this.panel2.TabIndex = 25;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new Font("Segoe Print", 18F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label7.ForeColor = Color.FromArgb(204, 228, 245);
            this.label7.Location = new Point(79, 2);
            this.label7.Name = "label7";
            this.label7.Size = new Size(306, 42);
            this.label7.TabIndex = 6;
            this.label7.Text = "Cupons Fiscais Emitidos";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.panel2, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.panel3, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.panel1, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.panel4, 0, 3);
            this.tableLayoutPanel2.Dock = DockStyle.Fill;
            this.tableLayoutPanel2.Location = new Point(0, 0);
            this.tableLayoutPanel2.Margin = new Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 4;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 60F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 60F));
            this.tableLayoutPanel2.Size = new Size(709, 477);
            this.tableLayoutPanel2.TabIndex = 26;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.label1);
            this.panel3.Controls.Add(this.txtCancelamento_chk);
            this.panel3.Controls.Add(this.lblCancelamento);
            this.panel3.Controls.Add(this.txtBuscar_cbo);
            this.panel3.Controls.Add(this.label2);
            this.panel3.Controls.Add(this.txtInicio_dtp);
            this.panel3.Controls.Add(this.txtFim_dtp);
            this.panel3.Controls.Add(this.label3);
            this.panel3.Dock = DockStyle.Fill;
            this.panel3.Location = new Point(0, 50);
            this.panel3.Margin = new Padding(0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(709, 60);
            this.panel3.TabIndex = 26;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.btnImprimir);
            this.panel4.Controls.Add(this.btnFechar);
            this.panel4.Controls.Add(this.tableLayoutPanel1);
            this.panel4.Controls.Add(this.btnCancelarCFe);
            this.panel4.Dock = DockStyle.Fill;
            this.panel4.Location = new Point(3, 420);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(703, 54);
            this.panel4.TabIndex = 27;
            // 
            // btnClose_picBox
            // 
            this.btnClose_picBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnClose_picBox.BackgroundImage = Properties.Resources.ic_action_cancel;
            this.btnClose_picBox.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnClose_picBox.Location = new Point(679, 0);
            this.btnClose_picBox.Name = "btnClose_picBox";
            this.btnClose_picBox.Size = new Size(30, 30);
            this.btnClose_picBox.TabIndex = 23;
            this.btnClose_picBox.TabStop = false;
            this.btnClose_picBox.Click += new EventHandler(this.btnClose_picBox_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = Properties.Resources.ic_action_copy;
            this.pictureBox1.BackgroundImageLayout = ImageLayout.Zoom;
            this.pictureBox1.Location = new Point(23, -2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(55, 51);
            this.pictureBox1.TabIndex = 7;
            this.pictureBox1.TabStop = false;
            // 
            // btnImprimir
            // 
            this.btnImprimir.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnImprimir.BackColor = Color.FromArgb(0, 122, 204);
            this.btnImprimir.FlatStyle = FlatStyle.Flat;
            this.btnImprimir.ForeColor = Color.FromArgb(204, 228, 245);
            this.btnImprimir.Image = Properties.Resources.ic_fa_print;
            this.btnImprimir.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnImprimir.Location = new Point(4, 4);
            this.btnImprimir.Margin = new Padding(4, 5, 4, 5);
            this.btnImprimir.Name = "btnImprimir";
            this.btnImprimir.Size = new Size(160, 50);
            this.btnImprimir.TabIndex = 0;
            this.btnImprimir.Text = "Imprimir";
            this.btnImprimir.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnImprimir.UseVisualStyleBackColor = false;
            this.btnImprimir.Click += new EventHandler(this.btnImprimir_Click);
            // 
            // btnFechar
            // 
            this.btnFechar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnFechar.BackColor = Color.FromArgb(64, 64, 64);
            this.btnFechar.FlatStyle = FlatStyle.Flat;
            this.btnFechar.ForeColor = Color.FromArgb(215, 215, 215);
            this.btnFechar.Image = Properties.Resources.ic_fa_sign_out;
            this.btnFechar.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnFechar.Location = new Point(556, 4);
            this.btnFechar.Margin = new Padding(4, 5, 4, 5);
            this.btnFechar.Name = "btnFechar";
            this.btnFechar.Size = new Size(146, 50);
            this.btnFechar.TabIndex = 0;
            this.btnFechar.Text = "Fechar";
            this.btnFechar.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnFechar.UseVisualStyleBackColor = false;
            this.btnFechar.Click += new EventHandler(this.btnFechar_Click);
            // 
            // btnCancelarCFe
            // 
            this.btnCancelarCFe.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnCancelarCFe.BackColor = Color.LightCoral;
            this.btnCancelarCFe.FlatStyle = FlatStyle.Flat;
            this.btnCancelarCFe.ForeColor = Color.FromArgb(252, 230, 230);
            this.btnCancelarCFe.Image = Properties.Resources.ic_action_cut1;
            this.btnCancelarCFe.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnCancelarCFe.Location = new Point(160, 4);
            this.btnCancelarCFe.Margin = new Padding(4, 5, 4, 5);
            this.btnCancelarCFe.Name = "btnCancelarCFe";
            this.btnCancelarCFe.Size = new Size(172, 50);
            this.btnCancelarCFe.TabIndex = 0;
            this.btnCancelarCFe.Text = "Cancelar CF-e";
            this.btnCancelarCFe.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnCancelarCFe.UseVisualStyleBackColor = false;
            this.btnCancelarCFe.Click += new EventHandler(this.btnCancelarCFe_Click);
            // 
            // FrmImpressao
            // 
            this.AutoScaleDimensions = new SizeF(9F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(709, 477);
            this.Controls.Add(this.tableLayoutPanel2);
            this.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.KeyPreview = true;
            this.Margin = new Padding(4, 5, 4, 5);
            this.Name = "FrmImpressao";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "FrmImpressao";
            this.Load += new EventHandler(this.FrmImpressao_Load);
            this.panel1.ResumeLayout(false);
            ((ISupportInitialize)(this.dgv_Cfes)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            ((ISupportInitialize)(this.btnClose_picBox)).EndInit();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Controls created and placed by InitializeComponent. The filter, grid, total labels and
        /// buttons are read and toggled by the handlers above.
        /// </summary>
        private Button btnImprimir;
        private Panel panel1;
        private Button btnFechar;
        private ComboBox txtBuscar_cbo;
        private Label label1;
        private DataGridView dgv_Cfes;
        private Label label2;
        private DateTimePicker txtInicio_dtp;
        private Label label3;
        private DateTimePicker txtFim_dtp;
        private CheckBox txtCancelamento_chk;
        private Label lblCancelamento;
        private Button btnCancelarCFe;
        private Label lblMsg;
        private Label label4;
        private Label lblTotalEmitido;
        private Label label5;
        private Label lblTotalCancelado;
        private TableLayoutPanel tableLayoutPanel1;
        private Label lblTotalSaldo;
        private Label label6;
        private Panel panel2;
        private PictureBox btnClose_picBox;
        private Label label7;
        private PictureBox pictureBox1;
        private TableLayoutPanel tableLayoutPanel2;
        private Panel panel3;
        private Panel panel4;
    }
}
