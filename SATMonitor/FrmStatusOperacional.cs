/*
 * Shows one status snapshot from SAT.StatusOperacionalToObj in a borderless dialog. Load either
 * hides every control and shows the query's message in red, or copies each field into its label,
 * formats the dates and the memory percentage, and feeds two counts into the doughnut chart.
 * InitializeComponent builds the controls, the control tree and the chart's single series that
 * Load relies on, so it must run first. The close picture box is the only way out, and two private
 * string helpers convert a size text and a key without touching the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using zenvara.sat.uteis;
using SAT = TxtToCfe.SAT;
namespace SATMonitor
{
    /// <summary>
    /// Dialog that shows the device's operating status once, when it loads; the chart compares
    /// transmitted receipts with receipts still held in memory.
    /// </summary>
    public class FrmStatusOperacional : Form
    {
        /// <summary>
        /// Fields named labelN hold fixed captions set in InitializeComponent; only the lbl and txt
        /// fields are overwritten by Load.
        /// </summary>
        private Label label1;
        private Label lblNumeroSessao;
        private Label label2;
        private Label lblEEEEE;
        private Label label4;
        private Label lblMensagem;
        private Label label6;
        private Label lblCod;
        private Label label8;
        private Label lblMsgSEFAZ;
        private Label label10;
        private Label lblNSerie;
        private Label label12;
        private Label lblTipo_Lan;
        private Label label14;
        private Label lblLan_IP;
        private Label label16;
        private Label lblLan_Mac;
        private Label label18;
        private Label lblLan_Mask;
        private Label label20;
        private Label lblLan_GW;
        private Label label22;
        private Label lblLan_Dns_1;
        private Label label24;
        private Label lblLan_DNS_2;
        private Label label26;
        private Label lblStatus_Lan;
        private Label label28;
        private Label lblNivel_Bateria;
        private Label label30;
        private Label lblMT_Total;
        private Label label32;
        private Label lblMT_Usada;
        private Label label34;
        private Label label35;
        private Label label36;
        private Label lblDH_Atual;
        private Label lblVer_SB;
        private Label lblVer_Layout;
        private Label label40;
        private Label label41;
        private Label label42;
        private Label lblUltimo_CF;
        private Label lblLista_Inicial;
        private Label lblLista_Final;
        private Label label46;
        private Label lblDH_CFe;
        private Label label48;
        private Label lblDH_Ultima;
        private Label label50;
        private Label label51;
        private Label lblCert_Emissao;
        private Label lblCert_Vencimento;
        private Label label54;
        private Label lblEstado_Operacao;
        private Panel panel2;
        private PictureBox btnClose_picBox;
        private Label label5;
        private PictureBox pictureBox1;
        private Label label3;
        private Label txtCupomEmitida;
        private Label label9;
        private Label txtCupomMemoria;
        private Label label13;
        private Label txtCupomTransmitido;
        /// <summary>
        /// Load writes to Series[0], which is the one doughnut series that InitializeComponent
        /// adds, so removing or reordering series in the designer changes what gets drawn.
        /// </summary>
        private Chart chart1;
        private Label txtMemUsadaPorcent;
        private GroupBox groupBox1;
        /// <summary>
        /// InitializeComponent never assigns this container, so it remains null unless something
        /// else fills it, and Dispose skips it in that case.
        /// </summary>
        private IContainer components = null;

        public FrmStatusOperacional()
        {
            // Builds every control and wires the Load and close handlers; the device is not
            // queried until Load fires.
            InitializeComponent();
        }
        private void btnClose_picBox_Click(object sender, EventArgs e)
        {
            // Setting DialogResult before Close lets a caller using ShowDialog read Cancel. With
            // FormBorderStyle.None there is no title-bar close box, so this click is the only exit
            // provided.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        #region "Carregar Informações do Status do SAT"
        /// <summary>
        /// The status is queried only here, so the dialog shows a snapshot taken when it opened.
        /// </summary>
        private void FrmStatusOperacional_Load(object sender, EventArgs e)
        {
            // Every label depends on this single call, and IsConsulta alone decides between the
            // error view and the data view.
            Tipos.StatusOp _stOperacional = SAT.StatusOperacionalToObj();

            if (!_stOperacional.IsConsulta)
            {
                // Only the form's direct children are listed, but the labels inside panel2 and
                // groupBox1 disappear with their containers. This leaves the form empty apart from
                // the error text.
                foreach (Control C in this.Controls)
                {
                    C.Visible = false;
                }
                // lblNumeroSessao doubles as the error display. It is made visible again after the
                // loop that hid it.
                lblNumeroSessao.Text = _stOperacional.Mensagem;
                var fonte = new Font("Segoe UI", 12, FontStyle.Bold);
                lblNumeroSessao.Font = fonte;
                lblNumeroSessao.ForeColor = Color.Red;
                lblNumeroSessao.Visible = true;
            }
            else
            {
                // The successful path sets the font and color explicitly instead of relying on the
                // designer's 10.5 pt style.
                var fonte = new Font("Segoe UI", 11, FontStyle.Regular);
                lblNumeroSessao.Font = fonte;
                lblNumeroSessao.ForeColor = Color.Black;
                lblNumeroSessao.Text = _stOperacional.NumeroSessao;
                lblEEEEE.Text = _stOperacional.EEEEE;
                lblMensagem.Text = _stOperacional.Mensagem;
                lblCod.Text = _stOperacional.Cod;
                lblMsgSEFAZ.Text = _stOperacional.MsgSEFAZ;
                lblNSerie.Text = _stOperacional.NSerie;
                lblTipo_Lan.Text = _stOperacional.Tipo_Lan;
                lblLan_IP.Text = _stOperacional.Lan_IP;
                lblLan_Mac.Text = _stOperacional.Lan_Mac;
                lblLan_Mask.Text = _stOperacional.Lan_Mask;
                lblLan_GW.Text = _stOperacional.Lan_GW;
                lblLan_Dns_1.Text = _stOperacional.Lan_Dns_1;
                lblLan_DNS_2.Text = _stOperacional.Lan_DNS_2;
                lblStatus_Lan.Text = _stOperacional.Status_Lan;
                lblNivel_Bateria.Text = _stOperacional.Nivel_Bateria;
                lblMT_Total.Text = _stOperacional.MT_Total;
                lblMT_Usada.Text = _stOperacional.MT_Usada;
                // The three date-time fields share one pattern: day first, then month and a
                // four-digit year, followed by a 24-hour time.
                lblDH_Atual.Text = _stOperacional.DH_Atual.ToString("dd/MM/yyyy HH:mm:ss");
                lblVer_SB.Text = _stOperacional.Ver_SB;
                lblVer_Layout.Text = _stOperacional.Ver_Layout;
                lblUltimo_CF.Text = _stOperacional.Ultimo_CF;
                lblLista_Inicial.Text = _stOperacional.Lista_Inicial;
                lblLista_Final.Text = _stOperacional.Lista_Final;
                lblDH_CFe.Text = _stOperacional.DH_CFe.ToString("dd/MM/yyyy HH:mm:ss");
                lblDH_Ultima.Text = _stOperacional.DH_Ultima.ToString("dd/MM/yyyy HH:mm:ss");
                lblCert_Emissao.Text = _stOperacional.Cert_Emissao;
                lblCert_Vencimento.Text = _stOperacional.Cert_Vencimento;
                lblEstado_Operacao.Text = _stOperacional.Estado_Operacao;

                // Any dot in the formatted value becomes a comma for display. If DecToStr yields
                // "45.50", the label reads "45,50 %".
                txtMemUsadaPorcent.Text = $"{Funcoes.DecToStr(_stOperacional.pMemoriaUtilizada, 2).Replace(".", ",")} %";
                // The designer's "000000" and "000" placeholders are replaced by whatever ToString
                // gives, so the shown width follows the value rather than the placeholder.
                txtCupomEmitida.Text = _stOperacional.CFeUltimoEmitido.ToString();
                txtCupomMemoria.Text = _stOperacional.CFeQtdeNaMemoria.ToString();
                txtCupomTransmitido.Text = _stOperacional.CFeUltimoTransmitido.ToString();

                // Clearing first keeps a repeated load from piling more slices onto the doughnut.
                // Slice order follows the AddXY order: transmitted first, then stored.
                chart1.Series[0].Points.Clear();
                // Only these two counts shape the doughnut; the emitted count appears as text but
                // is not charted. For example, 900 transmitted and 100 in memory produce slices of
                // 90% and 10%.
                chart1.Series[0].Points.AddXY("Notas Transmitidas", _stOperacional.CFeUltimoTransmitido);
                chart1.Series[0].Points.AddXY("Notas na Memória", _stOperacional.CFeQtdeNaMemoria);
            }
        }

        /// <summary>
        /// The unit is whatever text is left after the digits are removed. Only the listed gigabyte
        /// spellings, compared in lower case, are multiplied by 1024; any other unit, or none,
        /// passes through unchanged. "2 GB" gives 2048, "512 MB" gives 512.
        /// </summary>
        private Int32 ToMByte(String valor)
        {
            String Num = Funcoes.ExtrairNumero(valor);
            String Unidade = valor.Replace(Num, "").Trim();

            Int32 iRet = 0;
            // Matching is against the whole remaining unit text, so a spelling that is not listed,
            // or one with extra characters after it, falls to the else branch and is not scaled.
            var unidades = new List<String> { "gbyte", "g byte", "gigabyte", "giga byte", "gb" };

            // ToLower makes "GB", "Gb" and "gb" all match. "2GB" with no space also works, because
            // Replace removes the "2" and leaves "GB".
            if (unidades.Contains(Unidade.ToLower()))
                iRet = Funcoes.StrToInt(Num) * 1024;
            else
                iRet = Funcoes.StrToInt(Num);

            return iRet;
        }

        /// <summary>
        /// Takes the six digits at zero-based offset 31 of the key's digits. With fewer than 37
        /// digits, Substring throws and the empty catch returns 0. A failed parse also leaves 0.
        /// </summary>
        private Int32 ChaveToNumCFe(string chave)
        {
            Int32 sRet = 0;
            try
            {
                // Non-digits are stripped first, so offset 31 counts digits only; separators or a
                // text prefix in the key do not shift the position.
                chave = Funcoes.ExtrairNumero(chave);
                chave = chave.Substring(31, 6);

                 // The bool result is ignored because TryParse already sets sRet to 0 on failure.
                 // For a 44-digit key, the digits at indices 31 to 36 are parsed, so "000123"
                 // yields 123.
                 Int32.TryParse(chave, out sRet);
            }
            catch
            { }
    

            return sRet;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // disposing is true only for an explicit Dispose call, so the finalizer path leaves
            // managed components alone and only the base class cleans up.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// SuspendLayout and BeginInit defer layout and chart initialization until every property
        /// is set. Which container each control is added to matters to Load's hide loop: groupBox1
        /// holds the network labels, panel2 holds the title and close button, and everything else
        /// sits directly on the form.
        /// </summary>
        private void InitializeComponent()
        {
            ChartArea chartArea1 = new ChartArea();
            Legend legend1 = new Legend();
            Series series1 = new Series();
            this.label1 = new Label();
            this.lblNumeroSessao = new Label();
            this.label2 = new Label();
            this.lblEEEEE = new Label();
            this.label4 = new Label();
            this.lblMensagem = new Label();
            this.label6 = new Label();
            this.lblCod = new Label();
            this.label8 = new Label();
            this.lblMsgSEFAZ = new Label();
            this.label10 = new Label();
            this.lblNSerie = new Label();
            this.label12 = new Label();
            this.lblTipo_Lan = new Label();
            this.label14 = new Label();
            this.lblLan_IP = new Label();
            this.label16 = new Label();
            this.lblLan_Mac = new Label();
            this.label18 = new Label();
            this.lblLan_Mask = new Label();
            this.label20 = new Label();
            this.lblLan_GW = new Label();
            this.label22 = new Label();
            this.lblLan_Dns_1 = new Label();
            this.label24 = new Label();
            this.lblLan_DNS_2 = new Label();
            this.label26 = new Label();
            this.lblStatus_Lan = new Label();
            this.label28 = new Label();
            this.lblNivel_Bateria = new Label();
            this.label30 = new Label();
            this.lblMT_Total = new Label();
            this.label32 = new Label();
            this.lblMT_Usada = new Label();
            this.label34 = new Label();
            this.label35 = new Label();
            this.label36 = new Label();
            this.lblDH_Atual = new Label();
            this.lblVer_SB = new Label();
            this.lblVer_Layout = new Label();
            this.label40 = new Label();
            this.label41 = new Label();
            this.label42 = new Label();
            this.lblUltimo_CF = new Label();
            this.lblLista_Inicial = new Label();
            this.lblLista_Final = new Label();
            this.label46 = new Label();
            this.lblDH_CFe = new Label();
            this.label48 = new Label();
            this.lblDH_Ultima = new Label();
            this.label50 = new Label();
            this.label51 = new Label();
            this.lblCert_Emissao = new Label();
            this.lblCert_Vencimento = new Label();
            this.label54 = new Label();
            this.lblEstado_Operacao = new Label();
            this.panel2 = new Panel();
            this.btnClose_picBox = new PictureBox();
            this.label5 = new Label();
            this.pictureBox1 = new PictureBox();
            this.label3 = new Label();
            this.txtCupomEmitida = new Label();
            this.label9 = new Label();
            this.txtCupomMemoria = new Label();
            this.label13 = new Label();
            this.txtCupomTransmitido = new Label();
            this.chart1 = new Chart();
            this.txtMemUsadaPorcent = new Label();
            this.groupBox1 = new GroupBox();
            this.panel2.SuspendLayout();
            ((ISupportInitialize)(this.btnClose_picBox)).BeginInit();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((ISupportInitialize)(this.chart1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(44, 84);
            this.label1.Name = "label1";
            this.label1.Size = new Size(65, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "Nº Sessão :";
            // 
            // lblNumeroSessao
            // 
            this.lblNumeroSessao.AutoSize = true;
            this.lblNumeroSessao.Font = new Font("Segoe UI", 10.5F);
            this.lblNumeroSessao.Location = new Point(110, 82);
            this.lblNumeroSessao.Name = "lblNumeroSessao";
            this.lblNumeroSessao.Size = new Size(12, 19);
            this.lblNumeroSessao.TabIndex = 1;
            this.lblNumeroSessao.Text = ".";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new Point(66, 108);
            this.label2.Name = "label2";
            this.label2.Size = new Size(43, 15);
            this.label2.TabIndex = 0;
            this.label2.Text = "EEEEE :";
            // 
            // lblEEEEE
            // 
            this.lblEEEEE.AutoSize = true;
            this.lblEEEEE.Font = new Font("Segoe UI", 10.5F);
            this.lblEEEEE.Location = new Point(110, 106);
            this.lblEEEEE.Name = "lblEEEEE";
            this.lblEEEEE.Size = new Size(12, 19);
            this.lblEEEEE.TabIndex = 1;
            this.lblEEEEE.Text = ".";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new Point(37, 204);
            this.label4.Name = "label4";
            this.label4.Size = new Size(72, 15);
            this.label4.TabIndex = 0;
            this.label4.Text = "Mensagem :";
            // 
            // lblMensagem
            // 
            this.lblMensagem.AutoSize = true;
            this.lblMensagem.Font = new Font("Segoe UI", 10.5F);
            this.lblMensagem.Location = new Point(113, 202);
            this.lblMensagem.Name = "lblMensagem";
            this.lblMensagem.Size = new Size(12, 19);
            this.lblMensagem.TabIndex = 1;
            this.lblMensagem.Text = ".";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new Point(74, 132);
            this.label6.Name = "label6";
            this.label6.Size = new Size(35, 15);
            this.label6.TabIndex = 0;
            this.label6.Text = "Cod :";
            // 
            // lblCod
            // 
            this.lblCod.AutoSize = true;
            this.lblCod.Font = new Font("Segoe UI", 10.5F);
            this.lblCod.Location = new Point(110, 130);
            this.lblCod.Name = "lblCod";
            this.lblCod.Size = new Size(12, 19);
            this.lblCod.TabIndex = 1;
            this.lblCod.Text = ".";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new Point(1, 252);
            this.label8.Name = "label8";
            this.label8.Size = new Size(108, 15);
            this.label8.TabIndex = 0;
            this.label8.Text = "Mensagem SEFAZ :";
            // 
            // lblMsgSEFAZ
            // 
            this.lblMsgSEFAZ.Font = new Font("Segoe UI", 10.5F);
            this.lblMsgSEFAZ.Location = new Point(110, 250);
            this.lblMsgSEFAZ.Name = "lblMsgSEFAZ";
            this.lblMsgSEFAZ.Size = new Size(245, 44);
            this.lblMsgSEFAZ.TabIndex = 1;
            this.lblMsgSEFAZ.Text = ".";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label10.Location = new Point(54, 156);
            this.label10.Name = "label10";
            this.label10.Size = new Size(55, 15);
            this.label10.TabIndex = 0;
            this.label10.Text = "Nº Série :";
            // 
            // lblNSerie
            // 
            this.lblNSerie.AutoSize = true;
            this.lblNSerie.Font = new Font("Segoe UI", 10.5F);
            this.lblNSerie.Location = new Point(110, 154);
            this.lblNSerie.Name = "lblNSerie";
            this.lblNSerie.Size = new Size(12, 19);
            this.lblNSerie.TabIndex = 1;
            this.lblNSerie.Text = ".";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label12.Location = new Point(28, 28);
            this.label12.Name = "label12";
            this.label12.Size = new Size(34, 15);
            this.label12.TabIndex = 0;
            this.label12.Text = "Tipo:";
            // 
            // lblTipo_Lan
            // 
            this.lblTipo_Lan.AutoSize = true;
            this.lblTipo_Lan.Font = new Font("Segoe UI", 10.5F);
            this.lblTipo_Lan.Location = new Point(64, 26);
            this.lblTipo_Lan.Name = "lblTipo_Lan";
            this.lblTipo_Lan.Size = new Size(12, 19);
            this.lblTipo_Lan.TabIndex = 1;
            this.lblTipo_Lan.Text = ".";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label14.Location = new Point(39, 54);
            this.label14.Name = "label14";
            this.label14.Size = new Size(23, 15);
            this.label14.TabIndex = 0;
            this.label14.Text = "IP :";
            // 
            // lblLan_IP
            // 
            this.lblLan_IP.AutoSize = true;
            this.lblLan_IP.Font = new Font("Segoe UI", 10.5F);
            this.lblLan_IP.Location = new Point(64, 52);
            this.lblLan_IP.Name = "lblLan_IP";
            this.lblLan_IP.Size = new Size(12, 19);
            this.lblLan_IP.TabIndex = 1;
            this.lblLan_IP.Text = ".";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label16.Location = new Point(22, 80);
            this.label16.Name = "label16";
            this.label16.Size = new Size(40, 15);
            this.label16.TabIndex = 0;
            this.label16.Text = "MAC :";
            // 
            // lblLan_Mac
            // 
            this.lblLan_Mac.AutoSize = true;
            this.lblLan_Mac.Font = new Font("Segoe UI", 10.5F);
            this.lblLan_Mac.Location = new Point(64, 78);
            this.lblLan_Mac.Name = "lblLan_Mac";
            this.lblLan_Mac.Size = new Size(12, 19);
            this.lblLan_Mac.TabIndex = 1;
            this.lblLan_Mac.Text = ".";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label18.Location = new Point(5, 106);
            this.label18.Name = "label18";
            this.label18.Size = new Size(57, 15);
            this.label18.TabIndex = 0;
            this.label18.Text = "Máscara :";
            // 
            // lblLan_Mask
            // 
            this.lblLan_Mask.AutoSize = true;
            this.lblLan_Mask.Font = new Font("Segoe UI", 10.5F);
            this.lblLan_Mask.Location = new Point(64, 104);
            this.lblLan_Mask.Name = "lblLan_Mask";
            this.lblLan_Mask.Size = new Size(12, 19);
            this.lblLan_Mask.TabIndex = 1;
            this.lblLan_Mask.Text = ".";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label20.Location = new Point(4, 130);
            this.label20.Name = "label20";
            this.label20.Size = new Size(58, 15);
            this.label20.TabIndex = 0;
            this.label20.Text = "Gateway :";
            // 
            // lblLan_GW
            // 
            this.lblLan_GW.AutoSize = true;
            this.lblLan_GW.Font = new Font("Segoe UI", 10.5F);
            this.lblLan_GW.Location = new Point(64, 128);
            this.lblLan_GW.Name = "lblLan_GW";
            this.lblLan_GW.Size = new Size(12, 19);
            this.lblLan_GW.TabIndex = 1;
            this.lblLan_GW.Text = ".";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label22.Location = new Point(12, 156);
            this.label22.Name = "label22";
            this.label22.Size = new Size(50, 15);
            this.label22.TabIndex = 0;
            this.label22.Text = "DNS 1º :";
            // 
            // lblLan_Dns_1
            // 
            this.lblLan_Dns_1.AutoSize = true;
            this.lblLan_Dns_1.Font = new Font("Segoe UI", 10.5F);
            this.lblLan_Dns_1.Location = new Point(64, 154);
            this.lblLan_Dns_1.Name = "lblLan_Dns_1";
            this.lblLan_Dns_1.Size = new Size(12, 19);
            this.lblLan_Dns_1.TabIndex = 1;
            this.lblLan_Dns_1.Text = ".";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label24.Location = new Point(12, 182);
            this.label24.Name = "label24";
            this.label24.Size = new Size(50, 15);
            this.label24.TabIndex = 0;
            this.label24.Text = "DNS 2º :";
            // 
            // lblLan_DNS_2
            // 
            this.lblLan_DNS_2.AutoSize = true;
            this.lblLan_DNS_2.Font = new Font("Segoe UI", 10.5F);
            this.lblLan_DNS_2.Location = new Point(64, 180);
            this.lblLan_DNS_2.Name = "lblLan_DNS_2";
            this.lblLan_DNS_2.Size = new Size(12, 19);
            this.lblLan_DNS_2.TabIndex = 1;
            this.lblLan_DNS_2.Text = ".";
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label26.Location = new Point(152, 30);
            this.label26.Name = "label26";
            this.label26.Size = new Size(45, 15);
            this.label26.TabIndex = 0;
            this.label26.Text = "Status :";
            // 
            // lblStatus_Lan
            // 
            this.lblStatus_Lan.AutoSize = true;
            this.lblStatus_Lan.Font = new Font("Segoe UI", 10.5F);
            this.lblStatus_Lan.Location = new Point(199, 28);
            this.lblStatus_Lan.Name = "lblStatus_Lan";
            this.lblStatus_Lan.Size = new Size(12, 19);
            this.lblStatus_Lan.TabIndex = 1;
            this.lblStatus_Lan.Text = ".";
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label28.Location = new Point(30, 180);
            this.label28.Name = "label28";
            this.label28.Size = new Size(79, 15);
            this.label28.TabIndex = 0;
            this.label28.Text = "Nível Bateria :";
            // 
            // lblNivel_Bateria
            // 
            this.lblNivel_Bateria.AutoSize = true;
            this.lblNivel_Bateria.Font = new Font("Segoe UI", 10.5F);
            this.lblNivel_Bateria.Location = new Point(110, 178);
            this.lblNivel_Bateria.Name = "lblNivel_Bateria";
            this.lblNivel_Bateria.Size = new Size(12, 19);
            this.lblNivel_Bateria.TabIndex = 1;
            this.lblNivel_Bateria.Text = ".";
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Font = new Font("Segoe UI", 9F);
            this.label30.Location = new Point(405, 58);
            this.label30.Name = "label30";
            this.label30.Size = new Size(73, 15);
            this.label30.TabIndex = 0;
            this.label30.Text = "MT_TOTAL :";
            // 
            // lblMT_Total
            // 
            this.lblMT_Total.AutoSize = true;
            this.lblMT_Total.Font = new Font("Segoe UI", 10.5F);
            this.lblMT_Total.Location = new Point(478, 56);
            this.lblMT_Total.Name = "lblMT_Total";
            this.lblMT_Total.Size = new Size(12, 19);
            this.lblMT_Total.TabIndex = 1;
            this.lblMT_Total.Text = ".";
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Font = new Font("Segoe UI", 9F);
            this.label32.Location = new Point(404, 83);
            this.label32.Name = "label32";
            this.label32.Size = new Size(74, 15);
            this.label32.TabIndex = 0;
            this.label32.Text = "MT_USADA :";
            // 
            // lblMT_Usada
            // 
            this.lblMT_Usada.AutoSize = true;
            this.lblMT_Usada.Font = new Font("Segoe UI", 10.5F);
            this.lblMT_Usada.Location = new Point(478, 81);
            this.lblMT_Usada.Name = "lblMT_Usada";
            this.lblMT_Usada.Size = new Size(12, 19);
            this.lblMT_Usada.TabIndex = 1;
            this.lblMT_Usada.Text = ".";
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.Font = new Font("Segoe UI", 9F);
            this.label34.Location = new Point(6, 60);
            this.label34.Name = "label34";
            this.label34.Size = new Size(103, 15);
            this.label34.TabIndex = 0;
            this.label34.Text = "Data HoraATUAL :";
            // 
            // label35
            // 
            this.label35.AutoSize = true;
            this.label35.Font = new Font("Segoe UI", 9F);
            this.label35.Location = new Point(427, 133);
            this.label35.Name = "label35";
            this.label35.Size = new Size(51, 15);
            this.label35.TabIndex = 0;
            this.label35.Text = "VER_SB :";
            // 
            // label36
            // 
            this.label36.AutoSize = true;
            this.label36.Font = new Font("Segoe UI", 9F);
            this.label36.Location = new Point(395, 158);
            this.label36.Name = "label36";
            this.label36.Size = new Size(83, 15);
            this.label36.TabIndex = 0;
            this.label36.Text = "VER_LAYOUT :";
            // 
            // lblDH_Atual
            // 
            this.lblDH_Atual.AutoSize = true;
            this.lblDH_Atual.Font = new Font("Segoe UI", 10.5F);
            this.lblDH_Atual.Location = new Point(109, 58);
            this.lblDH_Atual.Name = "lblDH_Atual";
            this.lblDH_Atual.Size = new Size(12, 19);
            this.lblDH_Atual.TabIndex = 1;
            this.lblDH_Atual.Text = ".";
            // 
            // lblVer_SB
            // 
            this.lblVer_SB.AutoSize = true;
            this.lblVer_SB.Font = new Font("Segoe UI", 10.5F);
            this.lblVer_SB.Location = new Point(478, 131);
            this.lblVer_SB.Name = "lblVer_SB";
            this.lblVer_SB.Size = new Size(12, 19);
            this.lblVer_SB.TabIndex = 1;
            this.lblVer_SB.Text = ".";
            // 
            // lblVer_Layout
            // 
            this.lblVer_Layout.AutoSize = true;
            this.lblVer_Layout.Font = new Font("Segoe UI", 10.5F);
            this.lblVer_Layout.Location = new Point(478, 156);
            this.lblVer_Layout.Name = "lblVer_Layout";
            this.lblVer_Layout.Size = new Size(12, 19);
            this.lblVer_Layout.TabIndex = 1;
            this.lblVer_Layout.Text = ".";
            // 
            // label40
            // 
            this.label40.AutoSize = true;
            this.label40.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label40.Location = new Point(388, 108);
            this.label40.Name = "label40";
            this.label40.Size = new Size(90, 15);
            this.label40.TabIndex = 0;
            this.label40.Text = "Último Emitido:";
            // 
            // label41
            // 
            this.label41.AutoSize = true;
            this.label41.Font = new Font("Segoe UI", 9F);
            this.label41.Location = new Point(390, 183);
            this.label41.Name = "label41";
            this.label41.Size = new Size(88, 15);
            this.label41.TabIndex = 0;
            this.label41.Text = "LISTA_INICIAL :";
            // 
            // label42
            // 
            this.label42.AutoSize = true;
            this.label42.Font = new Font("Segoe UI", 9F);
            this.label42.Location = new Point(398, 208);
            this.label42.Name = "label42";
            this.label42.Size = new Size(80, 15);
            this.label42.TabIndex = 0;
            this.label42.Text = "LISTA_FINAL :";
            // 
            // lblUltimo_CF
            // 
            this.lblUltimo_CF.AutoSize = true;
            this.lblUltimo_CF.Font = new Font("Segoe UI", 10.5F);
            this.lblUltimo_CF.Location = new Point(481, 106);
            this.lblUltimo_CF.Name = "lblUltimo_CF";
            this.lblUltimo_CF.Size = new Size(12, 19);
            this.lblUltimo_CF.TabIndex = 1;
            this.lblUltimo_CF.Text = ".";
            // 
            // lblLista_Inicial
            // 
            this.lblLista_Inicial.AutoSize = true;
            this.lblLista_Inicial.Font = new Font("Segoe UI", 10.5F);
            this.lblLista_Inicial.Location = new Point(478, 181);
            this.lblLista_Inicial.Name = "lblLista_Inicial";
            this.lblLista_Inicial.Size = new Size(12, 19);
            this.lblLista_Inicial.TabIndex = 1;
            this.lblLista_Inicial.Text = ".";
            // 
            // lblLista_Final
            // 
            this.lblLista_Final.AutoSize = true;
            this.lblLista_Final.Font = new Font("Segoe UI", 10.5F);
            this.lblLista_Final.Location = new Point(478, 206);
            this.lblLista_Final.Name = "lblLista_Final";
            this.lblLista_Final.Size = new Size(12, 19);
            this.lblLista_Final.TabIndex = 1;
            this.lblLista_Final.Text = ".";
            // 
            // label46
            // 
            this.label46.AutoSize = true;
            this.label46.Font = new Font("Segoe UI", 9F);
            this.label46.Location = new Point(423, 233);
            this.label46.Name = "label46";
            this.label46.Size = new Size(55, 15);
            this.label46.TabIndex = 0;
            this.label46.Text = "DH_CFe :";
            // 
            // lblDH_CFe
            // 
            this.lblDH_CFe.AutoSize = true;
            this.lblDH_CFe.Font = new Font("Segoe UI", 10.5F);
            this.lblDH_CFe.Location = new Point(478, 231);
            this.lblDH_CFe.Name = "lblDH_CFe";
            this.lblDH_CFe.Size = new Size(12, 19);
            this.lblDH_CFe.TabIndex = 1;
            this.lblDH_CFe.Text = ".";
            // 
            // label48
            // 
            this.label48.AutoSize = true;
            this.label48.Font = new Font("Segoe UI", 9F);
            this.label48.Location = new Point(400, 258);
            this.label48.Name = "label48";
            this.label48.Size = new Size(78, 15);
            this.label48.TabIndex = 0;
            this.label48.Text = "DH_ULTIMA :";
            // 
            // lblDH_Ultima
            // 
            this.lblDH_Ultima.AutoSize = true;
            this.lblDH_Ultima.Font = new Font("Segoe UI", 10.5F);
            this.lblDH_Ultima.Location = new Point(478, 256);
            this.lblDH_Ultima.Name = "lblDH_Ultima";
            this.lblDH_Ultima.Size = new Size(12, 19);
            this.lblDH_Ultima.TabIndex = 1;
            this.lblDH_Ultima.Text = ".";
            // 
            // label50
            // 
            this.label50.AutoSize = true;
            this.label50.Font = new Font("Segoe UI", 9F);
            this.label50.Location = new Point(383, 283);
            this.label50.Name = "label50";
            this.label50.Size = new Size(95, 15);
            this.label50.TabIndex = 0;
            this.label50.Text = "CERT_EMISSAO :";
            // 
            // label51
            // 
            this.label51.AutoSize = true;
            this.label51.Font = new Font("Segoe UI", 9F);
            this.label51.Location = new Point(357, 308);
            this.label51.Name = "label51";
            this.label51.Size = new Size(121, 15);
            this.label51.TabIndex = 0;
            this.label51.Text = "CERT_VENCIMENTO :";
            // 
            // lblCert_Emissao
            // 
            this.lblCert_Emissao.AutoSize = true;
            this.lblCert_Emissao.Font = new Font("Segoe UI", 10.5F);
            this.lblCert_Emissao.Location = new Point(478, 281);
            this.lblCert_Emissao.Name = "lblCert_Emissao";
            this.lblCert_Emissao.Size = new Size(12, 19);
            this.lblCert_Emissao.TabIndex = 1;
            this.lblCert_Emissao.Text = ".";
            // 
            // lblCert_Vencimento
            // 
            this.lblCert_Vencimento.AutoSize = true;
            this.lblCert_Vencimento.Font = new Font("Segoe UI", 10.5F);
            this.lblCert_Vencimento.Location = new Point(478, 306);
            this.lblCert_Vencimento.Name = "lblCert_Vencimento";
            this.lblCert_Vencimento.Size = new Size(12, 19);
            this.lblCert_Vencimento.TabIndex = 1;
            this.lblCert_Vencimento.Text = ".";
            // 
            // label54
            // 
            this.label54.AutoSize = true;
            this.label54.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label54.Location = new Point(9, 228);
            this.label54.Name = "label54";
            this.label54.Size = new Size(100, 15);
            this.label54.TabIndex = 0;
            this.label54.Text = "EST. OPERACAO :";
            // 
            // lblEstado_Operacao
            // 
            this.lblEstado_Operacao.AutoSize = true;
            this.lblEstado_Operacao.Font = new Font("Segoe UI", 10.5F);
            this.lblEstado_Operacao.Location = new Point(113, 226);
            this.lblEstado_Operacao.Name = "lblEstado_Operacao";
            this.lblEstado_Operacao.Size = new Size(12, 19);
            this.lblEstado_Operacao.TabIndex = 1;
            this.lblEstado_Operacao.Text = ".";
            // 
            // panel2
            // 
            this.panel2.BackColor = Color.FromArgb(0, 122, 204);
            this.panel2.Controls.Add(this.btnClose_picBox);
            this.panel2.Controls.Add(this.label5);
            this.panel2.Controls.Add(this.pictureBox1);
            this.panel2.Dock = DockStyle.Top;
            this.panel2.Location = new Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(833, 50);
            this.panel2.TabIndex = 24;
            // 
            // btnClose_picBox
            // 
            this.btnClose_picBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnClose_picBox.BackgroundImage = SATMonitor.Properties.Resources.ic_action_cancel;
            this.btnClose_picBox.BackgroundImageLayout = ImageLayout.Zoom;
            this.btnClose_picBox.Location = new Point(803, 0);
            this.btnClose_picBox.Name = "btnClose_picBox";
            this.btnClose_picBox.Size = new Size(30, 30);
            this.btnClose_picBox.TabIndex = 23;
            this.btnClose_picBox.TabStop = false;
            this.btnClose_picBox.Click += new EventHandler(this.btnClose_picBox_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new Font("Segoe Print", 18F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = Color.FromArgb(204, 228, 245);
            this.label5.Location = new Point(79, 1);
            this.label5.Name = "label5";
            this.label5.Size = new Size(373, 42);
            this.label5.TabIndex = 6;
            this.label5.Text = "Consultar Status Operacional";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = SATMonitor.Properties.Resources.ic_action_refresh1;
            this.pictureBox1.BackgroundImageLayout = ImageLayout.Zoom;
            this.pictureBox1.Location = new Point(23, -2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(55, 51);
            this.pictureBox1.TabIndex = 7;
            this.pictureBox1.TabStop = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Segoe UI", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new Point(322, 479);
            this.label3.Name = "label3";
            this.label3.Size = new Size(70, 20);
            this.label3.TabIndex = 25;
            this.label3.Text = "Emitidos:";
            // 
            // txtCupomEmitida
            // 
            this.txtCupomEmitida.AutoSize = true;
            this.txtCupomEmitida.Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.txtCupomEmitida.ForeColor = Color.FromArgb(0, 122, 204);
            this.txtCupomEmitida.Location = new Point(387, 479);
            this.txtCupomEmitida.Name = "txtCupomEmitida";
            this.txtCupomEmitida.Size = new Size(64, 21);
            this.txtCupomEmitida.TabIndex = 25;
            this.txtCupomEmitida.Text = "000000";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new Font("Segoe UI", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new Point(616, 479);
            this.label9.Name = "label9";
            this.label9.Size = new Size(97, 20);
            this.label9.TabIndex = 25;
            this.label9.Text = "Em memória:";
            // 
            // txtCupomMemoria
            // 
            this.txtCupomMemoria.AutoSize = true;
            this.txtCupomMemoria.Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.txtCupomMemoria.ForeColor = Color.FromArgb(0, 122, 204);
            this.txtCupomMemoria.Location = new Point(708, 478);
            this.txtCupomMemoria.Name = "txtCupomMemoria";
            this.txtCupomMemoria.Size = new Size(37, 21);
            this.txtCupomMemoria.TabIndex = 25;
            this.txtCupomMemoria.Text = "000";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new Font("Segoe UI", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label13.Location = new Point(461, 479);
            this.label13.Name = "label13";
            this.label13.Size = new Size(92, 20);
            this.label13.TabIndex = 25;
            this.label13.Text = "Tansmitidos:";
            // 
            // txtCupomTransmitido
            // 
            this.txtCupomTransmitido.AutoSize = true;
            this.txtCupomTransmitido.Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.txtCupomTransmitido.ForeColor = Color.FromArgb(0, 122, 204);
            this.txtCupomTransmitido.Location = new Point(550, 479);
            this.txtCupomTransmitido.Name = "txtCupomTransmitido";
            this.txtCupomTransmitido.Size = new Size(64, 21);
            this.txtCupomTransmitido.TabIndex = 25;
            this.txtCupomTransmitido.Text = "000000";
            // 
            // chart1
            // 
            this.chart1.BackColor = SystemColors.Control;
            this.chart1.BorderlineColor = SystemColors.Control;
            this.chart1.BorderSkin.BackColor = SystemColors.Control;
            this.chart1.BorderSkin.PageColor = SystemColors.Control;
            chartArea1.Area3DStyle.Enable3D = true;
            chartArea1.Area3DStyle.Inclination = 45;
            chartArea1.Area3DStyle.Rotation = 75;
            chartArea1.BackColor = SystemColors.Control;
            chartArea1.Name = "ChartArea1";
            this.chart1.ChartAreas.Add(chartArea1);
            legend1.BackColor = SystemColors.Control;
            legend1.Name = "Legend1";
            this.chart1.Legends.Add(legend1);
            this.chart1.Location = new Point(360, 330);
            this.chart1.Name = "chart1";
            this.chart1.Palette = ChartColorPalette.BrightPastel;
            series1.ChartArea = "ChartArea1";
            series1.ChartType = SeriesChartType.Doughnut;
            series1.Color = SystemColors.Control;
            series1.Legend = "Legend1";
            series1.MarkerColor = SystemColors.Control;
            series1.Name = "Series1";
            this.chart1.Series.Add(series1);
            this.chart1.Size = new Size(294, 171);
            this.chart1.TabIndex = 26;
            this.chart1.Text = "chart1";
            this.chart1.TextAntiAliasingQuality = TextAntiAliasingQuality.Normal;
            // 
            // txtMemUsadaPorcent
            // 
            this.txtMemUsadaPorcent.AutoSize = true;
            this.txtMemUsadaPorcent.Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.txtMemUsadaPorcent.ForeColor = Color.FromArgb(0, 122, 204);
            this.txtMemUsadaPorcent.Location = new Point(549, 80);
            this.txtMemUsadaPorcent.Name = "txtMemUsadaPorcent";
            this.txtMemUsadaPorcent.Size = new Size(33, 21);
            this.txtMemUsadaPorcent.TabIndex = 27;
            this.txtMemUsadaPorcent.Text = "0%";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Controls.Add(this.label16);
            this.groupBox1.Controls.Add(this.label18);
            this.groupBox1.Controls.Add(this.label20);
            this.groupBox1.Controls.Add(this.label22);
            this.groupBox1.Controls.Add(this.label24);
            this.groupBox1.Controls.Add(this.label26);
            this.groupBox1.Controls.Add(this.lblTipo_Lan);
            this.groupBox1.Controls.Add(this.lblLan_IP);
            this.groupBox1.Controls.Add(this.lblLan_Mac);
            this.groupBox1.Controls.Add(this.lblLan_Mask);
            this.groupBox1.Controls.Add(this.lblLan_GW);
            this.groupBox1.Controls.Add(this.lblLan_Dns_1);
            this.groupBox1.Controls.Add(this.lblLan_DNS_2);
            this.groupBox1.Controls.Add(this.lblStatus_Lan);
            this.groupBox1.Location = new Point(8, 292);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(283, 208);
            this.groupBox1.TabIndex = 28;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Configurações de Rede";
            // 
            // FrmStatusOperacional
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.ClientSize = new Size(833, 505);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.txtMemUsadaPorcent);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.txtCupomTransmitido);
            this.Controls.Add(this.txtCupomMemoria);
            this.Controls.Add(this.txtCupomEmitida);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.lblCert_Vencimento);
            this.Controls.Add(this.lblDH_Ultima);
            this.Controls.Add(this.lblEstado_Operacao);
            this.Controls.Add(this.lblCert_Emissao);
            this.Controls.Add(this.lblDH_CFe);
            this.Controls.Add(this.lblLista_Final);
            this.Controls.Add(this.lblVer_Layout);
            this.Controls.Add(this.lblMT_Usada);
            this.Controls.Add(this.lblLista_Inicial);
            this.Controls.Add(this.lblVer_SB);
            this.Controls.Add(this.lblMT_Total);
            this.Controls.Add(this.lblUltimo_CF);
            this.Controls.Add(this.lblDH_Atual);
            this.Controls.Add(this.lblNivel_Bateria);
            this.Controls.Add(this.label54);
            this.Controls.Add(this.label51);
            this.Controls.Add(this.label50);
            this.Controls.Add(this.label48);
            this.Controls.Add(this.label46);
            this.Controls.Add(this.label42);
            this.Controls.Add(this.label36);
            this.Controls.Add(this.label32);
            this.Controls.Add(this.label41);
            this.Controls.Add(this.label35);
            this.Controls.Add(this.label30);
            this.Controls.Add(this.label40);
            this.Controls.Add(this.label34);
            this.Controls.Add(this.label28);
            this.Controls.Add(this.lblNSerie);
            this.Controls.Add(this.lblMsgSEFAZ);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.lblCod);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.lblMensagem);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lblEEEEE);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblNumeroSessao);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.chart1);
            this.Font = new Font("Segoe UI", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Margin = new Padding(4, 5, 4, 5);
            this.Name = "FrmStatusOperacional";
            this.Text = "..:: Status Operacional";
            this.Load += new EventHandler(this.FrmStatusOperacional_Load);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((ISupportInitialize)(this.btnClose_picBox)).EndInit();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            ((ISupportInitialize)(this.chart1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
