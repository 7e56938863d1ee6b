/*
 * Lays out and prints a fiscal receipt (CF-e) on a named printer through System.Drawing.Printing.
 * Callers first fill the header, extract, client, item, total, payment, observation and key lines
 * and attach the logo, barcode and QR code images, then call PrintTicket. PrintTicket builds the
 * fonts and starts a print job whose single page handler stores the Graphics in gfx and draws
 * every section top to bottom. Each drawn line advances the shared counter count and each drawn
 * image grows imageHeight, and YPosicao_vertical turns both into the next Y coordinate. The
 * constructor flag chooses the sale layout or the cancellation layout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using CfeRecepcao;
using zenvara.sat.uteis;

namespace zenvara.sat.imprimir
{
    /// <summary>
    /// Each instance is laid out for one print job: count and imageHeight only ever grow, and the
    /// images are disposed at the end of the page handler.
    /// </summary>
    public class layout_cfePadrao
    {
        /// <summary>
        /// Images for the sale footer; null means the image is simply not drawn.
        /// </summary>
        private Image qrCode;
        private Image barras;
        /// <summary>
        /// Images for the cancellation footer, drawn only by the cancellation layout.
        /// </summary>
        private Image qrCodecanc;
        private Image barrascanc;

        public Image QRCode
        {
            get { return qrCode; }
            set { qrCode = value; }
        }

        public Image Barras
        {
            get { return barras; }
            set { barras = value; }
        }

        public Image QRCodeCanc
        {
            get { return qrCodecanc; }
            set { qrCodecanc = value; }
        }

        public Image BarrasCanc
        {
            get { return barrascanc; }
            set { barrascanc = value; }
        }

        /// <summary>
        /// Centred footer lines; Draw_SAT and Draw_Data pass them to LinhaCentral, which reads
        /// their Length, so AddLinhaSAT and AddLinhaData must be called before printing (and
        /// AddLinhaDataCanc for a cancellation).
        /// </summary>
        private string linha_SAT;
        private string linha_data;
        private string linha_dataCanc;
        /// <summary>
        /// Lines are kept in insertion order and printed in that order.
        /// </summary>
        private ArrayList linha_Cabecalho = new ArrayList();
        private ArrayList linha_extrato = new ArrayList();
        private ArrayList linha_cliente = new ArrayList();
        /// <summary>
        /// Item details from the received CF-e; Draw_Itens reads prod.xProd, cProd, qCom, uCom,
        /// vProd and vItem and nItem of each.
        /// </summary>
        private List<envCFeCFeInfCFeDet> itens = new List<envCFeCFeInfCFeDet>();
        private ArrayList linha_Pgto = new ArrayList();
        private List<string> linha_obs = new List<string>();
        /// <summary>
        /// Set once in the constructor; true selects Draw_CUPOMCANC instead of Draw_CUPOM.
        /// </summary>
        private bool bCanc;
        /// <summary>
        /// Title printed twice in the cancellation layout, above the original sale data and above
        /// the cancellation footer.
        /// </summary>
        private string linha_cancelamento = "DADOS DO CUPOM FISCAL ELETRONICO DE CANCELAMENTO";
        private ArrayList linha_ChaveCfe = new ArrayList();
        private ArrayList linha_ChaveCfeCanc = new ArrayList();
        /// <summary>
        /// Both tables hold two untyped columns, description and value, and are printed row by row
        /// as aligned pairs by LinhaTotais.
        /// </summary>
        private DataTable dtPgto;
        private DataTable dtTotal;

        private Image headerImage = null;
        public Image HeaderImage
        {
            get { return headerImage; }
            set
            {
                if (headerImage != value)
                    headerImage = value;
            }
        }

        /// <summary>
        /// Number of text lines drawn so far on the page; YPosicao_vertical multiplies it by a font
        /// height to get the next Y.
        /// </summary>
        private int count = 0;
        /// <summary>
        /// Column limit used to wrap header and client lines and to size LinhaSeparadora.
        /// </summary>
        private int maxChar = 74;
        /// <summary>
        /// Accumulated height added by the barcode and QR code images, so lines drawn after an
        /// image start below it.
        /// </summary>
        private int imageHeight = 0;
        private int cabecHeight = 0;
        private float leftMargin = 0;
        private float topMargin = 0;
        /// <summary>
        /// A monospaced face, so character counts used for centring and padding match the measured
        /// widths.
        /// </summary>
        private string fontName = "Consolas";
        private int fontSize_G = 9;
        private int fontSize_P = 7;
        private int fontSize_M = 8;
        private Font printFont_P = null;
        private Font printFont_G = null;
        private Font printFont_M = null;
        private Font printFont_PN = null;
        private Font printFont_PPN = null;
        private Font printFont_MN = null;
        private Font printFont_It = null;
        private SolidBrush myBrush = new SolidBrush(Color.Black);
        /// <summary>
        /// Valid only while pr_PrintPage runs; every Draw_ method, LinhaCentral and the measuring
        /// helpers use it, so calling them outside a print raises a NullReferenceException.
        /// </summary>
        private Graphics gfx = null;
        /// <summary>
        /// Scratch holder for the string about to be drawn, reused by every Draw_ method.
        /// </summary>
        private string line = null;

        public int MaxChar {
            get {
                return maxChar;
            }
            set {
                if (value != maxChar)
                    maxChar = value;
            }
        }

        /// <summary>
        /// The logo is loaded from logo.jpg in the current working directory when it exists;
        /// without it the header prints as centred text instead.
        /// </summary>
        public layout_cfePadrao(bool bCanc)
        {
            this.bCanc = bCanc;

            if (System.IO.File.Exists("logo.jpg") == true)
                HeaderImage = new Bitmap("logo.jpg");

            dtPgto = new DataTable("Pgto");
            dtPgto.Columns.Add("Pgto");
            dtPgto.Columns.Add("Valor");

            dtTotal = new DataTable("Total");
            dtTotal.Columns.Add("Pgto");
            dtTotal.Columns.Add("Valor");
        }

        public void AddLinhalinha_Cabecalho(string line)
        {
            linha_Cabecalho.Add(line);
        }


        /// <summary>
        /// Lines shorter than 40 characters are right-padded with spaces to 40; a null line throws
        /// on Length.
        /// </summary>
        public void AddLinhalinha_Cliente(string line)
        {
            if (line.Length < 40)
                line = line.PadRight(40, ' ');

            linha_cliente.Add(line);
        }

        bool bResumo = false;

        /// <summary>
        /// Passing true drops the item table (column header and items) from the sale layout,
        /// keeping client, totals and payments.
        /// </summary>
        public void Resumido(bool bdet)
        {
            bResumo = bdet;
        }


        public void AddLinhaExtrato(string line)
        {
            if (linha_extrato == null)
                linha_extrato = new ArrayList();

            linha_extrato.Add(line);
        }


        public void AddLinhaSAT(string line)
        {
            linha_SAT = line;
        }

        /// <summary>
        /// The null check lets items be added even if the list was cleared to null.
        /// </summary>
        public void AddLinhaItems(envCFeCFeInfCFeDet item)
        {
            if (itens == null)
                itens = new List<envCFeCFeInfCFeDet>();

            itens.Add(item);
        }

        public void AddLinhaObs(string texto)
        {
            if (linha_obs == null)
                linha_obs = new List<string>();

            linha_obs.Add(texto);
        }

        /// <summary>
        /// A null array is ignored; otherwise all entries are appended in order.
        /// </summary>
        public void AddLinhaObs(string[] texto)
        {
            if (texto != null)
                linha_obs.AddRange(texto);
        }

        /// <summary>
        /// The description is trimmed but the value is stored exactly as given, since LinhaTotais
        /// right-aligns it by its length.
        /// </summary>
        public void AddLinhaTotais(string forma, string valor)
        {
            DataRow dr = dtTotal.NewRow();
            dr[0] = forma.Trim();
            dr[1] = valor;
            dtTotal.Rows.Add(dr);
        }

        public void AddLinhaPgto(string forma, string valor)
        {
            DataRow dr = dtPgto.NewRow();
            dr[0] = forma.Trim();
            dr[1] = valor;
            dtPgto.Rows.Add(dr);
        }

        /// <summary>
        /// Key lines are printed centred in the bold medium font, one per entry, by Draw_ChaveCfe.
        /// </summary>
        public void AddLinhaChaveCfe(string line)
        {
            linha_ChaveCfe.Add(line);
        }

        public void AddLinhaChaveCfe(List<string> line)
        {
            linha_ChaveCfe.AddRange(line);
        }
        public void AddQRCode(Image qrcode)
        {
            QRCode = qrcode;
        }

        public void AddBarras(Image barras)
        {
            Barras = barras;
        }
        /// <summary>
        /// Builds a string of maxChar dashes; with the default 74 that is 74 dashes.
        /// </summary>
        private string LinhaSeparadora()
        {
            string acc = "";

            for (int i = 0; i < maxChar; i++)
            {
                acc += "-";
            }

            return acc;
        }

        /// <summary>
        /// Compares against the installed printer names with exact, case-sensitive string equality.
        /// </summary>
        public bool PrinterExists(string impressora)
        {
            foreach (String printer in PrinterSettings.InstalledPrinters)
            {
                if (impressora == printer)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Fonts are rebuilt on each call; printFont_PN and printFont_PPN get the same size and
        /// style, and printFont_It matches printFont_P.
        /// </summary>
        public void PrintTicket(string impressora)
        {
            printFont_P = new System.Drawing.Font(fontName, fontSize_P, FontStyle.Regular);
            printFont_M = new System.Drawing.Font(fontName, fontSize_M, FontStyle.Regular);
            printFont_G = new System.Drawing.Font(fontName, fontSize_G, FontStyle.Regular);
            printFont_PN = new System.Drawing.Font(fontName, fontSize_P, FontStyle.Bold);
            printFont_MN = new System.Drawing.Font(fontName, fontSize_M, FontStyle.Bold);
            printFont_PPN = new System.Drawing.Font(fontName, fontSize_P, FontStyle.Bold);
            printFont_It = new System.Drawing.Font(fontName, fontSize_P, FontStyle.Regular);

            // PrintPage is attached before Print so the drawing happens inside the job;
            // HasMorePages is never set, so the whole receipt goes on one page.
            PrintDocument pr = new PrintDocument();

            pr.PrinterSettings.PrinterName = impressora;
            pr.PrintPage += new PrintPageEventHandler(pr_PrintPage);
            pr.Print();
        }

        /// <summary>
        /// Draws the full receipt in order: header, separator, extract, separator, then the sale or
        /// cancellation body, and finally disposes the images.
        /// </summary>
        private void pr_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Prepares the page before any measuring, since the helpers below pass their
            // measurements through UnidadeMono.
            UnidadeMono.Preparar(sender, e.Graphics);

            gfx = e.Graphics;
            Draw_Cabecalho();
            Draw_separador();
            Draw_Extrato();
            Draw_separador();
            if (bCanc == false)
                Draw_CUPOM();
            else
                Draw_CUPOMCANC();

            // Images are disposed here after drawing, so the same instance cannot print them a
            // second time.
            if (headerImage != null)
            {
                HeaderImage.Dispose();
                headerImage.Dispose();
            }
            if (QRCode != null)
            {
                QRCode.Dispose();
                QRCode.Dispose();
            }
            if(Barras != null)
            {
                Barras.Dispose();
                Barras.Dispose();
            }

            if (QRCodeCanc != null)
            {
                QRCodeCanc.Dispose();
                QRCodeCanc.Dispose();
            }
            if (BarrasCanc != null)
            {
                BarrasCanc.Dispose();
                BarrasCanc.Dispose();
            }
        }

        /// <summary>
        /// Sale layout: client, optional item table, totals, blank line, payments, observations and
        /// the footer with SAT line, date, key, barcode and QR code.
        /// </summary>
        private void Draw_CUPOM()
        {
            Draw_Cliente();
            Draw_separador();

            if (bResumo == false)
            {
                Draw_Cabecalho_Itens();
                Draw_separador();

                Draw_Itens();
                Draw_separador();
            }

            Draw_Totais();

            Draw_PulaLinha();
            Draw_Pgto();
            Draw_separador();

            Draw_Obs();
            Draw_separador();

            Draw_rodape();
        }

        /// <summary>
        /// Cancellation layout: title, client and totals, then the original footer, three blank
        /// lines, a separator, the title again and the cancellation footer.
        /// </summary>
        private void Draw_CUPOMCANC()
        {
            Draw_Canc();

            Draw_PulaLinha();

            Draw_Cliente();
            Draw_Totais();

            Draw_PulaLinha();
            Draw_rodape();

            Draw_PulaLinha();
            Draw_PulaLinha();
            Draw_PulaLinha();

            Draw_separador();
            Draw_Canc();
            Draw_rodapeCanc();
        }

        /// <summary>
        /// Same sequence as Draw_rodape but reading the cancellation date, keys and images.
        /// </summary>
        private void Draw_rodapeCanc()
        {
            Draw_SAT();
            Draw_DataCanc();
            Draw_PulaLinha();
            Draw_ChaveCfeCanc();
            Draw_PulaLinha();
            DrawBarrasCanc();
            DrawQRCodeCanc();
        }

        /// <summary>
        /// The barcode is drawn at the left edge, offset UnidadeMono.Mm(3) below the current line;
        /// any exception while drawing leaves imageHeight unchanged and printing continues.
        /// </summary>
        private void DrawBarrasCanc()
        {
            if (BarrasCanc != null)
            {
                try
                {
                    gfx.DrawImage(BarrasCanc, new Point(0, (int)YPosicao_vertical(printFont_P) + (int)UnidadeMono.Mm(3)));
                    // Height added is Height / 58 * 15 rounded, plus 3; for an image 232 pixels
                    // high that is 60 + 3 = 63 added to imageHeight.
                    double h = (((double)BarrasCanc.Height / (double)58) * 15);
                    imageHeight += (int)Math.Round(h) + 3;
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// Centred in the small font; a null linha_dataCanc throws inside LinhaCentral.
        /// </summary>
        private void Draw_DataCanc()
        {
            line = LinhaCentral(linha_dataCanc, printFont_P);

            leftMargin = 0;

            gfx.DrawString(line, printFont_P, myBrush, leftMargin, YPosicao_vertical(printFont_P), new StringFormat());
            count += 1;
            leftMargin = 0;
        }

        /// <summary>
        /// Each extract line is centred for the small bold font before drawing.
        /// </summary>
        private void Draw_Extrato()
        {
            int count_ = 0;

            foreach (string row in linha_extrato)
            {
                line = LinhaCentral(row, printFont_PN);
                leftMargin = 0;

                // count_ stays 0, so every extract line is positioned with the regular small font
                // height, though drawn in the bold one of the same point size.
                if (count_ == 0)
                    gfx.DrawString(line, printFont_PN, myBrush, leftMargin, YPosicao_vertical(printFont_P), new StringFormat());
                else
                    gfx.DrawString(line, printFont_PN, myBrush, leftMargin, YPosicao_vertical(printFont_PN), new StringFormat());

                count += 1;
            }

            leftMargin = 0;
        }

        private void Draw_Obs()
        {
            foreach (string row in linha_obs)
            {
                // Rows longer than 50 characters are cut into 50-character pieces. For example, a
                // 120-character row prints as 50, 50 and 20.
                if (row.Length > 50)
                {
                    int start = 0;
                    int length = row.Length;
                    while (length > 50)
                    {
                        line = row.Substring(start, 50);
                        gfx.DrawString(line, printFont_M, myBrush, leftMargin, YPosicao_vertical(printFont_P), new StringFormat());
                        count += 1;
                        start += 50;
                        length -= 50;
                    }

                    line = row;
                    gfx.DrawString(line.Substring(start, line.Length - start), printFont_M, myBrush, leftMargin, YPosicao_vertical(printFont_P), new StringFormat());
                    count += 1;
                }
                else
                {
                    line = row;
                    gfx.DrawString(line, printFont_M, myBrush, leftMargin, YPosicao_vertical(printFont_P), new StringFormat());
                    count += 1;
                }
            }
        }

        /// <summary>
        /// Draws the logo at the current left margin and Y; cabecHeight is stored but not added to
        /// imageHeight, so the header text starts at the same height beside the logo.
        /// </summary>
        private void DrawImage()
        {
            try
            {
                gfx.DrawImage(headerImage, new Point((int)leftMargin, (int)YPosicao_vertical(printFont_G)));
                double h = (((double)headerImage.Height / (double)58) * 15);
                cabecHeight = (int)Math.Round(h);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Builds 73 dashes followed by CRLF (PadLeft to 75) and shortens it when the measured
        /// width exceeds PapelWidthMM.
        /// </summary>
        private void Draw_separador()
        {
            line = "\r\n".PadLeft(75, '-');

            int w = MeasureDisplayStringWidth(line, printFont_P);

            // When the width exceeds 75, the excess over the character count is cut from the end;
            // for w = 80 and 75 characters, 5 characters are removed, leaving 70 dashes with the
            // CRLF gone.
            if (w > PapelWidthMM)
            {
                w = w - line.Length;
                line = line.Remove(line.Length - w, w);
            }

            gfx.DrawString(line, printFont_M, myBrush, leftMargin, YPosicao_vertical(printFont_P), new StringFormat());
            count += 1;
        }

        /// <summary>
        /// Header text beside the logo: each line starts at UnidadeMono.Mm(20) and is wrapped at
        /// maxChar without centring, then two blank lines follow.
        /// </summary>
        private void Draw_CabecalhoLogo()
        {
            foreach (string row in linha_Cabecalho)
            {
                if (row.Length > maxChar)
                {
                    int start = 0;
                    int length = row.Length;
                    while (length > maxChar)
                    {
                        line = row.Substring(start, maxChar);
                        // Full maxChar-wide pieces go first; with maxChar 74 a 160-character row
                        // prints as 74, 74 and a last piece of 12.
                        gfx.DrawString(line, printFont_G, myBrush, UnidadeMono.Mm(20), YPosicao_vertical(printFont_G), new StringFormat());
                        count += 1;
                        start += maxChar;
                        length -= maxChar;
                    }

                    line = row;
                    gfx.DrawString(line.Substring(start, line.Length - start), printFont_G, myBrush, UnidadeMono.Mm(20), YPosicao_vertical(printFont_G), new StringFormat());
                    count += 1;
                }
                else
                {
                    line = row;
                    gfx.DrawString(line, printFont_G, myBrush, UnidadeMono.Mm(20), YPosicao_vertical(printFont_G), new StringFormat());
                    count += 1;
                }
            }

            Draw_PulaLinha();
            Draw_PulaLinha();
        }

        /// <summary>
        /// Text-only header: lines are wrapped at maxChar, each piece is centred with LinhaCentral
        /// in the large font, then two blank lines follow.
        /// </summary>
        private void Draw_CabecalhoText()
        {
            foreach (string row in linha_Cabecalho)
            {
                if (row.Length > maxChar)
                {
                    int start = 0;
                    int length = row.Length;
                    while (length > maxChar)
                    {
                        line = row.Substring(start, maxChar);
                        line = LinhaCentral(line, printFont_G);
                        gfx.DrawString(line, printFont_G, myBrush, leftMargin, YPosicao_vertical(printFont_G), new StringFormat());
                        count += 1;
                        start += maxChar;
                        length -= maxChar;
                    }

                    line = row.Substring(start, row.Length - start);
                    line = LinhaCentral(line, printFont_G);
                    gfx.DrawString(line, printFont_G, myBrush, leftMargin, YPosicao_vertical(printFont_G), new StringFormat());
                    count += 1;
                }
                else
                {
                    line = row;
                    line = LinhaCentral(line, printFont_G);
                    gfx.DrawString(line, printFont_G, myBrush, leftMargin, YPosicao_vertical(printFont_G), new StringFormat());
                    count += 1;
                }
            }

            Draw_PulaLinha();
            Draw_PulaLinha();
        }

        /// <summary>
        /// The logo decides the header style: no image gives centred text, an image gives logo plus
        /// offset text.
        /// </summary>
        private void Draw_Cabecalho()
        {
            if (headerImage == null)
                Draw_CabecalhoText();
            else
            {
                DrawImage();
                Draw_CabecalhoLogo();
            }
        }

        /// <summary>
        /// Blank line: draws only CRLF but still advances count, moving everything below by one
        /// small-font line.
        /// </summary>
        private void Draw_PulaLinha()
        {
            line = "\r\n";
            gfx.DrawString(line, printFont_P, myBrush, leftMargin, YPosicao_vertical(printFont_P), new StringFormat());
            count += 1;
        }

        /// <summary>
        /// Fixed column titles for the item table, drawn in the medium font.
        /// </summary>
        private void Draw_Cabecalho_Itens()
        {
            gfx.DrawString("#|COD|DESC|QTD|UN|VL UN R$|VL TR R$*|VL ITEM R$", printFont_M, myBrush, leftMargin, YPosicao_vertical(printFont_P), new StringFormat());
            count += 1;
        }

        /// <summary>
        /// Each item takes two lines: number, code and description, then quantity, unit and values
        /// right-aligned.
        /// </summary>
        private void Draw_Itens()
        {
            string linha;
            string xProd;
            foreach (envCFeCFeInfCFeDet row in itens)
            {
                linha = String.Empty;
                // Drawing the description is retried with one trailing character removed each time
                // until the measured line fits PapelWidthMM; the code is left-padded with zeros to
                // four digits, so code 7 prints as 0007.
                xProd = row.prod.xProd.Trim();

                while (true)
                {
                    linha = row.nItem + " " + row.prod.cProd.PadLeft(4, '0') + " " + xProd;
                    linha = linha.ToUpper();

                    int largura = MeasureDisplayStringWidth(linha, printFont_It);

                    if (largura > PapelWidthMM)
                        xProd = xProd.Remove(xProd.Length - 1, 1);
                    else
                    {
                        line = linha;
                        gfx.DrawString(line, printFont_It, myBrush, leftMargin, YPosicao_vertical(printFont_P), new StringFormat());

                        count += 1;
                        break;
                    }
                }

                // Quantity is reformatted with two decimals and left-padded to 6 characters; the
                // values are placed after the unit.
                linha = Funcoes.DecToStr(Funcoes.StrToDec(row.prod.qCom), 2).PadLeft(6, ' ') + "  " + row.prod.uCom + " x   " + row.prod.vProd + "  " + row.prod.vItem.PadLeft(6, ' ') + "  " + row.prod.vItem.PadLeft(6, ' ');

                linha = linha.ToUpper();
                // The value line is accepted only at a measured width of 73 or 74: wider lines
                // lose their first character each pass, narrower ones are first left-padded to 60
                // characters, which right-aligns the values.
                while (true)
                {
                    int largura = MeasureDisplayStringWidth(linha, printFont_It);

                    if (largura == 73 || largura == 74)
                    {
                        line = linha;
                        gfx.DrawString(line, printFont_It, myBrush, leftMargin, YPosicao_vertical(printFont_P), new StringFormat());

                        count += 1;
                        break;
                    }
                    else if (largura > 74)
                        linha = linha.Remove(0, 1);
                    else
                        linha = linha.PadLeft(60, ' ');
                }
            }

            leftMargin = 0;
        }

        /// <summary>
        /// Single-line item variant: the whole row is rebuilt each pass, but only the description
        /// width decides, accepted at 21 or 22, trimmed from the end above 22 and right-padded to
        /// 18 below.
        /// </summary>
        private void Draw_ItensTest()
        {
            string linha;
            string xProd;
            foreach (envCFeCFeInfCFeDet row in itens)
            {
                linha = String.Empty;
                xProd = row.prod.xProd.Trim();

                while (true)
                {
                    linha = row.nItem + " " + row.prod.cProd.PadLeft(4, '0') + " " + xProd + " " + Funcoes.DecToStr(Funcoes.StrToDec(row.prod.qCom), 2) + " " + row.prod.uCom + " " + row.prod.vProd.PadLeft(6, ' ') + " " + row.prod.vItem.PadLeft(6, ' ') + " " + row.prod.vItem.PadLeft(6, ' ');

                    linha = linha.ToUpper();

                    int largura = (int)GetFontSize(xProd, printFont_It).Width;

                    if (largura == 21 || largura == 22)
                    {
                        line = linha;
                        gfx.DrawString(line, printFont_It, myBrush, leftMargin, YPosicao_vertical(printFont_P), new StringFormat());

                        count += 1;
                        break;
                    }
                    else if (largura > 22)
                        xProd = xProd.Remove(xProd.Length - 1, 1);
                    else
                        xProd = xProd.PadRight(18, ' ');
                }
            }

            leftMargin = 0;
        }

        /// <summary>
        /// With no client lines a fixed not-informed line is printed; otherwise each line is
        /// wrapped at maxChar in the medium font.
        /// </summary>
        private void Draw_Cliente()
        {
            if (linha_cliente.Count < 1)
            {
                line = "CPF/CNPJ NÃO INFORMADO";
                gfx.DrawString(line, printFont_M, myBrush, leftMargin, YPosicao_vertical(printFont_P), new StringFormat());

                count += 1;
            }
            else
            {
                foreach (string row in linha_cliente)
                {
                    if (row.Length > maxChar)
                    {
                        int start = 0;
                        int length = row.Length;
                        while (length > maxChar)
                        {
                            line = row;
                            leftMargin = 0;
                            gfx.DrawString(line.Substring(start, maxChar), printFont_M, myBrush, leftMargin, YPosicao_vertical(printFont_P), new StringFormat());
                            count += 1;
                            start += maxChar;
                            length -= maxChar;
                        }

                        line = row;
                        leftMargin = 0;
                        gfx.DrawString(line.Substring(start, line.Length - start), printFont_M, myBrush, leftMargin, YPosicao_vertical(printFont_P), new StringFormat());
                        count += 1;
                    }
                    else
                    {
                        line = row;
                        leftMargin = 0;
                        gfx.DrawString(line, printFont_M, myBrush, leftMargin, YPosicao_vertical(printFont_P), new StringFormat());
                        count += 1;
                    }
                }

                leftMargin = 0;
            }
        }

        /// <summary>
        /// SAT line centred in the bold medium font; throws on Length when AddLinhaSAT was never
        /// called.
        /// </summary>
        private void Draw_SAT()
        {
            line = LinhaCentral(linha_SAT, printFont_MN);

            leftMargin = 0;

            gfx.DrawString(line, printFont_MN, myBrush, leftMargin, YPosicao_vertical(printFont_P), new StringFormat());
            count += 1;
            leftMargin = 0;
        }

        /// <summary>
        /// Sale date centred in the small font; a null linha_data throws inside LinhaCentral.
        /// </summary>
        private void Draw_Data()
        {
            line = LinhaCentral(linha_data, printFont_P);

            leftMargin = 0;

            gfx.DrawString(line, printFont_P, myBrush, leftMargin, YPosicao_vertical(printFont_P), new StringFormat());
            count += 1;
            leftMargin = 0;
        }

        /// <summary>
        /// Each key line is centred and drawn on its own line, in insertion order.
        /// </summary>
        private void Draw_ChaveCfe()
        {
            foreach (string row in linha_ChaveCfe)
            {
                line = LinhaCentral(row, printFont_MN);

                leftMargin = 0;

                gfx.DrawString(line, printFont_MN, myBrush, leftMargin, YPosicao_vertical(printFont_P), new StringFormat());
                count += 1;
            }

            leftMargin = 0;
        }

        private void Draw_ChaveCfeCanc()
        {
            foreach (string row in linha_ChaveCfeCanc)
            {
                line = LinhaCentral(row, printFont_MN);

                leftMargin = 0;

                gfx.DrawString(line, printFont_MN, myBrush, leftMargin, YPosicao_vertical(printFont_P), new StringFormat());
                count += 1;
            }

            leftMargin = 0;
        }

        /// <summary>
        /// Totals use the bold medium font and are spread across the width by LinhaTotais.
        /// </summary>
        private void Draw_Totais()
        {
            foreach (DataRow row in dtTotal.Rows)
            {
                line = LinhaTotais(row[0].ToString(), row[1].ToString(), printFont_MN);

                leftMargin = 0;

                gfx.DrawString(line, printFont_MN, myBrush, leftMargin, YPosicao_vertical(printFont_P), new StringFormat());
                count += 1;
            }

            leftMargin = 0;
        }

        /// <summary>
        /// Payments use the regular medium font with the same alignment as the totals.
        /// </summary>
        private void Draw_Pgto()
        {
            foreach (DataRow row in dtPgto.Rows)
            {
                line = LinhaTotais(row[0].ToString(), row[1].ToString(), printFont_M);

                leftMargin = 0;

                gfx.DrawString(line, printFont_M, myBrush, leftMargin, YPosicao_vertical(printFont_P), new StringFormat());
                count += 1;
            }

            leftMargin = 0;
        }

        /// <summary>
        /// Footer of a sale: SAT line, date, blank, key lines, blank, then barcode and QR code
        /// below the text.
        /// </summary>
        private void Draw_rodape()
        {
            Draw_SAT();
            Draw_Data();
            Draw_PulaLinha();
            Draw_ChaveCfe();
            Draw_PulaLinha();
            DrawBarras();
            DrawQRCode();
        }

        /// <summary>
        /// Centred cancellation title in the small bold font.
        /// </summary>
        private void Draw_Canc()
        {
            line = LinhaCentral(linha_cancelamento, printFont_PPN);

            leftMargin = 0;

            gfx.DrawString(line, printFont_PPN, myBrush, leftMargin, YPosicao_vertical(printFont_P), new StringFormat());
            count += 1;
            leftMargin = 0;
        }

        internal void AddLinhaData(string p)
        {
            linha_data = p;
        }


        /// <summary>
        /// Same placement and height rule as DrawBarrasCanc, for the sale barcode.
        /// </summary>
        private void DrawBarras()
        {
            if (Barras != null)
            {
                try
                {
                    gfx.DrawImage(Barras, new Point(0, (int)YPosicao_vertical(printFont_P) + (int)UnidadeMono.Mm(3)));
                    double h = (((double)Barras.Height / (double)58) * 15);
                    imageHeight += (int)Math.Round(h) + 3;
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// Y for the next line is UnidadeMono.Mm of topMargin plus count times ParaMm of the font
        /// height plus imageHeight; the font only sets the line step, and most callers pass
        /// printFont_P whatever font they draw with.
        /// </summary>
        private float YPosicao_vertical(Font xFont)
        {
            // For count 10, a ParaMm font height of 3 and imageHeight 63, the sum is 0 + 30 + 63 =
            // 93 before Mm.
            return UnidadeMono.Mm(topMargin + ((count * UnidadeMono.ParaMm(xFont.GetHeight(gfx))) + imageHeight));
        }

        /// <summary>
        /// The QR code is drawn at x UnidadeMono.Mm(13), UnidadeMono.Mm(3) below the current line,
        /// and grows imageHeight by the same rule as the barcode.
        /// </summary>
        private void DrawQRCode()
        {
            if (QRCode != null)
            {
                try
                {
                    gfx.DrawImage(QRCode, new Point((int)UnidadeMono.Mm(13), (int)YPosicao_vertical(printFont_P) + (int)UnidadeMono.Mm(3)));
                    double h = (((double)QRCode.Height / (double)58) * 15);
                    imageHeight += (int)Math.Round(h) + 3;
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// Cancellation counterpart of DrawQRCode, reading QRCodeCanc.
        /// </summary>
        private void DrawQRCodeCanc()
        {
            if (QRCodeCanc != null)
            {
                try
                {
                    gfx.DrawImage(QRCodeCanc, new Point((int)UnidadeMono.Mm(13), (int)YPosicao_vertical(printFont_P) + (int)UnidadeMono.Mm(3)));
                    double h = (((double)QRCodeCanc.Height / (double)58) * 15);
                    imageHeight += (int)Math.Round(h) + 3;
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// Centres by padding spaces on both sides, using the width of one "a" to count how many
        /// characters fit in PapelWidthMM.
        /// </summary>
        public string LinhaCentral(string valor, Font f)
        {
            gfx.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            SizeF fontSize = UnidadeMono.Tamanho(gfx, "a", f, gfx.MeasureString("a", f, new PointF(0, 0), StringFormat.GenericTypographic));

            // For a character width of 1.5, 75 / 1.5 gives 50 columns; a 20-character value then
            // gets (50 - 20) / 2 = 15 spaces on each side.
            int charcLimite = (int)(PapelWidthMM / fontSize.Width);

            int espacos = (charcLimite - valor.Length) / 2;

            // A value as long as the limit or longer, or one with a single free column, is
            // returned unchanged.
            if (espacos > 0)
            {
                return "".PadLeft(espacos, ' ') + valor + "".PadRight(espacos, ' ');
            }

            return valor;
        }

        /// <summary>
        /// Puts pag at the left and valor at the right of a fixed 74-wide area, leaving two columns
        /// free at the end.
        /// </summary>
        private string LinhaTotais(string pag, string valor, Font f)
        {
            gfx.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            SizeF fontSize = UnidadeMono.Tamanho(gfx, "a", f, gfx.MeasureString("a", f, new PointF(0, 0), StringFormat.GenericTypographic));

            float pagewidth_mm = (float)74.0;

            // For a character width of 1.5, 74 / 1.5 gives 49 columns; "TOTAL" and "10,00" leave
            // 39, so 37 spaces go between them.
            int charcLimite = (int)(pagewidth_mm / fontSize.Width);

            int espacos = charcLimite - (pag.Length + valor.Length);

            // pag and valor together must leave at least two of the computed columns, since
            // PadLeft rejects a negative width.
            return pag + "".PadLeft(espacos - 2, ' ') + valor;
        }

        /// <summary>
        /// Measures with trailing spaces counted, so padded descriptions in Draw_ItensTest grow in
        /// width.
        /// </summary>
        private SizeF GetFontSize(string texto, Font f)
        {
            SizeF fontSize = gfx.MeasureString(texto, f, new PointF(0, 0), new StringFormat(StringFormatFlags.MeasureTrailingSpaces));

            return UnidadeMono.Tamanho(gfx, texto, f, fontSize);
        }

        /// <summary>
        /// Paper width figure; PapelWidthMM multiplies it by 10, giving 75, the limit used for
        /// centring and fitting lines.
        /// </summary>
        private float PapelWidth
        {
            get { return (float)7.5; }
        }

        /// <summary>
        /// 75 times 3.7795277 gives about 283.5 pixels.
        /// </summary>
        private float PapelWidthPX
        {
            get { return PapelWidthMM * PXPorMilimetro; }
        }

        private float PapelWidthMM
        {
            get { return PapelWidth * 10; }
        }

        private float MilimetroPorPX
        {
            get { return (float)0.0026458; }
        }

        private float PXPorMilimetro
        {
            // Pixels per millimetre at 96 dpi; MilimetroPorPX is one hundredth of its inverse.
            get { return (float)3.7795277; }
        }

        // Convert Milimeters to Pixels

        private float ConvertMMToPX(float mm)
        {
            // At 96 dpi, 75 mm gives about 283.5 pixels.
            return mm * PXPorMilimetro;
        }

        // Convert Pixels to Milimeters

        private float ConvertPXToMM(float px)
        {
            // Uses MilimetroPorPX, which is one hundredth of the millimetres per pixel, so the
            // result is a hundredth of the plain conversion.
            return px * MilimetroPorPX;
        }

        // Measure string width
        private int MeasureDisplayStringWidth(string text, Font font)
        {
            // Create string formatting options (used for measurment)
            StringFormat format = new StringFormat();

            // A 1000 by 1000 layout box keeps ordinary receipt lines from wrapping while they are
            // measured.
            RectangleF rect = new RectangleF(0, 0, 1000, 1000);
            // One range over the whole text gives a single region whose bounds span every
            // character.
            CharacterRange[] ranges = { new CharacterRange(0, text.Length) };
            Region[] regions = new Region[1];
            format.SetMeasurableCharacterRanges(ranges);

            regions = gfx.MeasureCharacterRanges(text, font, rect, format);

            // The right edge of the bounds is the drawn width, which is passed to
            // UnidadeMono.Largura, increased by 1 and truncated to int.
            rect = regions[0].GetBounds(gfx);

            return (int)(UnidadeMono.Largura(gfx, text, font, rect.Right) + 1.0f);
        }

        /// <summary>
        /// Stores the cancellation barcode drawn by DrawBarrasCanc.
        /// </summary>
        internal void AddBarrasCanc(Image image)
        {
            BarrasCanc = image;
        }

        internal void AddQRCodeCanc(Image qrCode)
        {
            QRCodeCanc = qrCode;
        }

        /// <summary>
        /// Trimmed here, unlike the sale date, before being centred by Draw_DataCanc.
        /// </summary>
        internal void AddLinhaDataCanc(string p)
        {
            linha_dataCanc = p.Trim();
        }

        /// <summary>
        /// Appends the cancellation key lines in order for Draw_ChaveCfeCanc.
        /// </summary>
        internal void AddLinhaChaveCanc(List<string> list)
        {
            linha_ChaveCfeCanc.AddRange(list);
        }
    }
}
