// Stand-in for the chart library System.Windows.Forms.DataVisualization, for running on Linux/Mono
// (Mono's own assembly throws NotImplementedException as soon as a chart is built). It has only the
// types and members that SATMonitor's FrmStatusOperacional uses, and draws the doughnut and its
// legend with GDI+ in OnPaint.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType { Doughnut }

    /// <summary>None: no palette, every slice takes the series' Color; BrightPastel: a colour a slice.</summary>
    public enum ChartColorPalette { None, BrightPastel }

    public enum TextAntiAliasingQuality { Normal }

    public class Chart : Control, ISupportInitialize
    {
        private bool iniciando;

        public Chart()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            ChartAreas = new ChartAreaCollection();
            Legends = new LegendCollection();
            Series = new SeriesCollection(this);
            BorderSkin = new BorderSkin();
        }

        public ChartAreaCollection ChartAreas { get; private set; }
        public LegendCollection Legends { get; private set; }
        public SeriesCollection Series { get; private set; }
        /// <summary>No skin style is ever set, so the skin draws nothing; its colours are kept.</summary>
        public BorderSkin BorderSkin { get; private set; }
        public Color BorderlineColor { get; set; }
        public ChartColorPalette Palette { get; set; }
        public TextAntiAliasingQuality TextAntiAliasingQuality { get; set; }

        public void BeginInit()
        {
            iniciando = true;
        }

        public void EndInit()
        {
            iniciando = false;
            Invalidate();
        }

        internal void Redesenhar()
        {
            if (!iniciando)
                Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            if (TextAntiAliasingQuality == TextAntiAliasingQuality.Normal)
                g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

            // Legends sit on the right, one beside the other; the chart areas share what is left.
            Rectangle resto = ClientRectangle;
            foreach (Legend legenda in Legends)
                resto = DesenharLegenda(g, legenda, resto);

            foreach (ChartArea area in ChartAreas)
            {
                using (var fundo = new SolidBrush(area.BackColor.IsEmpty ? BackColor : area.BackColor))
                    g.FillRectangle(fundo, resto);
                foreach (Series serie in Series.Where(s => s.ChartArea == area.Name))
                    DesenharRosca(g, area, serie, resto, area.BackColor.IsEmpty ? BackColor : area.BackColor);
            }

            if (!BorderlineColor.IsEmpty)
                using (var caneta = new Pen(BorderlineColor))
                    g.DrawRectangle(caneta, 0, 0, Width - 1, Height - 1);
        }

        private Rectangle DesenharLegenda(Graphics g, Legend legenda, Rectangle resto)
        {
            var itens = Series.Where(s => s.Legend == legenda.Name)
                              .SelectMany(s => s.Points.Select((p, i) => new { Texto = p.Texto, Cor = CorFatia(s, i) }))
                              .ToList();
            if (itens.Count == 0)
                return resto;

            int linha = Font.Height + 4;
            int quadro = Font.Height - 2;
            int largura = 8 + quadro + 4 + (int)Math.Ceiling(itens.Max(i => g.MeasureString(i.Texto, Font).Width)) + 8;
            largura = Math.Min(largura, resto.Width / 2);
            int altura = itens.Count * linha + 8;
            var caixa = new Rectangle(resto.Right - largura, resto.Top + (resto.Height - altura) / 2, largura, altura);

            using (var fundo = new SolidBrush(legenda.BackColor.IsEmpty ? BackColor : legenda.BackColor))
                g.FillRectangle(fundo, caixa);
            using (var texto = new SolidBrush(ForeColor))
            {
                int y = caixa.Top + 4;
                foreach (var item in itens)
                {
                    var marca = new Rectangle(caixa.Left + 8, y + (linha - quadro) / 2, quadro, quadro);
                    using (var cor = new SolidBrush(item.Cor))
                        g.FillRectangle(cor, marca);
                    using (var contorno = new Pen(Escurecer(item.Cor, 0.4)))
                        g.DrawRectangle(contorno, marca);
                    g.DrawString(item.Texto, Font, texto, marca.Right + 4, y + (linha - Font.Height) / 2);
                    y += linha;
                }
            }
            return new Rectangle(resto.Left, resto.Top, resto.Width - largura, resto.Height);
        }

        /// <summary>
        /// Slices go clockwise from the top, turned by Area3DStyle.Rotation. In 3D the ring is tilted
        /// by Inclination (0 = seen from above) and gets a darker side whose height grows with it.
        /// </summary>
        private void DesenharRosca(Graphics g, ChartArea area, Series serie, Rectangle espaco, Color fundoArea)
        {
            double total = serie.Points.Sum(p => Math.Max(0, p.YValues[0]));
            if (total <= 0)
                return;

            bool em3D = area.Area3DStyle.Enable3D;
            double inclinacao = em3D ? area.Area3DStyle.Inclination * Math.PI / 180 : 0;
            float achatamento = (float)Math.Cos(inclinacao);
            float fatorLado = (float)(0.15 * Math.Sin(inclinacao));

            Rectangle r = Rectangle.Inflate(espaco, -6, -6);
            float diametro = Math.Min(r.Width, r.Height / (achatamento + fatorLado));
            if (diametro < 4)
                return;
            float lado = diametro * fatorLado;
            var elipse = new RectangleF(r.Left + (r.Width - diametro) / 2,
                                        r.Top + (r.Height - diametro * achatamento - lado) / 2,
                                        diametro, diametro * achatamento);
            // The hole is half of the ring's diameter.
            var furo = RectangleF.Inflate(elipse, -elipse.Width / 4, -elipse.Height / 4);

            float inicio = -90 + (em3D ? area.Area3DStyle.Rotation : 0);
            var fatias = new (float Inicio, float Varredura, Color Cor)[serie.Points.Count];
            float angulo = inicio;
            for (int i = 0; i < fatias.Length; i++)
            {
                float varredura = (float)(360 * Math.Max(0, serie.Points[i].YValues[0]) / total);
                fatias[i] = (angulo, varredura, CorFatia(serie, i));
                angulo += varredura;
            }

            // Side of the ring: the slices stacked downwards in a darker shade.
            for (int dy = (int)lado; dy > 0; dy--)
                foreach (var f in fatias.Where(f => f.Varredura > 0))
                    using (var pincel = new SolidBrush(Escurecer(f.Cor, 0.3)))
                        g.FillPie(pincel, elipse.X, elipse.Y + dy, elipse.Width, elipse.Height, f.Inicio, f.Varredura);

            Color linha = Escurecer(serie.Color.IsEmpty ? Color.Gray : serie.Color, 0.65);
            using (var contorno = new Pen(linha))
            {
                foreach (var f in fatias.Where(f => f.Varredura > 0))
                {
                    using (var pincel = new SolidBrush(f.Cor))
                        g.FillPie(pincel, elipse.X, elipse.Y, elipse.Width, elipse.Height, f.Inicio, f.Varredura);
                    g.DrawPie(contorno, elipse.X, elipse.Y, elipse.Width, elipse.Height, f.Inicio, f.Varredura);
                }
                if (lado > 0)
                {
                    g.DrawArc(contorno, elipse.X, elipse.Y + lado, elipse.Width, elipse.Height, 0, 180);
                    float meio = elipse.Y + elipse.Height / 2;
                    g.DrawLine(contorno, elipse.Left, meio, elipse.Left, meio + lado);
                    g.DrawLine(contorno, elipse.Right, meio, elipse.Right, meio + lado);
                }

                // The hole shows the area's background and, in 3D, the far inner wall of the ring.
                using (var caminho = new GraphicsPath())
                {
                    caminho.AddEllipse(furo);
                    Region recorte = g.Clip;
                    g.SetClip(caminho, CombineMode.Intersect);
                    // The slice that covers the top (-90 degrees) is the one seen inside the hole.
                    var atras = fatias.Where(f => f.Varredura > 0)
                                      .OrderBy(f => ((-90 - f.Inicio) % 360 + 360) % 360 - f.Varredura).First();
                    using (var parede = new SolidBrush(Escurecer(atras.Cor, 0.3)))
                        g.FillEllipse(parede, furo);
                    using (var pincel = new SolidBrush(fundoArea))
                        g.FillEllipse(pincel, furo.X, furo.Y + lado, furo.Width, furo.Height);
                    g.Clip = recorte;
                }
                g.DrawEllipse(contorno, furo);
            }
        }

        private static readonly Color[] BrightPastel =
        {
            Color.FromArgb(65, 140, 240), Color.FromArgb(252, 180, 65), Color.FromArgb(224, 64, 10), Color.FromArgb(5, 100, 146)
        };

        /// <summary>
        /// A palette gives each slice its next colour; with no palette every slice takes the
        /// series' Color.
        /// </summary>
        private Color CorFatia(Series serie, int indice)
        {
            if (Palette == ChartColorPalette.BrightPastel)
                return BrightPastel[indice % BrightPastel.Length];
            return serie.Color.IsEmpty ? Color.Gray : serie.Color;
        }

        private static Color Escurecer(Color cor, double fator)
        {
            return Color.FromArgb(255, (int)(cor.R * (1 - fator)), (int)(cor.G * (1 - fator)), (int)(cor.B * (1 - fator)));
        }
    }

    public class BorderSkin
    {
        public Color BackColor { get; set; }
        public Color PageColor { get; set; }
    }

    public class ChartArea
    {
        public ChartArea()
        {
            Area3DStyle = new ChartArea3DStyle();
        }

        public string Name { get; set; }
        public Color BackColor { get; set; }
        public ChartArea3DStyle Area3DStyle { get; private set; }
    }

    public class ChartArea3DStyle
    {
        public bool Enable3D { get; set; }
        /// <summary>Tilt in degrees: 0 looks straight down on the ring.</summary>
        public int Inclination { get; set; }
        /// <summary>Turn in degrees of the first slice's start, clockwise from the top.</summary>
        public int Rotation { get; set; }
    }

    public class Legend
    {
        public string Name { get; set; }
        public Color BackColor { get; set; }
    }

    public class Series
    {
        public Series()
        {
            Points = new DataPointCollection();
        }

        public string Name { get; set; }
        /// <summary>Name of the ChartArea it is drawn in.</summary>
        public string ChartArea { get; set; }
        /// <summary>Name of the Legend that lists its points.</summary>
        public string Legend { get; set; }
        public SeriesChartType ChartType { get; set; }
        public Color Color { get; set; }
        /// <summary>Doughnuts have no markers; kept as set.</summary>
        public Color MarkerColor { get; set; }
        public DataPointCollection Points { get; private set; }
    }

    public class DataPoint
    {
        /// <summary>Text given as the X value (the legend shows it); empty for a numeric X.</summary>
        internal string AxisLabel { get; set; }
        internal double XValue { get; set; }
        internal double[] YValues { get; set; }

        internal string Texto => string.IsNullOrEmpty(AxisLabel) ? XValue.ToString() : AxisLabel;
    }

    public class ChartAreaCollection : Collection<ChartArea> { }

    public class LegendCollection : Collection<Legend> { }

    public class SeriesCollection : Collection<Series>
    {
        private readonly Chart dono;

        internal SeriesCollection(Chart dono)
        {
            this.dono = dono;
        }

        protected override void InsertItem(int index, Series item)
        {
            item.Points.Dono = dono;
            base.InsertItem(index, item);
            dono.Redesenhar();
        }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        internal Chart Dono { get; set; }

        /// <summary>A text X value becomes the point's AxisLabel; a number its XValue.</summary>
        public int AddXY(object xValue, object yValue)
        {
            var ponto = new DataPoint { YValues = new[] { Convert.ToDouble(yValue) } };
            if (xValue is string texto)
                ponto.AxisLabel = texto;
            else
                ponto.XValue = Convert.ToDouble(xValue);
            Add(ponto);
            return Count - 1;
        }

        protected override void InsertItem(int index, DataPoint item)
        {
            base.InsertItem(index, item);
            Dono?.Redesenhar();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Dono?.Redesenhar();
        }
    }
}
