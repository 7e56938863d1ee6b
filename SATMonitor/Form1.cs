/*
 * Main window of the monitor. On load it reads the general configuration and, when its file
 * exists, the e-mail configuration. Its four buttons open the operational status, reprint and
 * cancellation screens as modal dialogs, or end the application.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using zenvara.sat.uteis;

namespace SATMonitor
{
    /// <summary>
    /// Janela principal: carrega as configurações e abre as telas de status operacional,
    /// reimpressão e cancelamento.
    /// </summary>
    public class Form1 : Form
    {
        private Button btnStatus;
        private Button btnReimpressao;
        private Button btnCancelamento;
        private Button btnSair;

        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            SatIO.LerConfig();
            // The e-mail configuration is optional: it is read only when the file named for the
            // Email function exists.
            if (File.Exists(SatIO.FileName(Tipos.Funcao.Email)))
                SatIO.LerConfigEmail();
        }

        private void btnStatus_Click(object sender, EventArgs e)
        {
            // Each dialog is shown modally over this window and disposed as soon as it closes, so
            // every click builds a fresh screen.
            using (FrmStatusOperacional frm = new FrmStatusOperacional())
                frm.ShowDialog(this);
        }

        private void btnReimpressao_Click(object sender, EventArgs e)
        {
            // Reprint and cancellation share one screen; the TpTela value passed to the
            // constructor picks its mode.
            using (FrmImpressao frm = new FrmImpressao(FrmImpressao.TpTela.Reimpressao))
                frm.ShowDialog(this);
        }

        private void btnCancelamento_Click(object sender, EventArgs e)
        {
            using (FrmImpressao frm = new FrmImpressao(FrmImpressao.TpTela.Cancelamento))
                frm.ShowDialog(this);
        }

        private void btnSair_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// All buttons share a 260 by 48 size, a 12-point font and an icon on the left of the text,
        /// and the given handler is attached before the button is returned.
        /// </summary>
        private Button NovoBotao(string texto, Image imagem, EventHandler click)
        {
            Button btn = new Button();
            btn.Size = new Size(260, 48);
            btn.Font = new Font("Microsoft Sans Serif", 12F);
            btn.Image = imagem;
            btn.ImageAlign = ContentAlignment.MiddleLeft;
            btn.Text = texto;
            btn.Click += click;
            return btn;
        }

        /// <summary>
        /// Stacks the four buttons top-down in a padded panel that fills a fixed, non-resizable
        /// window. The window is titled with the assembly's title and version, and Form1_Load is
        /// attached so it runs when the window is first shown.
        /// </summary>
        private void InitializeComponent()
        {
            AssemblyVersao versao = new AssemblyVersao();
            this.btnStatus = NovoBotao("Status Operacional", Properties.Resources.ic_action_computer, this.btnStatus_Click);
            this.btnReimpressao = NovoBotao("Reimpressão", Properties.Resources.ic_fa_print, this.btnReimpressao_Click);
            this.btnCancelamento = NovoBotao("Cancelamento", Properties.Resources.ic_action_cut1, this.btnCancelamento_Click);
            this.btnSair = NovoBotao("Sair", Properties.Resources.ic_fa_sign_out, this.btnSair_Click);

            FlowLayoutPanel painel = new FlowLayoutPanel();
            painel.Dock = DockStyle.Fill;
            painel.FlowDirection = FlowDirection.TopDown;
            painel.Padding = new Padding(12);
            painel.Controls.AddRange(new Control[] { this.btnStatus, this.btnReimpressao, this.btnCancelamento, this.btnSair });

            this.ClientSize = new Size(290, 240);
            this.Controls.Add(painel);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = versao.Title + " " + versao.Version;
            this.Load += new EventHandler(this.Form1_Load);
        }
    }
}
