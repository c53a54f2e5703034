using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace XP.CChart {
    /// <summary>
    /// One measured point; Index is the 1-based position shown on the bottom axis when XIsTime is off.
    /// </summary>
    public class ChartData {
        public ChartData(double value, string valStr, DateTime time, string flags, int index) {
            this.Value = value;
            this.ValStr = valStr;
            this.Time = time;
            this.Flags = flags;
            this.Index = index;
        }

        public double Value { get; set; }
        public string ValStr { get; set; }
        public DateTime Time { get; set; }
        public string Flags { get; set; }
        public int Index { get; set; }
    }

    /// <summary>
    /// Margin is the axis' distance in pixels from the control edge to the plot area.
    /// </summary>
    public class Axis {
        public string Title { get; set; }
        public int Margin { get; set; }
    }

    public class Line {
        public List<ChartData> ShowDatas = new List<ChartData>();
        public Color Color = Color.Red;
    }

    /// <summary>
    /// Line chart; every line is scaled to the common min/max of all points.
    /// </summary>
    public class CChart : Control {
        private const int TopMargin = 20;
        private const int Ticks = 5;

        public CChart() {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            LeftAxis = new Axis { Margin = 60 };
            RightAxis = new Axis { Margin = 20 };
            BottomAxis = new Axis { Margin = 40 };
            Background = Color.White;
            Lines = new List<Line> { new Line() };
        }

        public string Title { get; set; }
        public Axis LeftAxis { get; set; }
        public Axis RightAxis { get; set; }
        public Axis BottomAxis { get; set; }
        public int ValueDot { get; set; }
        public Color Background { get; set; }
        public bool XIsTime { get; set; }
        public bool AllowZoom { get; set; }
        public bool AllowConvertValue { get; set; }
        public bool AllowAgilelyDrawData { get; set; }
        public Color IndicatorColor { get; set; }
        public bool IndicatorEnable { get; set; }
        public bool IsSyncYAxis { get; set; }
        public double XStep { get; set; }
        public List<Line> Lines { get; set; }

        public void addData(ChartData data, int line) {
            Lines[line].ShowDatas.Add(data);
            Invalidate();
        }

        public void Clear() {
            foreach(var l in Lines) {
                l.ShowDatas.Clear();
            }
            Invalidate();
        }

        /// <summary>
        /// Renders at the current size, or 800x600 when the control has no size yet.
        /// </summary>
        public void SaveToPiture(string file) {
            int w = Width > 0 ? Width : 800;
            int h = Height > 0 ? Height : 600;
            using(var bmp = new Bitmap(w, h)) {
                using(var g = Graphics.FromImage(bmp)) {
                    Draw(g, w, h);
                }
                bmp.Save(file, ImageFormat.Png);
            }
        }

        protected override void OnPaint(PaintEventArgs e) {
            Draw(e.Graphics, Width, Height);
        }

        private void Draw(Graphics g, int w, int h) {
            using(var bg = new SolidBrush(Background)) {
                g.FillRectangle(bg, 0, 0, w, h);
            }
            var fg = Brushes.Black;
            if(!string.IsNullOrEmpty(Title)) {
                var sf = new StringFormat { Alignment = StringAlignment.Center };
                g.DrawString(Title, Font, fg, new RectangleF(0, 2, w, TopMargin), sf);
            }
            var plot = new Rectangle(LeftAxis.Margin, TopMargin, w - LeftAxis.Margin - RightAxis.Margin,
                h - TopMargin - BottomAxis.Margin);
            if(plot.Width <= 0 || plot.Height <= 0) {
                return;
            }
            g.DrawLine(Pens.Black, plot.Left, plot.Top, plot.Left, plot.Bottom);
            g.DrawLine(Pens.Black, plot.Left, plot.Bottom, plot.Right, plot.Bottom);

            // Common value range and point count over all lines.
            double min = double.MaxValue, max = double.MinValue;
            int count = 0;
            foreach(var l in Lines) {
                foreach(var d in l.ShowDatas) {
                    min = Math.Min(min, d.Value);
                    max = Math.Max(max, d.Value);
                }
                count = Math.Max(count, l.ShowDatas.Count);
            }
            if(count == 0) {
                min = 0;
                max = 1;
            } else if(max - min == 0) {
                double pad = min == 0 ? 1 : Math.Abs(min) * 0.1;
                min -= pad;
                max += pad;
            }

            var right = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center };
            var center = new StringFormat { Alignment = StringAlignment.Center };
            using(var grid = new Pen(Color.LightGray)) {
                for(int i = 0; i <= Ticks; i++) {
                    float y = plot.Bottom - plot.Height * i / (float)Ticks;
                    if(i > 0) {
                        g.DrawLine(grid, plot.Left + 1, y, plot.Right, y);
                    }
                    double v = min + (max - min) * i / Ticks;
                    g.DrawString(v.ToString("F" + ValueDot), Font, fg, plot.Left - 4, y, right);
                }
            }

            // Bottom labels come from the longest line's points, at most Ticks + 1 of them.
            Line longest = Lines.Count > 0 ? Lines[0] : null;
            foreach(var l in Lines) {
                if(l.ShowDatas.Count > longest.ShowDatas.Count) {
                    longest = l;
                }
            }
            int labels = Math.Min(count, Ticks + 1);
            for(int i = 0; i < labels; i++) {
                int k = labels == 1 ? 0 : (count - 1) * i / (labels - 1);
                var d = longest.ShowDatas[k];
                string s = XIsTime ? d.Time.ToString("HH:mm:ss") : d.Index.ToString();
                g.DrawString(s, Font, fg, XOf(plot, k, count), plot.Bottom + 4, center);
            }

            if(!string.IsNullOrEmpty(LeftAxis.Title)) {
                var mid = new StringFormat { LineAlignment = StringAlignment.Center };
                g.DrawString(LeftAxis.Title, Font, fg, 4, plot.Top + plot.Height / 2f, mid);
            }
            if(!string.IsNullOrEmpty(BottomAxis.Title)) {
                g.DrawString(BottomAxis.Title, Font, fg, plot.Left + plot.Width / 2f, h - Font.Height - 4, center);
            }

            foreach(var l in Lines) {
                int n = l.ShowDatas.Count;
                if(n == 0) {
                    continue;
                }
                var pts = new PointF[n];
                for(int i = 0; i < n; i++) {
                    float y = (float)(plot.Bottom - (l.ShowDatas[i].Value - min) / (max - min) * plot.Height);
                    pts[i] = new PointF(XOf(plot, i, count), y);
                }
                using(var pen = new Pen(l.Color, 1.5f)) {
                    if(n == 1) {
                        g.FillEllipse(pen.Brush, pts[0].X - 2, pts[0].Y - 2, 4, 4);
                    } else {
                        g.DrawLines(pen, pts);
                    }
                }
            }
        }

        private static float XOf(Rectangle plot, int i, int count) {
            return count <= 1 ? plot.Left : plot.Left + plot.Width * i / (float)(count - 1);
        }
    }
}
