// Stand-in for GDI+ millimetre page units, for running on Linux/Mono. libgdiplus ignores
// PageUnit for text: it draws a font at its size in 96 dpi pixels, one pixel per point on a
// printer page and one per pixel on the preview bitmap; it measures text in whole 96 dpi pixels
// and draws an image one unit per pixel, while Font.GetHeight follows PageUnit. On Mono the
// receipt layouts therefore draw on a page in points (pixels in the preview) taken as 96 dpi
// pixels, and the millimetres they compute are converted here. On Windows nothing changes: the
// page is in millimetres and every value passes through as it is.
using System;
using System.Drawing;
using System.Drawing.Printing;

namespace zenvara.sat.imprimir
{
    internal static class UnidadeMono
    {
        private static readonly bool mono = Type.GetType("Mono.Runtime") != null;

        // Drawing units per millimetre, and millimetres per unit of Font.GetHeight.
        private static float escala = 1;
        private static float altura = 1;

        /// <summary>
        /// Takes the place of e.Graphics.PageUnit = GraphicsUnit.Millimeter.
        /// </summary>
        internal static void Preparar(object sender, Graphics g)
        {
            if (!mono)
            {
                g.PageUnit = GraphicsUnit.Millimeter;
                return;
            }
            bool preview = ((PrintDocument)sender).PrintController.IsPreview;
            g.PageUnit = preview ? GraphicsUnit.Pixel : GraphicsUnit.Point;
            escala = 96F / 25.4F;
            altura = 25.4F / (preview ? g.DpiX : 72F);
        }

        /// <summary>Millimetres to drawing units.</summary>
        internal static float Mm(float mm)
        {
            return mm * escala;
        }

        /// <summary>Font.GetHeight on the page to millimetres.</summary>
        internal static float ParaMm(float alturaFonte)
        {
            return alturaFonte * altura;
        }

        /// <summary>
        /// Width in millimetres of the text whose measured width is medida. On Mono the text is
        /// measured again with the font ten times larger, since whole-pixel widths at 96 dpi are too
        /// coarse for the layouts' millimetre loops.
        /// </summary>
        internal static float Largura(Graphics g, string texto, Font f, float medida)
        {
            return mono ? Tamanho(g, texto, f, SizeF.Empty).Width : medida;
        }

        internal static SizeF Tamanho(Graphics g, string texto, Font f, SizeF medida)
        {
            if (!mono)
                return medida;
            using (Font grande = new Font(f.FontFamily, f.Size * 10, f.Style, f.Unit))
            using (StringFormat formato = new StringFormat(StringFormat.GenericTypographic))
            {
                formato.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
                SizeF s = g.MeasureString(texto, grande, PointF.Empty, formato);
                return new SizeF(s.Width * 2.54F / 96F, s.Height * 2.54F / 96F);
            }
        }
    }
}
