using System.Drawing;
using System.Windows.Forms;

namespace zenvara.sat.uteis
{
    /// <summary>
    /// Small window that tells the user what is going on while a slow task runs on the same
    /// thread.
    /// </summary>
    public class FrmFeedBack : Form
    {
        static FrmFeedBack frm;
        Label lblMensagem;

        public FrmFeedBack()
        {
            lblMensagem = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
            Controls.Add(lblMensagem);
            Text = ".:: Aguarde";
            ClientSize = new Size(320, 80);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            ShowInTaskbar = false;
        }

        /// <summary>
        /// 1 (or more) opens the window, 0 closes it.
        /// </summary>
        public static void OpenFeedBack(int tipo)
        {
            if (tipo > 0)
            {
                if (frm == null || frm.IsDisposed)
                    frm = new FrmFeedBack();
                frm.Show();
            }
            else if (frm != null)
            {
                frm.Close();
                frm = null;
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Shows the message, opening the window if it is not open.
        /// </summary>
        public static void OpenFeedBack(string mensagem)
        {
            if (frm == null || frm.IsDisposed)
                OpenFeedBack(1);
            frm.lblMensagem.Text = mensagem;
            frm.Refresh();
            Application.DoEvents();
        }
    }
}
