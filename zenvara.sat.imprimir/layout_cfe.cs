/*
 * Collects the content of one fiscal coupon receipt and draws it onto a printed or previewed page.
 * Callers first fill it through the Add methods: header, extract, customer and key lines, item
 * records, totals and payment rows, observations and the barcode and QR images. PrintTicket then
 * builds a PrintDocument whose PrintPage handler draws the sections top to bottom. The drawing
 * methods share the page Graphics, the scratch line and a vertical cursor kept in y, ytmp and
 * imageHeight, which YPosicao_vertical advances once per drawn line. The constructor's flag picks
 * the sale layout or the cancellation layout. After a real (non-preview) print the handler
 * disposes the images, so all Add calls belong before PrintTicket.
 */
using System;
using System.IO;
using System.Data;
using System.Linq;
using System.Data.OleDb;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using zenvara.sat.uteis;


namespace zenvara.sat.imprimir
{
    /// <summary>
    /// Each instance holds one receipt's content plus the drawing state of the page being rendered,
    /// so one instance serves one receipt.
    /// </summary>
    public class layout_cfe
    {
        #region Propriedades

        /// <summary>
        /// Drawn by DrawQRCode at the end of the sale footer, and also printed in the cancellation
        /// layout because that layout reuses Draw_rodape.
        /// </summary>
        public System.Drawing.Image QRCode
        {
            get { return qrCode; }
            set { qrCode = value; }
        }

        public System.Drawing.Image Barras
        {
            get { return barras; }
            set { barras = value; }
        }

        public System.Drawing.Image QRCodeCanc
        {
            get { return qrCodecanc; }
            set { qrCodecanc = value; }
        }

        public System.Drawing.Image BarrasCanc
        {
            get { return barrascanc; }
            set { barrascanc = value; }
        }

        /// <summary>
        /// When set, the header is drawn as this image plus word-wrapped text at 20 mm. When null,
        /// the header lines are drawn centred instead.
        /// </summary>
        public System.Drawing.Image HeaderImage
        {
            get { return headerImage; }
            set { if (!Object.ReferenceEquals(headerImage, value)) headerImage = value; }
        }

        /// <summary>
        /// Chunk length used to split long header-text and customer lines, and the number of
        /// hyphens LinhaSeparadora builds. It defaults to 74.
        /// </summary>
        public int MaxChar
        {
            get { return maxChar; }
            set { if (value != maxChar) maxChar = value; }
        }

        #endregion

        #region VAriaveis Globais


        private System.Drawing.Image qrCode;
        private System.Drawing.Image barras;
        private System.Drawing.Image qrCodecanc;
        private System.Drawing.Image barrascanc;
        /// <summary>
        /// Header lines in insertion order. A line containing "&lt;b&gt;" gets the bold Courier New
        /// font in the text header, and the marker is removed before drawing.
        /// </summary>
        private ArrayList linha_Cabecalho = new ArrayList();
        private ArrayList linha_extrato = new ArrayList();
        /// <summary>
        /// Customer lines, each right-padded to at least 40 characters by AddLinhalinha_Cliente.
        /// </summary>
        private ArrayList linha_cliente = new ArrayList();
        /// <summary>
        /// Item records read by Draw_Itens or Draw_ItensTest. Their string fields such as qCom,
        /// vUnCom and vProd are parsed or padded there.
        /// </summary>
        private List<CfeRecepcao.envCFeCFeInfCFeDet> itens = new List<CfeRecepcao.envCFeCFeInfCFeDet>();
        private ArrayList linha_Pgto = new ArrayList();
        private List<string> linha_obs = new List<string>();
        /// <summary>
        /// A single line that is printed above the date in both footers; each AddLinhaSAT call
        /// replaces it.
        /// </summary>
        private string linha_SAT;
        private string linha_cancelamento = "DADOS DO CUPOM FISCAL ELETRONICO DE CANCELAMENTO";
        private string linha_data;
        private string linha_dataCanc;
        /// <summary>
        /// Access-key lines, each drawn centred in medium bold in the sale footer.
        /// </summary>
        private ArrayList linha_ChaveCfe = new ArrayList();
        private ArrayList linha_ChaveCfeCanc = new ArrayList();
        /// <summary>
        /// True selects Draw_CUPOMCANC instead of Draw_CUPOM for every page rendered by this
        /// instance.
        /// </summary>
        private bool bCanc;
        private Image headerImage = null;
        private int count = 0;
        private int maxChar = 74;
        /// <summary>
        /// Extra vertical space left by the last drawn image. The next YPosicao_vertical call adds
        /// it to the cursor and then clears it.
        /// </summary>
        private float imageHeight = 0;
        private int cabecHeight = 0;
        /// <summary>
        /// X origin for left-aligned text. Many methods set it to 0 again, and no shown code gives
        /// it another value.
        /// </summary>
        private float leftMargin = 0;
        /// <summary>
        /// Offset added to the cursor only on the first line of a page; with 0 the first line lands
        /// at 0.15.
        /// </summary>
        private float topMargin = 0;
        /// <summary>
        /// Rows hold a trimmed label and a value string, drawn in insertion order by Draw_Pgto.
        /// </summary>
        private DataTable dtPgto;
        /// <summary>
        /// Same two-column layout as dtPgto. The label column may hold the codes "+-", "+" or "-",
        /// which Draw_Totais turns into fixed captions.
        /// </summary>
        private DataTable dtTotal;
        private string fontName = "Tahoma";
        /// <summary>
        /// Point sizes for the large, small and medium fonts built in PrintTicket.
        /// </summary>
        private int fontSize_G = 9;
        private int fontSize_P = 7;
        private int fontSize_M = 8;
        private Font printFont_P = null;
        private Font printFont_G = null;
        private Font printFont_M = null;
        private Font printFont_PN = null;
        private Font printFont_PPN = null;
        private Font printFont_GN = null;
        private Font printFont_MN = null;
        private Font printFont_It = null;
        private System.Drawing.SolidBrush myBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
        /// <summary>
        /// Graphics of the page being drawn, set at the start of pr_PrintPage. Every Draw and
        /// measuring method depends on it, so they only work during that event.
        /// </summary>
        private Graphics gfx = null;
        /// <summary>
        /// Scratch text shared by the Draw methods. Each method overwrites it before drawing, so
        /// nothing depends on its earlier value.
        /// </summary>
        private string line = null;
        /// <summary>
        /// Vertical cursor in the same units as PapelWidthMM. A value of 0 tells YPosicao_vertical
        /// that the next line is the first on the page.
        /// </summary>
        private float y = 0;
        /// <summary>
        /// Extra gap computed for the first line and added once, to the second line's advance.
        /// </summary>
        private float ytmp = 0;
        private PrintDocument pr;

         #endregion

        #region constructors

        /// <summary>
        /// Reads "logo.jpg" from the current directory when it exists, which switches the header to
        /// the logo layout. It also prepares the two-column tables for totals and payments.
        /// </summary>
        public layout_cfe(bool bCanc)
        {
            this.bCanc = bCanc;

            if (File.Exists("logo.jpg"))
                HeaderImage = new Bitmap("logo.jpg");
            dtPgto = new DataTable("Pgto");
            dtPgto.Columns.Add("Pgto");
            dtPgto.Columns.Add("Valor");
            dtTotal = new DataTable("Total");
            dtTotal.Columns.Add("Pgto");
            dtTotal.Columns.Add("Valor");

        }

        #endregion 

        #region Funcoes


        public void AddLinhalinha_Cabecalho(string line)
        {
            linha_Cabecalho.Add(line);

        }

        /// <summary>
        /// Lines under 40 characters are right-padded to 40; for example, "CPF 123" becomes those 7
        /// characters followed by 33 spaces. Longer lines are kept whole and split by maxChar when
        /// drawn.
        /// </summary>
        public void AddLinhalinha_Cliente(string line)
        {
            if (line.Length < 40) line = line.PadRight(40, ' ');
            linha_cliente.Add(line);
        }



        /// <summary>
        /// The null check rebuilds the list if it was cleared, and lines are kept in call order.
        /// </summary>
        public void AddLinhaExtrato(string line)
        {
            if (linha_extrato == null)
                linha_extrato = new ArrayList();

            linha_extrato.Add(line);

        }

        /// <summary>
        /// Keeps only the latest value; earlier calls are overwritten.
        /// </summary>
        public void AddLinhaSAT(string line)
        {
           
            linha_SAT = line;

        }

        /// <summary>
        /// Appends the records to any already added, so items from several calls print in call
        /// order.
        /// </summary>
        public void AddLinhaItems(CfeRecepcao.envCFeCFeInfCFeDet[] items)
        {
            if (itens == null)
                itens = new List<CfeRecepcao.envCFeCFeInfCFeDet>();

            itens.AddRange(items);

        }
        public void AddLinhaObs(string texto)
        {
            if (linha_obs == null)
                linha_obs = new List<string>();

            linha_obs.Add(texto);
        }

        /// <summary>
        /// A null array is ignored, while its elements are appended as given.
        /// </summary>
        public void AddLinhaObs(string[] texto)
        {
            if (linha_obs == null)
                linha_obs = new List<string>();

            if (texto != null)
                linha_obs.AddRange(texto);
        }

        /// <summary>
        /// The label is trimmed before storing, so "  + " becomes "+" and matches the special cases
        /// in Draw_Totais. The value is stored untouched.
        /// </summary>
        public void AddLinhaTotais(string forma, string valor)
        {

            DataRow dr = dtTotal.NewRow();
            dr[0] = forma.Trim();
            dr[1] = valor;
            dtTotal.Rows.Add(dr);
        }

        /// <summary>
        /// Payment rows print one per line in insertion order, with the value pushed toward the
        /// right edge by LinhaTotais.
        /// </summary>
        public void AddLinhaPgto(string forma, string valor)
        {

            DataRow dr = dtPgto.NewRow();
            dr[0] = forma.Trim();
            dr[1] = valor;
            dtPgto.Rows.Add(dr);
        }

        public void AddLinhaChaveCfe(string line)
        {
            linha_ChaveCfe.Add(line);

        }
        /// <summary>
        /// Appends the whole list after any lines added before, keeping their order.
        /// </summary>
        public void AddLinhaChaveCfe(List<string> line)
        {
            linha_ChaveCfe.AddRange(line);

        } 
        public void AddQRCode(System.Drawing.Image qrcode)
        {
            
            QRCode = qrcode;

        }

        public void AddBarras(System.Drawing.Image barras)
        {
            Barras = barras;
        }

        /// <summary>
        /// Builds maxChar hyphens one at a time, which gives 74 with the default.
        /// </summary>
        private string LinhaSeparadora()
        {
            string linha = "";
            for (int i = 0; i < maxChar; i++)
                linha = linha + "-";
            return linha;
        }

        #endregion

        #region Propriedades e metodos de Impressao
        /// <summary>
        /// Compares the name exactly, case included, against each installed printer name.
        /// </summary>
        public bool PrinterExists(string impressora)
        {
            foreach (string printer in PrinterSettings.InstalledPrinters)
            {
                // The first exact match ends the search.
                if (impressora == printer)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Creates the fonts the drawing methods use, then either opens a preview or sends the page
        /// to the named printer, depending on the global PrintPreview parameter.
        /// </summary>
        public void PrintTicket(string impressora)
        {
            printFont_P = new Font(this.fontName, fontSize_P, FontStyle.Regular);
            printFont_M = new Font(this.fontName, fontSize_M, FontStyle.Regular);
            printFont_G = new Font(this.fontName, fontSize_G, FontStyle.Regular);
            printFont_PN = new Font(this.fontName, fontSize_P, FontStyle.Bold);
            printFont_MN = new Font(this.fontName, fontSize_M, FontStyle.Bold);
            printFont_GN = new Font(this.fontName, fontSize_G, FontStyle.Bold);
            // The two Consolas fonts are monospaced, so the column padding built with PadLeft and
            // PadRight in the item lines stays aligned.
            printFont_PPN = new Font("Consolas", fontSize_P, FontStyle.Bold);           
            printFont_It = new Font("Consolas", fontSize_M, FontStyle.Regular);


            // Each call builds a new PrintDocument; every rendering starts again at the top of the
            // page.
            pr = new PrintDocument();

            // The handler draws the whole receipt on one page, because HasMorePages is never set.
            pr.PrintPage += new PrintPageEventHandler(pr_PrintPage);
            pr.PrinterSettings.PrinterName = impressora;


            if (variaveis.Instance.Param.PrintPreview)
            {
                PrintPreviewDialog prev = new PrintPreviewDialog();
                prev.Document = this.pr;
                prev.WindowState = FormWindowState.Maximized;
                // Show does not block, so PrintTicket returns while the preview is still open. The
                // preview raises PrintPage itself to render the page.
                prev.Show();
            }
            else
                pr.Print();
        }

        #endregion

        #region "Funcoes de Impressão"

        /// <summary>
        /// Resets the cursor so each rendering, preview or print, starts at the page top. It then
        /// draws the header, separator, extract and separator, followed by the body chosen by
        /// bCanc.
        /// </summary>
        void pr_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Called with the document and the page Graphics before any drawing or measuring on
            // this page.
            UnidadeMono.Preparar(sender, e.Graphics);
            this.gfx = e.Graphics;
            // Setting y to 0 makes the next YPosicao_vertical call take its first-line branch,
            // which also recomputes ytmp.
            this.y = 0;
            this.imageHeight = 0;
            this.Draw_Cabecalho();
            this.Draw_separador();
            this.Draw_Extrato();
            this.Draw_separador();
            if (bCanc)
                Draw_CUPOMCANC();

            else
                Draw_CUPOM();

            // The images are disposed after the page is printed. The preview's rendering keeps
            // them, so printing from the preview still draws them.
            if (((PrintDocument)sender).PrintController.IsPreview)
                return;
            // Only reached when printing for real, so the images stay usable as long as the
            // preview is open.
            if (headerImage != null)
            {
                this.HeaderImage.Dispose();
                headerImage.Dispose();
            }

            if (this.QRCode != null)
            {
                this.QRCode.Dispose();
                this.QRCode.Dispose();
            }
            

            if (this.Barras != null)
            {
                this.Barras.Dispose();
                this.Barras.Dispose();
            }

            if (this.QRCodeCanc != null)
            {
                this.QRCodeCanc.Dispose();
                this.QRCodeCanc.Dispose();
            }

            if (this.BarrasCanc != null)
            {
                this.BarrasCanc.Dispose();
                this.BarrasCanc.Dispose();
            }
        }

        /// <summary>
        /// Sale layout: customer, item block, totals, a blank line, payments, observations, then
        /// the footer with key, barcode and QR code.
        /// </summary>
        private void Draw_CUPOM()
        {
            this.Draw_Cliente();
            this.Draw_separador();
            // The PrintResum parameter drops the item header, the items and their separators,
            // leaving only the totals.
            if (!variaveis.Instance.Param.PrintResum)
            {
                this.Draw_Cabecalho_Itens();
                this.Draw_separador();
                // PrintTXTResum picks the one-line-per-item format instead of the two-line format.
                if (variaveis.Instance.Param.PrintTXTResum)
                    this.Draw_ItensTest();
                else
                    this.Draw_Itens();
                this.Draw_separador();
            }
            this.Draw_Totais();
            this.Draw_PulaLinha();
            this.Draw_Pgto();
            this.Draw_separador();
            this.Draw_Obs();
            this.Draw_separador();
            this.Draw_rodape();
        }

        /// <summary>
        /// Cancellation layout: the banner, the customer and totals, and the sale footer. A second
        /// banner follows, then the cancellation footer. No items, payments or observations are
        /// printed.
        /// </summary>
        private void Draw_CUPOMCANC()
        {
            this.Draw_Canc();
            this.Draw_PulaLinha();
            this.Draw_Cliente();
            this.Draw_Totais();
            this.Draw_PulaLinha();
            this.Draw_rodape();
            this.Draw_PulaLinha();
            this.Draw_separador();
            // The same banner is drawn again here to open the cancellation data below the sale
            // footer.
            this.Draw_Canc();
            this.Draw_rodapeCanc();
        }

        /// <summary>
        /// Mirrors Draw_rodape but uses the cancellation date, key lines and images. The SAT line
        /// is shared with the sale footer.
        /// </summary>
        private void Draw_rodapeCanc()
        {
            this.Draw_SAT();
            this.Draw_DataCanc();
            this.Draw_PulaLinha();
            this.Draw_ChaveCfeCanc();
            this.Draw_PulaLinha();
            this.DrawBarrasCanc();
            this.DrawQRCodeCanc();
        }

        /// <summary>
        /// Draws the image at the left edge and records its scaled height for the cursor. For
        /// example, a 116 px high image gives 116 / 58 × 15 = 30, so 31.5589 is added to
        /// imageHeight.
        /// </summary>
        private void DrawBarrasCanc()
        {
            if (this.BarrasCanc != null)
            {
                try
                {
                    // The YPosicao_vertical argument is evaluated before DrawImage runs, so the
                    // cursor advances one line even when drawing fails and the catch swallows the
                    // error.
                    gfx.DrawImage(this.BarrasCanc, new Point(0, (int)(this.YPosicao_vertical(printFont_P)) + (int)UnidadeMono.Mm(3)));
                    double imgheight = (BarrasCanc.Height / 58.0) * 15;
                    this.imageHeight = this.imageHeight + (float)(Math.Round(imgheight) + 1.5589);
                }
                catch (Exception) { }
            }
        }

        private void Draw_DataCanc()
        {
            this.LinhaCentral(linha_dataCanc, this.printFont_P);
        }

        /// <summary>
        /// Each extract line is centred in small bold, one line per entry.
        /// </summary>
        private void Draw_Extrato()
        {
            foreach (string linhaextrato in this.linha_extrato)
            {
                this.LinhaCentral(linhaextrato, this.printFont_PN);
            }

        }

        /// <summary>
        /// Splits each observation into 52-character pieces. A 120-character text prints as 52, 52
        /// and 16, and a 104-character text prints as exactly two lines of 52.
        /// </summary>
        private void Draw_Obs()
        {

            foreach (string ln in this.linha_obs)
            {
                // Lines of up to 52 characters are printed whole.
                if (ln.Length > 52)
                {
                    int i = 0;
                    int len = ln.Length;
                    while (len > 52)
                    {
                        line = ln.Substring(i, 52);
                        gfx.DrawString(line, printFont_M, myBrush, this.leftMargin, this.YPosicao_vertical(this.printFont_P), new StringFormat());
                        this.count++;
                        i = i + 52;
                        len = len - 52;
                    }
                    // Prints what is left after the loop, which is between 1 and 52 characters.
                    line = ln.Substring(i, (ln.Length - i));
                    gfx.DrawString(line, printFont_M, myBrush, this.leftMargin, this.YPosicao_vertical(this.printFont_P), new StringFormat());
                    this.count++;
                }
                else
                {

                    line = ln;
                    gfx.DrawString(line, printFont_M, myBrush, this.leftMargin, this.YPosicao_vertical(this.printFont_P), new StringFormat());
                    this.count++;
                }
            }
        }

        /// <summary>
        /// Draws the logo at the left margin on the next line position. It does not add the logo's
        /// height to the cursor; the header text goes 20 mm to the right of it instead.
        /// </summary>
        private void DrawImage()
        {

            try
            {
                gfx.DrawImage(this.headerImage, new Point((int)this.leftMargin, (int)this.YPosicao_vertical(this.printFont_G)));
                // For example, a 116 px high logo gives 116 / 58 × 15 = 30.
                double h = (this.headerImage.Height / 58.0) * 15;
                this.cabecHeight = (int)Math.Round(h);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Draws a dashed rule of 73 hyphens followed by CR LF. The rule is measured in the small
        /// font but drawn in the medium font.
        /// </summary>
        private void Draw_separador()
        {
            line = "\r\n".PadLeft(75, '-');
            int width = MeasureDisplayStringWidth(line, this.printFont_P);
            // If the measured width exceeds 74, the width minus the line length, in characters, is
            // cut from the end of the line.
            if (width > this.PapelWidthMM)
            {
                width = width - line.Length;
                line = line.Remove(line.Length - width, width);

            }
            gfx.DrawString(line, printFont_M, myBrush, this.leftMargin, this.YPosicao_vertical(this.printFont_P), new StringFormat());
            this.count++;
        }

        /// <summary>
        /// Writes the header lines in the large font at 20 mm from the left, beside the logo. Lines
        /// of up to 30 characters are drawn as they are; longer ones are wrapped at spaces.
        /// </summary>
        private void Draw_CabecalhoLogo()
        {
            int maxCharIndex = 30;
            foreach (string ln in this.linha_Cabecalho)
            {
                if (ln.Length > maxCharIndex)
                {
                    // In wrapped lines the "<b>" marker is removed before splitting into words.
                    string[] words = ln.Replace("<b>", "").Split(' ');

                    string accum = string.Empty;
                    string cur = string.Empty;

                    for (int i = 0; i < words.Length; i++)
                    {
                        cur += (words[i] + " ");

                        // Once the running line passes 30 characters, the words collected before
                        // the current one are printed, and the current word starts a new line. A
                        // first word longer than 30 characters has nothing before it to print.
                        if (cur.Length > maxCharIndex && accum.Length > 0)
                        {
                            gfx.DrawString(accum, printFont_G, myBrush, UnidadeMono.Mm(20), this.YPosicao_vertical(this.printFont_G), new StringFormat());
                            count++;

                            accum = words[i] + " ";

                            cur = words[i] + " ";
                        }
                        else
                            accum += words[i] + " ";
                    }
                    // Prints the words still collected when the line runs out.
                    gfx.DrawString(accum, printFont_G, myBrush, UnidadeMono.Mm(20), this.YPosicao_vertical(this.printFont_G), new StringFormat());
                    count++;
                }
                else
                {
                    this.line = ln;
                    gfx.DrawString(line, printFont_G, myBrush, UnidadeMono.Mm(20), this.YPosicao_vertical(this.printFont_G), new StringFormat());
                    this.count++;

                }
            }
            // The two small blank lines separate the header text from the separator that follows.
            this.Draw_PulaLinha();
            this.Draw_PulaLinha();
        }

        /// <summary>
        /// Text-only header used when there is no logo. Each line is centred, in bold Courier New
        /// if it contains "&lt;b&gt;", otherwise in the small font enlarged by 0.7 pt, which gives
        /// 7.7 pt by default.
        /// </summary>
        private void Draw_CabecalhoText()
        {
            Font intfont;

            string s = string.Empty;
            foreach (string ln in this.linha_Cabecalho)
            {
                // The bold font's point size comes from the global FantasiaWidth parameter.
                if (ln.Contains("<b>"))
                    intfont = new Font("Courier New", variaveis.Instance.Param.FantasiaWidth, FontStyle.Bold);
                else
                    intfont = new Font(printFont_P.Name, printFont_P.Size + (float)0.7, printFont_P.Style);

                // The marker is removed before measuring, so it does not count toward maxChar.
                s = ln.Replace("<b>", "");
                // Lines longer than maxChar are cut into maxChar-sized pieces, each centred on its
                // own line. With 74, a 160-character line prints as 74, 74 and 12.
                if (s.Length > maxChar)
                {
                    int i = 0;
                    int len = s.Length;
                    while (len > maxChar)
                    {
                        line = s.Substring(i, maxChar);
                        this.LinhaCentral(line, intfont);
                        i = i + maxChar;
                        len = len - maxChar;
                    }
                    line = s.Substring(i, s.Length - i);
                    this.LinhaCentral(line, intfont);
                }
                else
                {
                    line = s;
                    // One exact header text is replaced by a fixed mixed-case form before drawing.
                    if (line.Equals("CLUBE SLIM"))
                        line = "Clube SLIM";
                    this.LinhaCentral(line, intfont);
                }
                // A font is created and disposed for every header line.
                intfont.Dispose();
            }

        }

        /// <summary>
        /// Centres the text between x 0 and one unit less than the paper width, then advances the
        /// cursor by one line of the given font.
        /// </summary>
        private void LinhaCentral(String line, Font f)
        {
            // The box is one line of the given font high, and its width is the 74 paper units
            // minus one, converted by UnidadeMono.Mm.
            SizeF currentSizeF = new SizeF(UnidadeMono.Mm(this.PapelWidthMM - 1), f.GetHeight(gfx));
            RectangleF rect = new RectangleF(new PointF(0, this.YPosicao_vertical(f)), currentSizeF);
            // NoClip lets glyphs that reach past the one-line box still be drawn.
            StringFormat stringFormat = new StringFormat(StringFormatFlags.NoClip);
            stringFormat.LineAlignment = (StringAlignment.Near);
            stringFormat.Alignment = StringAlignment.Center;
            gfx.DrawString(line, f, myBrush, rect, stringFormat);
            count++;
        }

        /// <summary>
        /// The logo branch draws the image first and then the text beside it.
        /// </summary>
        private void Draw_Cabecalho()
        {

            if (headerImage == null)
                this.Draw_CabecalhoText();
            else
            {
                this.DrawImage();
                this.Draw_CabecalhoLogo();
            }

        }

        /// <summary>
        /// Drawing CR LF shows nothing; the call only advances the cursor by one 6 pt Arial line as
        /// a small blank gap.
        /// </summary>
        private void Draw_PulaLinha()
        {
            line = "\r\n";
            using (Font intfont = new Font("Arial", 6, FontStyle.Regular))
                gfx.DrawString(line, intfont, myBrush, this.leftMargin, this.YPosicao_vertical(intfont), new StringFormat());
            this.count++;
        }

        /// <summary>
        /// #|COD|DESC|QTD|UN|VL UN R$|VL TR R$*|VL ITEM R$
        /// 001 00015 Produto Exemplo 1 KG 1,0000 UN x 7,9900 7.00 7,99
        /// 002 00016 Produto de Exemplo 2Kg 2,0000X3,9900 (0,80) 7,00
        ///             Descontos sobre item
        ///                desconto de 1% sobre reais  (0,80)
        /// </summary>
        private void Draw_Cabecalho_Itens()
        {
            // A fixed column legend drawn in the medium font, while the cursor advances by the
            // small font's height.
            gfx.DrawString("#|COD|DESC|QTD|UN|VL UN R$|VL TR R$*|VL ITEM R$", printFont_M, myBrush, this.leftMargin, this.YPosicao_vertical(this.printFont_P), new StringFormat());
            this.count++;

        }

        /// <summary>
        /// Each item takes two lines: the code and description, then the quantity, unit, unit
        /// price, tax in parentheses and product value. Optional discount or surcharge lines
        /// follow. On any failure only the message is kept, with "--Draw_Itens" appended.
        /// </summary>
        private void Draw_Itens()
        {
            try
            {
                foreach (CfeRecepcao.envCFeCFeInfCFeDet item in itens)
                {
                    string s = string.Empty;
                    // Descriptions are cut to at most 32 characters.
                    string Prod1 = item.prod.xProd.Trim();
                    if (Prod1.Length > 32)
                        Prod1 = Prod1.Substring(0, 32);

                    // The EAN code is shown when present, otherwise the product code, either one
                    // left-padded with zeros to 13 digits.
                    if (string.IsNullOrEmpty(item.prod.cEAN))
                    {
                        s = string.Format("{0,13:S} {1,26:S}", item.prod.cProd.PadLeft(13, '0'), Prod1.Trim().PadRight(27, ' '));
                    }
                    else
                    {
                        s = string.Format("{0,13:S} {1,26:S}", item.prod.cEAN.PadLeft(13, '0'), Prod1.Trim().PadRight(27, ' '));
                    }
                    // Code and description are printed in upper case.
                    s = s.ToUpper();

                    line = s;
                    gfx.DrawString(line, printFont_It, myBrush, this.leftMargin, this.YPosicao_vertical(this.printFont_P), new StringFormat());
                    this.count++;

                    int q = 0;
                    int quant = 0;
                    // The quantity is split at '.', so qCom must contain a dot or index [1] throws
                    // and the catch below rethrows.
                    int.TryParse(item.prod.qCom.Split('.')[0], out quant);
                    string quantidade = "0";
                    int.TryParse(item.prod.qCom.Split('.')[1], out q);
                    // A non-zero fractional part prints 3 decimals through Funcoes. Otherwise only
                    // the integer part prints, so "2.0000" shows as "2".
                    if (q > 0)
                        quantidade = Funcoes.DecToStr(Funcoes.StrToDec(item.prod.qCom), 3);
                    else
                        quantidade = quant.ToString();
                    string vlrunit = string.Empty;
                    // Items whose rule is "T" get 3 decimals in the unit value; any other value
                    // gets 2.
                    switch (item.prod.indRegra.ToUpper())
                    {
                        case "T":
                            vlrunit = Funcoes.DecToStr(Funcoes.StrToDec(item.prod.vUnCom), 3);
                            break;
                        default:
                            vlrunit = Funcoes.DecToStr(Funcoes.StrToDec(item.prod.vUnCom), 2);
                            break;
                    }
                    // The tax amount is wrapped in parentheses, and the product value is padded to
                    // 10 characters for the last column.
                    s = string.Format("{0,6:S} {1,3:S} x {2,10:S} {3,10:S} {4,10:S}",
                        quantidade.PadLeft(6, ' '),
                        item.prod.uCom,
                        vlrunit.PadLeft(10, ' '),
                        "(" + Funcoes.DecToStr(Funcoes.StrToDec(item.imposto.vItem12741), 2) + ")",
                        item.prod.vProd.PadLeft(10, ' '));

                    s = s.ToUpper();

                    line = s;
                    gfx.DrawString(line, printFont_It, myBrush, this.leftMargin, this.YPosicao_vertical(this.printFont_P), new StringFormat());

                    this.count++;
                    // Each non-null surcharge, discount or prorated amount adds one line with a
                    // caption and the value aligned right by LinhaTotais.
                    if (item.prod.vOutro != null)
                    {
                        line = LinhaTotais("    acrescimo sobre item", item.prod.vOutro, printFont_It);

                        this.leftMargin = 0;
                        gfx.DrawString(line, printFont_It, myBrush, this.leftMargin, this.YPosicao_vertical(this.printFont_P), new StringFormat());
                        this.count++;
                    }
                    if (item.prod.vDesc != null)
                    {
                        line = LinhaTotais("    desconto sobre item", item.prod.vDesc, printFont_It);
                        this.leftMargin = 0;
                        gfx.DrawString(line, printFont_It, myBrush, this.leftMargin, this.YPosicao_vertical(this.printFont_P), new StringFormat());
                        this.count++;
                    }
                    if (item.prod.vRatAcr != null)
                    {
                        line = LinhaTotais("    rateio de acrescimo sobre sobtotal", item.prod.vRatAcr, printFont_It);
                        this.leftMargin = 0;
                        gfx.DrawString(line, printFont_It, myBrush, this.leftMargin, this.YPosicao_vertical(this.printFont_P), new StringFormat());
                        this.count++;
                    }
                    if (item.prod.vRatDesc != null)
                    {
                        line = LinhaTotais("    rateio de desconto sobre sobtotal", item.prod.vRatDesc, printFont_It);
                        this.leftMargin = 0;
                        gfx.DrawString(line, printFont_It, myBrush, this.leftMargin, this.YPosicao_vertical(this.printFont_P), new StringFormat());
                        this.count++;
                    }
                }
                this.leftMargin = 0;
            }catch (Exception ex)
            {
                throw new Exception(ex.Message + "--Draw_Itens");
            }
        }

        /// <summary>
        /// Builds a single line per item: item number, product code, description, quantity, unit
        /// value, product value, tax in parentheses and item value. The description is resized
        /// until it measures 20 or 21 as returned by GetFontSize.
        /// </summary>
        private void Draw_ItensTest()
        {
            try{
            foreach (CfeRecepcao.envCFeCFeInfCFeDet item in itens)
            {
                string s = string.Empty;
                string Prod1 = item.prod.xProd.Trim();

                // Each pass rebuilds the whole line from the current description, so only the
                // description's length changes between passes.
                while (true)
                {
                    s = item.nItem.PadRight(3, ' ')
                     + item.prod.cProd.PadLeft(4, '0')
                     + Prod1
                     + " " + Funcoes.DecToStr(Funcoes.StrToDec(item.prod.qCom), 2)
                     + item.prod.vUnCom.PadLeft(2, ' ')
                     + item.prod.vProd.PadLeft(6, ' ')
                     + ("(" + Funcoes.DecToStr(Funcoes.StrToDec(item.imposto.vItem12741), 2) + ")").PadLeft(6, ' ')
                     + item.prod.vItem.PadLeft(6, ' ');

                    s = s.ToUpper();
                    // Only the description is measured, truncated to an int, in the units
                    // UnidadeMono.Tamanho returns.
                    int s2 = (int)this.GetFontSize(Prod1, printFont_It).Width;
                    // Widths of 20 or 21 stop the loop. A wider description loses its last
                    // character, and a narrower one is right-padded to 18 characters.
                    if ((s2 == 20) || (s2 == 21))
                    {
                        line = s;
                        gfx.DrawString(line, printFont_It, myBrush, this.leftMargin, this.YPosicao_vertical(this.printFont_P), new StringFormat());
                        this.count++;
                        break;
                    }
                    else if (s2 > 20)
                        Prod1 = Prod1.Remove(Prod1.Length - 1, 1);
                    else
                        Prod1 = Prod1.PadRight(18, ' ');
                }
            }
            this.leftMargin = 0;
            }catch (Exception ex)
            {
                throw new Exception(ex.Message + "--Draw_ItensTest");
            }

        }

        /// <summary>
        /// With no customer lines, a fixed "CPF/CNPJ NÃO INFORMADO" line is printed. Otherwise each
        /// line is split into maxChar-sized pieces in the medium font.
        /// </summary>
        private void Draw_Cliente()
        {
            if (this.linha_cliente.Count < 1)
            {
                line = "CPF/CNPJ NÃO INFORMADO";
                gfx.DrawString(line, printFont_M, myBrush, this.leftMargin, this.YPosicao_vertical(this.printFont_P), new StringFormat());
                this.count++;
            }
            else
            {
                // Because the lines are padded to 40 and maxChar defaults to 74, a line splits
                // only when it was added with more than 74 characters.
                foreach (string ln in this.linha_cliente)
                {
                    if (ln.Length > maxChar)
                    {
                        int i = 0;
                        int len = ln.Length;
                        while (len > maxChar)
                        {
                            line = ln;
                            this.leftMargin = 0;
                            gfx.DrawString(line.Substring(i, maxChar), printFont_M, myBrush, this.leftMargin, this.YPosicao_vertical(this.printFont_P), new StringFormat());
                            this.count++;
                            i = i + maxChar;
                            len = len - maxChar;
                        }
                        line = ln;
                        this.leftMargin = 0;
                        gfx.DrawString(line.Substring(i, (line.Length - i)), printFont_M, myBrush, this.leftMargin, this.YPosicao_vertical(this.printFont_P), new StringFormat());
                        this.count++;
                    }
                    else
                    {
                        line = ln;
                        this.leftMargin = 0;
                        gfx.DrawString(line, printFont_M, myBrush, this.leftMargin, this.YPosicao_vertical(this.printFont_P), new StringFormat());
                        this.count++;
                    }

                }
                this.leftMargin = 0;
            }

        }

        /// <summary>
        /// Centred in medium bold, and used by both the sale and cancellation footers.
        /// </summary>
        private void Draw_SAT()
        {
            this.LinhaCentral(linha_SAT, printFont_MN);
        }

        /// <summary>
        /// Prints whatever AddLinhaData last stored.
        /// </summary>
        private void Draw_Data()
        {
            this.LinhaCentral(linha_data, printFont_P);
        }

        private void Draw_ChaveCfe()
        {
            foreach (string chCfe in this.linha_ChaveCfe)
            {
                this.LinhaCentral(chCfe, printFont_MN);
            }
        }

        /// <summary>
        /// Same as Draw_ChaveCfe but for the cancellation key lines added through
        /// AddLinhaChaveCanc.
        /// </summary>
        private void Draw_ChaveCfeCanc()
        {
            foreach (string chCfe in this.linha_ChaveCfeCanc)
            {
                this.LinhaCentral(chCfe, printFont_MN);
            }
        }

        /// <summary>
        /// Prints each totals row in medium bold, in insertion order, with the value pushed toward
        /// the right edge.
        /// </summary>
        private void Draw_Totais()
        {

            foreach (DataRow dr in this.dtTotal.Rows)
            {
                string Linha = string.Empty;
                // The trimmed label from AddLinhaTotais is matched exactly against the three
                // codes.
                switch (dr[0].ToString())
                {
                    // "+-" takes two lines: a caption line, then the amount alone with an empty
                    // label.
                    case "+-":
                        line = "Total de desconto/acrescimo sobre o item :";
                        this.leftMargin = 0;
                        gfx.DrawString(line, printFont_MN, myBrush, this.leftMargin, this.YPosicao_vertical(this.printFont_P), new StringFormat());
                        this.count++;
                        Linha = LinhaTotais("", dr[1].ToString(), printFont_MN);

                        break;
                    // "+" and "-" replace the code with a fixed caption for subtotal surcharge and
                    // discount.
                    case "+":
                        Linha = LinhaTotais("Acrescimo sobre subtotal :", dr[1].ToString(), printFont_MN);

                        break;
                    case "-":
                        Linha = LinhaTotais("Desconto sobre sub:", dr[1].ToString(), printFont_MN);
                        break;
                    // Any other label is printed as given.
                    default:
                        Linha = LinhaTotais(dr[0].ToString(), dr[1].ToString(), printFont_MN);

                        break;
                }
                line = Linha;
                this.leftMargin = 0;
                gfx.DrawString(line, printFont_MN, myBrush, this.leftMargin, this.YPosicao_vertical(this.printFont_P), new StringFormat());
                this.count++;
            }
            this.leftMargin = 0;
        }

        /// <summary>
        /// One line per payment row, in the medium font, with label and value spread across the
        /// width by LinhaTotais.
        /// </summary>
        private void Draw_Pgto()
        {
            foreach (DataRow dr in this.dtPgto.Rows)
            {

                line = LinhaTotais(dr[0].ToString(), dr[1].ToString(), printFont_M );
                this.leftMargin = 0;
                gfx.DrawString(line, printFont_M, myBrush, this.leftMargin, this.YPosicao_vertical(this.printFont_P), new StringFormat());
                this.count++;
            }

            this.leftMargin = 0;
        }

        /// <summary>
        /// Sale footer order: SAT line, date, a blank line, key lines, a blank line, then the
        /// barcode and the QR code, each taking the cursor below the previous one.
        /// </summary>
        private void Draw_rodape()
        {
            this.Draw_SAT();
            this.Draw_Data();
            this.Draw_PulaLinha();
            this.Draw_ChaveCfe();
            this.Draw_PulaLinha();
            this.DrawBarras();
            this.DrawQRCode();
        }

        /// <summary>
        /// Draws the fixed cancellation banner, centred in bold Consolas.
        /// </summary>
        private void Draw_Canc()
        {
            this.LinhaCentral(linha_cancelamento, printFont_PPN);
        }

        /// <summary>
        /// Like DrawBarrasCanc but without the extra 3 mm offset, so the barcode starts right at
        /// the next line position.
        /// </summary>
        private void DrawBarras()
        {
            if (this.Barras != null)
            {
                try
                {
                    gfx.DrawImage(this.Barras, new Point(0, (int)(this.YPosicao_vertical(this.printFont_P))));
                    double imgheight = (Barras.Height / 58.0) * 15;
                    this.imageHeight = this.imageHeight + (float)(Math.Round(imgheight) + 1.5589);
                }
                catch (Exception) { }
            }
        }
        /// <summary>
        /// Advances the vertical cursor and returns the new position converted by UnidadeMono.Mm.
        /// Callers call it exactly once per drawn line, passing the font whose height sets the gap
        /// above that line.
        /// </summary>
        private float YPosicao_vertical(Font xFont)
        {
            // First line of the page: y starts at topMargin + imageHeight + 0.15. ytmp is set to
            // 42% of the font height minus 0.15, so a height of 3 gives 1.26 − 0.15 = 1.11.
            if (this.y == 0)
            {
                this.y = this.topMargin + this.imageHeight + 0.15F;
                this.ytmp = (UnidadeMono.ParaMm(xFont.GetHeight(gfx)) * 0.42F) - 0.15F;
            }
            else
            {
                // Later lines add the font height, any pending image height and the pending ytmp.
                // Continuing the example, a second line with height 3 gives 0.15 + 3 + 1.11 =
                // 4.26.
                this.y = this.y + UnidadeMono.ParaMm(xFont.GetHeight(gfx)) + this.imageHeight + ytmp;
                // Clearing both values means each image height and the first-line gap are applied
                // once only.
                this.imageHeight = 0;
                this.ytmp = 0;
            }
            return UnidadeMono.Mm(this.y);
        }

        /// <summary>
        /// Places the QR code horizontally from its pixel width and draws it at the next line
        /// position. It then sets imageHeight so the following line starts below the code.
        /// </summary>
        private void DrawQRCode()
        {
            if (this.QRCode != null)
            {
                try
                {
                    // Multiplies by 0.0026458, so a 200 px wide image gives about 0.529.
                    float i_width = ConvertPXToMM(QRCode.Width);
                    // X is 74 × that value / 2, so the 200 px example lands at about 19.6 paper
                    // units from the left.
                    gfx.DrawImage(this.QRCode, new PointF(UnidadeMono.Mm(this.PapelWidthMM * i_width / 2), this.YPosicao_vertical(this.printFont_P)));
                    // A 100-pixel-high image gives about 25.9.
                    float img_size = (this.QRCode.Height / 58F) * 15;

                    // The height replaces any pending image height instead of adding to it, and
                    // the small font's 7 pt size is added as extra space.
                    this.imageHeight = img_size + this.printFont_P.Size;
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Cancellation counterpart of DrawQRCode, placed by the same width formula.
        /// </summary>
        private void DrawQRCodeCanc()
        {
            if (this.QRCodeCanc != null)
            {
                try
                {
                    float i_width = ConvertPXToMM(QRCodeCanc.Width);
                    gfx.DrawImage(this.QRCodeCanc, new PointF(UnidadeMono.Mm(this.PapelWidthMM * i_width / 2), this.YPosicao_vertical(this.printFont_P)));
                    double img_size = (this.QRCodeCanc.Height / 58.0) * 15;
                    // Unlike DrawQRCode, this rounds the height and adds 0.7 instead of the font
                    // size.
                    this.imageHeight = (float)Math.Round(img_size) + 0.7F;
                }
                catch (Exception) { }
            }
        }

        private float PapelWidth
        {
            get { return 7.5F; }
        }

        /// <summary>
        /// 74 × 3.7795 gives about 279.7 pixels.
        /// </summary>
        private float PapelWidthPX
        {
            get { return this.PapelWidthMM * this.PXPorMilimetro; }
        }

        /// <summary>
        /// Paper width of 74 used for centring, for measuring fit and as the target width in
        /// LinhaTotais.
        /// </summary>
        private float PapelWidthMM
        {
            get { return 74F; }
        }

        /// <summary>
        /// One hundredth of the millimetres per pixel at 96 dpi (the inverse of PXPorMilimetro).
        /// </summary>
        private float MilimetroPorPX
        {
            get { return 0.0026458F; }
        }

        /// <summary>
        /// Pixels per millimetre at 96 dpi, which is 96 / 25.4.
        /// </summary>
        private float PXPorMilimetro
        {
            get { return 3.77952765F; }
        }

        /// <summary>
        /// For example, 74 mm gives about 279.7 px.
        /// </summary>
        private float ConvertMMToPX(float mm)
        {
            return mm * PXPorMilimetro;
        }

        /// <summary>
        /// Scales by MilimetroPorPX, so 100 px gives 0.26458.
        /// </summary>
        private float ConvertPXToMM(float px)
        {
            return px * MilimetroPorPX;
        }

        //Aqui se calcula do espaço que determinado texto ira aparecer em tela
        private int MeasureDisplayStringWidth(string text, Font font)
        {
            try
            {
                // A single character range covering the whole text gives one region whose bounds
                // span every character.
                StringFormat format = new StringFormat();
                RectangleF rect = new RectangleF(0, 0, 1000, 1000);
                CharacterRange[] ranges = { new CharacterRange(0, text.Length) };
                Region[] regions = new Region[1];
                format.SetMeasurableCharacterRanges(ranges);
                // The 1000 × 1000 layout box is large enough for any line on this receipt to be
                // measured on one line.
                regions = gfx.MeasureCharacterRanges(text, font, rect, format);
                rect = regions[0].GetBounds(gfx);
                // The right edge of the region is converted by UnidadeMono.Largura, increased by 1
                // and truncated. A converted edge of 40.3 therefore returns 41.
                return (int)(UnidadeMono.Largura(gfx, text, font, rect.Right) + 1.0f);
            }catch (Exception ex)
            {
                throw new Exception(ex.Message + "--MeasureDisplayStringWidth");
            }
        }

        #endregion

        #region "Funcoes para calcular String Total"

        /// <summary>
        /// calcula a linha de totais no padrao "X Y Z" onde Y e o espaco ate a margem direita do papel
        /// </summary>
        private string LinhaTotais(string pag, string valor, Font f)
        {
            try
            {//Esse código trata do posicionamento do valor proximo a borda.

                // Label and value are measured together, without spaces, to estimate how much room
                // is left.
                float tam1 = this.MeasureDisplayStringWidth(pag + valor, f);
                string total = string.Empty;
                float subtra = PapelWidthMM - tam1;
                // The missing width is rounded up into a count of spaces, so a measured width of
                // 40 gives 34 spaces.
                int espacos = Convert.ToInt32(Math.Ceiling(subtra));
                total = pag + "".PadRight(espacos, ' ') + valor;
                // The padded line is measured again because a space does not take up one unit of
                // width.
                float tam2 = this.MeasureDisplayStringWidth(total, f);
                // The widths are whole millimetres, so a line can fit exactly; it is kept as it is.
                if (tam2.Equals(PapelWidthMM))
                    return total;
                else
                {
                    // This gives the shortfall in whole units: 74 minus the floor of the new
                    // width. A new width of 70 gives 4.
                    espacos = Convert.ToInt32(Math.Floor(tam2));
                    espacos = Convert.ToInt32(Math.Ceiling(PapelWidthMM)) - espacos;
                    // A negative shortfall means the padded line is wider than 74 and has to be
                    // shrunk.
                    if (espacos < 0)
                    {
                        Boolean balan = false;
                        while (balan == false)
                        {        //Aqui sequencia de códigos para "encaixar"o valor na margem final
                            tam2 = this.MeasureDisplayStringWidth(total, f);
                            // The loop stops at a width of 72 or 73. Wider lines, 74 included, lose
                            // one character at a time until they get there.
                            if ((tam2 == 72) || (tam2 == 73))
                            {
                                balan = true;
                            }
                            else if (tam2 > 73)
                            {
                                // Removes the label, drops the first remaining character (one of
                                // the padding spaces), then puts the label back. The line thus
                                // shrinks by one space per pass.
                                total = total.Replace(pag, "");
                                total = total.Remove(0, 1);
                                total = pag + total;
                            }
                            else
                                total = total.PadLeft(60, ' ');
                        }
                    }
                    else
                    {   //Aqui e o tratamento do espaçamento antes do valor total.
                        // Each occurrence of the value is replaced by shortfall − 1 spaces before
                        // the value is appended, so a shortfall of 4 inserts 3 more spaces. The
                        // shortfall is at least 1 here because a width of exactly 74 has already
                        // returned.
                        if (f.Bold)
                            total = total.Replace(valor, "".PadRight(espacos - 1, ' ')) + valor;
                        else
                            total = total.Replace(valor, "".PadRight(espacos - 1, ' ')) + valor;
                    }
                }
                return total;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + "--LinhaTotais");
            }
        }

        /// <summary>
        /// calcula o tamanha de qualquer string usando fonte informada
        /// </summary>
        private SizeF GetFontSize(string texto, Font f)
        {
            // MeasureTrailingSpaces makes the padding spaces added in Draw_ItensTest count toward
            // the width.
            SizeF curSize = gfx.MeasureString(texto, f, new PointF(0, 0), new StringFormat(StringFormatFlags.MeasureTrailingSpaces));
            return UnidadeMono.Tamanho(gfx, texto, f, curSize);
        }

        #endregion

        /// <summary>
        /// Replaces the sale date line drawn by Draw_Data.
        /// </summary>
        internal void AddLinhaData(string p)
        {
           
            linha_data = p;
        }

        /// <summary>
        /// Stores the cancellation barcode, drawn by DrawBarrasCanc 3 mm below its line position.
        /// </summary>
        internal void AddBarrasCanc(Image image)
        {
            this.BarrasCanc = image;
        }

        /// <summary>
        /// Stores the cancellation QR code, drawn by DrawQRCodeCanc with the same horizontal
        /// placement as the sale QR code.
        /// </summary>
        internal void AddQRCodeCanc(Image qrCode)
        {
            QRCodeCanc = qrCode;
        }

        /// <summary>
        /// The value is trimmed before it is stored, unlike the sale date.
        /// </summary>
        internal void AddLinhaDataCanc(string p)
        {
            linha_dataCanc = p.Trim();
        }

        /// <summary>
        /// Appends the lines in list order, after any cancellation key lines added earlier.
        /// </summary>
        internal void AddLinhaChaveCanc(List<string> list)
        {
            linha_ChaveCfeCanc.AddRange(list);
        }
    }

    
}
