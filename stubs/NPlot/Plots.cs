// Stand-in for the NPlot charting library, which no package registry here serves. Written from
// parsemania's PlotForm calls: only the members it uses, each doing its work simply.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

namespace NPlot {
    /// <summary>World range of one axis. DateTime values are held as ticks.</summary>
    public class Axis {
        public double WorldMin;
        public double WorldMax;
        internal bool IsTime;

        internal string Format(double v) {
            return IsTime ? new DateTime((long)v).ToString("T") : v.ToString("G6");
        }
    }

    /// <summary>Once set on a surface, the labels of its plots are drawn in a box.</summary>
    public class Legend {
    }

    public interface IRectangleBrush {
        Brush Get(RectangleF rect);
    }

    public class RectangleBrushes {
        public class Solid : IRectangleBrush {
            private Color m_color;

            public Solid(Color color) {
                m_color = color;
            }

            public Brush Get(RectangleF rect) {
                return new SolidBrush(m_color);
            }
        }
    }

    public class Marker {
        /// <summary>
        /// This stub has only FilledCircle. NPlot's MarkerType also names other shapes, such as
        /// Circle, Square and Cross1.
        /// </summary>
        public enum MarkerType { FilledCircle }

        internal MarkerType Type;
        internal int Size;
        internal Color Color;

        public Marker(MarkerType type, int size, Color color) {
            Type = type;
            Size = size;
            Color = color;
        }
    }

    /// <summary>
    /// A plot of the AbscissaData and OrdinateData columns of a DataTable or DataView.
    /// </summary>
    public abstract class BasePlot {
        public object DataSource;
        public string AbscissaData;
        public string OrdinateData;
        public string Label;
        public Color Color = Color.Black;

        internal List<double> Xs = new List<double>();
        internal List<double> Ys = new List<double>();
        internal bool XIsTime;

        internal void ReadData() {
            Xs.Clear();
            Ys.Clear();
            IEnumerable rows = DataSource is DataTable ? ((DataTable)DataSource).DefaultView : (IEnumerable)DataSource;
            foreach (DataRowView row in rows) {
                object x = row[AbscissaData];
                object y = row[OrdinateData];
                if (x == DBNull.Value || y == DBNull.Value)
                    continue;
                XIsTime = x is DateTime;
                Xs.Add(XIsTime ? ((DateTime)x).Ticks : Convert.ToDouble(x));
                Ys.Add(Convert.ToDouble(y));
            }
        }

        /// <summary>Half the width a plot needs beside its outermost X values.</summary>
        internal virtual double XPad { get { return 0; } }

        internal virtual Color LegendColor { get { return Color; } }

        internal abstract void Draw(Graphics g, PointF[] points, float ybase);
    }

    public class LinePlot : BasePlot {
        public LinePlot(object dataSource) {
            DataSource = dataSource;
        }

        internal override void Draw(Graphics g, PointF[] points, float ybase) {
            if (points.Length > 1)
                g.DrawLines(new Pen(Color), points);
        }
    }

    public class PointPlot : BasePlot {
        public Marker Marker = new Marker(Marker.MarkerType.FilledCircle, 3, Color.Black);

        internal override Color LegendColor { get { return Marker.Color; } }

        internal override void Draw(Graphics g, PointF[] points, float ybase) {
            Brush b = new SolidBrush(Marker.Color);
            float r = Marker.Size;
            foreach (PointF p in points)
                g.FillEllipse(b, p.X - r, p.Y - r, 2 * r, 2 * r);
        }
    }

    public class HistogramPlot : BasePlot {
        public bool Center;
        public double BaseWidth = 1;
        public bool Filled;
        public IRectangleBrush RectangleBrush;

        internal float PixelWidth;

        internal override double XPad { get { return Center ? BaseWidth / 2 : BaseWidth; } }

        internal override void Draw(Graphics g, PointF[] points, float ybase) {
            foreach (PointF p in points) {
                float left = Center ? p.X - PixelWidth / 2 : p.X;
                RectangleF bar = new RectangleF(left, Math.Min(p.Y, ybase), Math.Max(PixelWidth, 1), Math.Abs(ybase - p.Y));
                if (Filled && RectangleBrush != null)
                    g.FillRectangle(RectangleBrush.Get(bar), bar);
                else
                    g.DrawRectangle(new Pen(Color), bar.X, bar.Y, bar.Width, bar.Height);
            }
        }
    }

    /// <summary>
    /// This stub holds only the two axis position enums. In NPlot, PlotSurface2D is the drawing
    /// surface itself, with members such as Add for plots, and this stub has none of them.
    /// </summary>
    public class PlotSurface2D {
        public enum XAxisPosition { Top, Bottom }
        public enum YAxisPosition { Left, Right }
    }
}
