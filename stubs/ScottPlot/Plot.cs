// Stand-in for the ScottPlot 4 plotting library: a plain renderer with only what the scene editor
// calls. Scatters are drawn with System.Drawing, as lines where lineWidth > 0 and as markers where
// markerSize > 0, fitted to the data at the same scale on x and y.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace ScottPlot
{
    public class PlottableScatter
    {
        public double[] xs;
        public double[] ys;
        public Color color;
        public double lineWidth;
        public double markerSize;

        public PlottableScatter(double[] xs, double[] ys, Color color, double lineWidth, double markerSize)
        {
            this.xs = xs;
            this.ys = ys;
            this.color = color;
            this.lineWidth = lineWidth;
            this.markerSize = markerSize;
        }
    }

    public class Plot
    {
        private readonly List<PlottableScatter> plottables = new List<PlottableScatter>();

        public PlottableScatter PlotScatter(double[] xs, double[] ys, Color color, double lineWidth = 1, double markerSize = 0)
        {
            var scatter = new PlottableScatter(xs, ys, color, lineWidth, markerSize);
            plottables.Add(scatter);
            return scatter;
        }

        public void Remove(PlottableScatter scatter)
        {
            plottables.Remove(scatter);
        }

        public void Clear()
        {
            plottables.Clear();
        }

        public List<PlottableScatter> GetPlottables()
        {
            return plottables;
        }
    }

    /// <summary>
    /// A control that shows one Plot; Render redraws it.
    /// </summary>
    public class FormsPlot : UserControl
    {
        public readonly Plot plt = new Plot();

        private const int PlotMargin = 20;
        private double scale = 1, xMin, yMax;

        public FormsPlot()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        /// <summary>
        /// Fits the view to the data and redraws.
        /// </summary>
        public void Render()
        {
            Fit();
            Invalidate();
        }

        /// <summary>
        /// Plot coordinates of a pixel of this control, in the view of the last Render.
        /// </summary>
        public PointF CoordinateFromPixel(Point pixel)
        {
            return new PointF((float)(xMin + (pixel.X - PlotMargin) / scale), (float)(yMax - (pixel.Y - PlotMargin) / scale));
        }

        public PointF PixelFromCoordinate(double x, double y)
        {
            return new PointF((float)(PlotMargin + (x - xMin) * scale), (float)(PlotMargin + (yMax - y) * scale));
        }

        private void Fit()
        {
            var xs = plt.GetPlottables().SelectMany(p => p.xs).ToList();
            var ys = plt.GetPlottables().SelectMany(p => p.ys).ToList();
            if (xs.Count == 0)
                return;
            double width = Math.Max(xs.Max() - xs.Min(), 1e-6), height = Math.Max(ys.Max() - ys.Min(), 1e-6);
            scale = Math.Max(Math.Min((ClientSize.Width - 2 * PlotMargin) / width, (ClientSize.Height - 2 * PlotMargin) / height), 1e-6);
            // Centres the data in the control.
            xMin = xs.Min() - ((ClientSize.Width - 2 * PlotMargin) / scale - width) / 2;
            yMax = ys.Max() + ((ClientSize.Height - 2 * PlotMargin) / scale - height) / 2;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Render();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            foreach (var scatter in plt.GetPlottables().ToList())
            {
                var points = scatter.xs.Zip(scatter.ys, (x, y) => PixelFromCoordinate(x, y)).ToArray();
                if (scatter.lineWidth > 0 && points.Length > 1)
                    using (var pen = new Pen(scatter.color, (float)scatter.lineWidth))
                        e.Graphics.DrawLines(pen, points);
                if (scatter.markerSize > 0)
                    using (var brush = new SolidBrush(scatter.color))
                        foreach (var p in points)
                            e.Graphics.FillEllipse(brush, p.X - (float)scatter.markerSize / 2, p.Y - (float)scatter.markerSize / 2, (float)scatter.markerSize, (float)scatter.markerSize);
            }
        }
    }
}
