// Stand-in for System.Windows.Forms.DataVisualization.Charting (the .NET Framework chart control).
//
// Mono's assembly of that name leaves the control unimplemented (adding a chart area throws
// NotImplementedException, nothing is drawn, SaveImage throws), so the forms that hold charts could
// not even be made. This file gives the part of the control's API that the program uses, with a plain
// renderer: one chart area filling the control, X and Y axes (automatic or fixed limits, major grid,
// label formats), the primary and secondary Y axis, series of the types Line, FastLine, Point, Column
// and Range (a band between two Y values per point), a legend and titles; SaveImage writes what is
// drawn (EMF is written as PNG). Zooming, scrolling and cursors keep their settings but do nothing.
// HitTest finds the data point nearest to a mouse position.
namespace System.Windows.Forms.DataVisualization.Charting
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Globalization;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>Chart types.</summary>
    public enum SeriesChartType
    {
        Point = 0,
        FastPoint = 1,
        Bubble = 2,
        Line = 3,
        Spline = 4,
        StepLine = 5,
        FastLine = 6,
        Bar = 7,
        StackedBar = 8,
        StackedBar100 = 9,
        Column = 10,
        StackedColumn = 11,
        StackedColumn100 = 12,
        Area = 13,
        SplineArea = 14,
        StackedArea = 15,
        StackedArea100 = 16,
        Pie = 17,
        Doughnut = 18,
        Stock = 19,
        Candlestick = 20,
        Range = 21,
        SplineRange = 22,
        RangeBar = 23,
        RangeColumn = 24,
    }

    /// <summary>Image formats of SaveImage.</summary>
    public enum ChartImageFormat
    {
        Jpeg = 0,
        Png = 1,
        Bmp = 2,
        Tiff = 3,
        Gif = 4,
        Emf = 5,
        EmfDual = 6,
        EmfPlus = 7,
    }

    /// <summary>Line dash styles.</summary>
    public enum ChartDashStyle
    {
        NotSet = 0,
        Dash = 1,
        DashDot = 2,
        DashDotDot = 3,
        Dot = 4,
        Solid = 5,
    }

    /// <summary>Primary or secondary axis.</summary>
    public enum AxisType
    {
        Primary = 0,
        Secondary = 1,
    }

    /// <summary>Gradient styles (kept, drawn as plain colour).</summary>
    public enum GradientStyle
    {
        None = 0,
        LeftRight = 1,
        TopBottom = 2,
        Center = 3,
        DiagonalLeft = 4,
        DiagonalRight = 5,
        HorizontalCenter = 6,
        VerticalCenter = 7,
    }

    /// <summary>Kinds of chart element HitTest finds.</summary>
    public enum ChartElementType
    {
        Nothing = 0,
        Title = 1,
        PlottingArea = 2,
        Axis = 3,
        TickMarks = 4,
        Gridlines = 5,
        StripLines = 6,
        AxisLabelImage = 7,
        AxisLabels = 8,
        AxisTitle = 9,
        ScrollBarThumbTracker = 10,
        ScrollBarSmallDecrement = 11,
        ScrollBarSmallIncrement = 12,
        ScrollBarLargeDecrement = 13,
        ScrollBarLargeIncrement = 14,
        ScrollBarZoomReset = 15,
        DataPoint = 16,
        DataPointLabel = 17,
        LegendArea = 18,
        LegendTitle = 19,
        LegendHeader = 20,
        LegendItem = 21,
        Annotation = 22,
    }

    /// <summary>Text orientation of axis titles.</summary>
    public enum TextOrientation
    {
        Auto = 0,
        Horizontal = 1,
        Rotated90 = 2,
        Rotated270 = 3,
        Stacked = 4,
    }

    /// <summary>Interval types (kept only).</summary>
    public enum DateTimeIntervalType
    {
        Auto = 0,
        Number = 1,
        Years = 2,
        Months = 3,
        Weeks = 4,
        Days = 5,
        Hours = 6,
        Minutes = 7,
        Seconds = 8,
        Milliseconds = 9,
        NotSet = 10,
    }

    /// <summary>
    /// An element of a chart known by its name.
    /// </summary>
    public abstract class ChartNamedElement : IDisposable
    {
        private string m_Name = string.Empty;

        /// <summary>Name of the element.</summary>
        public virtual string Name
        {
            get { return m_Name; }
            set { m_Name = value ?? string.Empty; }
        }

        /// <summary>Anything the program keeps with the element.</summary>
        public object Tag { get; set; }

        internal Chart Owner { get; set; }

        /// <summary>Releases nothing.</summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Elements of a chart, reachable by index and by name; a change redraws the chart.
    /// </summary>
    public class ChartNamedElementCollection<T> : Collection<T>, IDisposable where T : ChartNamedElement
    {
        private readonly Chart m_Chart;

        internal ChartNamedElementCollection(Chart chart)
        {
            m_Chart = chart;
        }

        /// <summary>The element of a name; ArgumentException when there is none.</summary>
        public T this[string name]
        {
            get
            {
                T item = FindByName(name);
                if (item == null)
                {
                    throw new ArgumentException(string.Format("A chart element with the name '{0}' could not be found in the '{1}'.", name, GetType().Name));
                }
                return item;
            }
        }

        /// <summary>The element of a name, or null.</summary>
        public T FindByName(string name)
        {
            foreach (T item in this)
            {
                if (item.Name == name)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>Index of the element of a name, or -1.</summary>
        public int IndexOf(string name)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Name == name)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>Releases nothing.</summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Names are not checked in this stub, so an element whose name is already in the
        /// collection is added as a second one and FindByName then returns the first. The library
        /// throws an ArgumentException for a duplicate name.
        /// </summary>
        protected override void InsertItem(int index, T item)
        {
            item.Owner = m_Chart;
            base.InsertItem(index, item);
            Changed();
        }

        protected override void SetItem(int index, T item)
        {
            item.Owner = m_Chart;
            base.SetItem(index, item);
            Changed();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Changed();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Changed();
        }

        private void Changed()
        {
            if (m_Chart != null)
            {
                m_Chart.Invalidate();
            }
        }
    }

    /// <summary>Chart areas of a chart.</summary>
    public class ChartAreaCollection : ChartNamedElementCollection<ChartArea>
    {
        internal ChartAreaCollection(Chart chart) : base(chart)
        {
        }

        /// <summary>Adds an area of a name.</summary>
        public ChartArea Add(string name)
        {
            ChartArea area = new ChartArea(name);
            Add(area);
            return area;
        }
    }

    /// <summary>Legends of a chart.</summary>
    public class LegendCollection : ChartNamedElementCollection<Legend>
    {
        internal LegendCollection(Chart chart) : base(chart)
        {
        }

        /// <summary>Adds a legend of a name.</summary>
        public Legend Add(string name)
        {
            Legend legend = new Legend(name);
            Add(legend);
            return legend;
        }
    }

    /// <summary>Series of a chart.</summary>
    public class SeriesCollection : ChartNamedElementCollection<Series>
    {
        private readonly Chart m_Owner;

        internal SeriesCollection(Chart chart) : base(chart)
        {
            m_Owner = chart;
        }

        /// <summary>Adds a series of a name, drawn in the chart's first chart area.</summary>
        public Series Add(string name)
        {
            Series series = new Series(name);
            if ((m_Owner != null) && (m_Owner.ChartAreas.Count > 0))
            {
                series.ChartArea = m_Owner.ChartAreas[0].Name;
            }
            Add(series);
            return series;
        }
    }

    /// <summary>Titles of a chart.</summary>
    public class TitleCollection : ChartNamedElementCollection<Title>
    {
        internal TitleCollection(Chart chart) : base(chart)
        {
        }

        /// <summary>Adds a title of a text.</summary>
        public Title Add(string text)
        {
            Title title = new Title(text);
            Add(title);
            return title;
        }
    }

    /// <summary>A title above the chart area.</summary>
    public class Title : ChartNamedElement
    {
        public Title()
        {
        }

        public Title(string text)
        {
            Text = text;
        }

        /// <summary>Text of the title.</summary>
        public string Text { get; set; }
    }

    /// <summary>Grid lines or tick marks of an axis.</summary>
    public class Grid
    {
        public Grid()
        {
            Enabled = true;
            Interval = double.NaN;
            LineColor = Color.Silver;
        }

        public bool Enabled { get; set; }

        /// <summary>Distance of the lines: after drawing, the distance used.</summary>
        public double Interval { get; set; }

        public Color LineColor { get; set; }
    }

    /// <summary>Labels of an axis.</summary>
    public class LabelStyle
    {
        public LabelStyle()
        {
            Enabled = true;
            Format = string.Empty;
            IsEndLabelVisible = true;
        }

        public bool Enabled { get; set; }

        /// <summary>Format of the values: a .NET numeric format, optionally in braces ("{F2}").</summary>
        public string Format { get; set; }

        public bool IsEndLabelVisible { get; set; }

        internal string FormatValue(double value)
        {
            string format = Format ?? string.Empty;
            if (format.StartsWith("{") && format.EndsWith("}"))
            {
                format = format.Substring(1, format.Length - 2);
                if (format.StartsWith("0:"))
                {
                    format = format.Substring(2);
                }
            }
            try
            {
                return (format.Length > 0) ? value.ToString(format, CultureInfo.CurrentCulture) : value.ToString("G5", CultureInfo.CurrentCulture);
            }
            catch (FormatException)
            {
                return value.ToString("G5", CultureInfo.CurrentCulture);
            }
        }
    }

    /// <summary>The visible part of an axis (kept; zooming is not simulated).</summary>
    public class AxisScaleView
    {
        public AxisScaleView()
        {
            Position = double.NaN;
            Size = double.NaN;
            SmallScrollSize = double.NaN;
            SmallScrollMinSize = 1.0;
            Zoomable = true;
        }

        public double Position { get; set; }

        public double Size { get; set; }

        public bool IsZoomed
        {
            get { return !double.IsNaN(Size); }
        }

        public bool Zoomable { get; set; }

        public double SmallScrollSize { get; set; }

        public double SmallScrollMinSize { get; set; }

        /// <summary>Undoes zooming.</summary>
        public void ZoomReset(int numberOfViews)
        {
            // The numberOfViews argument is ignored and all zooming is undone at once. The library
            // undoes only that many zoom steps.
            Size = double.NaN;
        }

        /// <summary>Undoes the last zoom.</summary>
        public void ZoomReset()
        {
            Size = double.NaN;
        }
    }

    /// <summary>An axis of a chart area.</summary>
    public class Axis
    {
        public Axis()
        {
            Minimum = double.NaN;
            Maximum = double.NaN;
            Interval = double.NaN;
            Crossing = double.NaN;
            MajorGrid = new Grid();
            MinorGrid = new Grid();
            MinorGrid.Enabled = false;
            LabelStyle = new LabelStyle();
            ScaleView = new AxisScaleView();
            Title = string.Empty;
            Enabled = true;
        }

        /// <summary>Lowest value shown; NaN = from the data.</summary>
        public double Minimum { get; set; }

        /// <summary>Highest value shown; NaN = from the data.</summary>
        public double Maximum { get; set; }

        public double Interval { get; set; }

        public DateTimeIntervalType IntervalOffsetType { get; set; }

        /// <summary>
        /// This is only stored; no strips are drawn. The library fills every other interval with
        /// interlaced strips.
        /// </summary>
        public bool IsInterlaced { get; set; }

        /// <summary>
        /// This is only stored, and the axis stays linear in Scale, MapX and MapY. The library
        /// draws a logarithmic scale when it is true.
        /// </summary>
        public bool IsLogarithmic { get; set; }

        public double Crossing { get; set; }

        /// <summary>
        /// This is a bool in this stub. In the library, Axis.Enabled is of type AxisEnabled, with
        /// the values Auto, True and False.
        /// </summary>
        public bool Enabled { get; set; }

        public Grid MajorGrid { get; private set; }

        public Grid MinorGrid { get; private set; }

        public LabelStyle LabelStyle { get; set; }

        public AxisScaleView ScaleView { get; private set; }

        public string Title { get; set; }

        public StringAlignment TitleAlignment { get; set; }

        public TextOrientation TextOrientation { get; set; }

        internal double ViewMinimum { get; set; }

        internal double ViewMaximum { get; set; }

        internal double GridInterval { get; set; }

        /// <summary>
        /// Works out the limits shown: the fixed ones, else those of the data rounded to the grid.
        /// </summary>
        internal void Scale(double data_min, double data_max, bool round)
        {
            double min = double.IsNaN(Minimum) ? data_min : Minimum;
            double max = double.IsNaN(Maximum) ? data_max : Maximum;
            if (double.IsNaN(min) || double.IsInfinity(min))
            {
                min = 0;
            }
            if (double.IsNaN(max) || double.IsInfinity(max))
            {
                max = min + 1;
            }
            if (max < min)
            {
                double t = max;
                max = min;
                min = t;
            }
            if (max == min)
            {
                max = min + 1;
                if (double.IsNaN(Minimum))
                {
                    min -= 1;
                }
            }
            double interval = (!double.IsNaN(Interval) && Interval > 0) ? Interval : NiceInterval((max - min) / 5.0);
            if (round)
            {
                if (double.IsNaN(Minimum))
                {
                    min = Math.Floor(min / interval) * interval;
                }
                if (double.IsNaN(Maximum))
                {
                    max = Math.Ceiling(max / interval) * interval;
                }
            }
            ViewMinimum = min;
            ViewMaximum = max;
            GridInterval = interval;
            MajorGrid.Interval = interval;
        }

        private static double NiceInterval(double rough)
        {
            if (rough <= 0 || double.IsNaN(rough) || double.IsInfinity(rough))
            {
                return 1;
            }
            double decade = Math.Pow(10, Math.Floor(Math.Log10(rough)));
            foreach (double step in new double[] { 1, 2, 2.5, 5, 10 })
            {
                if (decade * step >= rough)
                {
                    return decade * step;
                }
            }
            return decade * 10;
        }
    }

    /// <summary>A cursor of a chart area (kept only).</summary>
    public class Cursor
    {
        public Cursor()
        {
            SelectionStart = double.NaN;
            SelectionEnd = double.NaN;
            Position = double.NaN;
        }

        public bool AutoScroll { get; set; }

        public bool IsUserEnabled { get; set; }

        public bool IsUserSelectionEnabled { get; set; }

        public double Interval { get; set; }

        public double SelectionStart { get; set; }

        public double SelectionEnd { get; set; }

        public double Position { get; set; }
    }

    /// <summary>The area the series are drawn in, with its axes.</summary>
    public class ChartArea : ChartNamedElement
    {
        public ChartArea()
        {
            AxisX = new Axis();
            AxisY = new Axis();
            AxisY2 = new Axis();
            CursorX = new Cursor();
            CursorY = new Cursor();
            BackColor = Color.White;
        }

        public ChartArea(string name) : this()
        {
            Name = name;
        }

        public Axis AxisX { get; private set; }

        public Axis AxisY { get; private set; }

        public Axis AxisY2 { get; private set; }

        public Cursor CursorX { get; private set; }

        public Cursor CursorY { get; private set; }

        public Color BackColor { get; set; }

        /// <summary>Works out the axes' limits from the present data.</summary>
        public void RecalculateAxesScale()
        {
            if (Owner != null)
            {
                Owner.ScaleArea(this);
            }
        }
    }

    /// <summary>The legend of a chart.</summary>
    public class Legend : ChartNamedElement
    {
        public Legend()
        {
            Enabled = true;
            BackColor = Color.White;
            DockedToChartArea = string.Empty;
        }

        public Legend(string name) : this()
        {
            Name = name;
        }

        public bool Enabled { get; set; }

        public string DockedToChartArea { get; set; }

        public bool IsDockedInsideChartArea { get; set; }

        public Color BackColor { get; set; }

        public Color BackSecondaryColor { get; set; }

        public GradientStyle BackGradientStyle { get; set; }

        public int ShadowOffset { get; set; }
    }

    /// <summary>A data point: an X value and one or more Y values.</summary>
    public class DataPoint
    {
        public DataPoint()
        {
            YValues = new double[1];
        }

        public DataPoint(double xValue, double[] yValues)
        {
            XValue = xValue;
            YValues = yValues;
        }

        public double XValue { get; set; }

        public double[] YValues { get; set; }
    }

    /// <summary>The points of a series.</summary>
    public class DataPointCollection : Collection<DataPoint>
    {
        private readonly Series m_Series;

        internal DataPointCollection(Series series)
        {
            m_Series = series;
        }

        /// <summary>Adds a point; Y values past those given are 0 up to YValuesPerPoint.</summary>
        public int AddXY(double xValue, params double[] yValue)
        {
            int count = Math.Max(m_Series.YValuesPerPoint, yValue.Length);
            double[] y = new double[count];
            Array.Copy(yValue, y, yValue.Length);
            Add(new DataPoint(xValue, y));
            return Count - 1;
        }

        /// <summary>
        /// Only clearing repaints the chart here; adding or removing a point does not invalidate
        /// it. The library repaints after any change to the points.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            if (m_Series.Owner != null)
            {
                m_Series.Owner.Invalidate();
            }
        }
    }

    /// <summary>A series of data points drawn in one way.</summary>
    public class Series : ChartNamedElement
    {
        private int m_YValuesPerPoint = 1;

        public Series()
        {
            Points = new DataPointCollection(this);
            ChartType = SeriesChartType.Column;
            ChartArea = string.Empty;
            Legend = string.Empty;
            LegendText = string.Empty;
            ToolTip = string.Empty;
            BorderWidth = 1;
        }

        public Series(string name) : this()
        {
            Name = name;
        }

        public DataPointCollection Points { get; private set; }

        public SeriesChartType ChartType { get; set; }

        /// <summary>Name of the area the series is drawn in; a name of no area hides it.</summary>
        public string ChartArea { get; set; }

        public string Legend { get; set; }

        public string LegendText { get; set; }

        public bool IsXValueIndexed { get; set; }

        public int YValuesPerPoint
        {
            get
            {
                bool range = ChartType == SeriesChartType.Range || ChartType == SeriesChartType.SplineRange
                    || ChartType == SeriesChartType.RangeBar || ChartType == SeriesChartType.RangeColumn;
                return range ? Math.Max(2, m_YValuesPerPoint) : m_YValuesPerPoint;
            }
            set { m_YValuesPerPoint = Math.Max(1, value); }
        }

        public Color Color { get; set; }

        public int BorderWidth { get; set; }

        /// <summary>
        /// This is stored but never shown. The library shows it as a tooltip when the mouse is over
        /// the series' points.
        /// </summary>
        public string ToolTip { get; set; }

        public AxisType YAxisType { get; set; }

        public bool Enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        private bool m_Enabled = true;

        /// <summary>Column of the data source giving the X values.</summary>
        public string XValueMember { get; set; }

        /// <summary>Columns of the data source giving the Y values, joined by ','.</summary>
        public string YValueMembers { get; set; }
    }

    /// <summary>What HitTest found.</summary>
    public class HitTestResult
    {
        public ChartElementType ChartElementType { get; internal set; }

        public Series Series { get; internal set; }

        public int PointIndex { get; internal set; }

        public ChartArea ChartArea { get; internal set; }
    }

    /// <summary>Arguments of the cursor events.</summary>
    public class CursorEventArgs : EventArgs
    {
        public CursorEventArgs(ChartArea chartArea, Axis axis, double newPosition)
        {
            ChartArea = chartArea;
            Axis = axis;
            NewPosition = newPosition;
            NewSelectionStart = double.NaN;
            NewSelectionEnd = double.NaN;
        }

        public CursorEventArgs(ChartArea chartArea, Axis axis, double newSelectionStart, double newSelectionEnd)
        {
            ChartArea = chartArea;
            Axis = axis;
            NewSelectionStart = newSelectionStart;
            NewSelectionEnd = newSelectionEnd;
            NewPosition = double.NaN;
        }

        public ChartArea ChartArea { get; private set; }

        public Axis Axis { get; private set; }

        public double NewPosition { get; set; }

        public double NewSelectionStart { get; set; }

        public double NewSelectionEnd { get; set; }
    }

    /// <summary>
    /// The chart control.
    /// </summary>
    public class Chart : Control, ISupportInitialize
    {
        private static readonly Color[] s_Palette =
        {
            Color.FromArgb(65, 140, 240), Color.FromArgb(252, 180, 65), Color.FromArgb(224, 64, 10),
            Color.FromArgb(5, 100, 146), Color.FromArgb(191, 191, 191), Color.FromArgb(26, 59, 105),
            Color.FromArgb(255, 227, 130), Color.FromArgb(18, 156, 221), Color.FromArgb(202, 107, 75),
        };

        private readonly List<KeyValuePair<Series, RectangleF>> m_PlotAreas = new List<KeyValuePair<Series, RectangleF>>();
        private Rectangle m_PlotRect;

        public Chart()
        {
            ChartAreas = new ChartAreaCollection(this);
            Legends = new LegendCollection(this);
            Series = new SeriesCollection(this);
            Titles = new TitleCollection(this);
            BackColor = Color.White;
            BorderlineColor = Color.Black;
            BorderlineDashStyle = ChartDashStyle.NotSet;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public ChartAreaCollection ChartAreas { get; private set; }

        public LegendCollection Legends { get; private set; }

        public SeriesCollection Series { get; private set; }

        public TitleCollection Titles { get; private set; }

        public Color BorderlineColor { get; set; }

        public ChartDashStyle BorderlineDashStyle { get; set; }

        public int BorderlineWidth { get; set; }

        /// <summary>Data the series take their points from on DataBind (a DataSet, DataTable or DataView).</summary>
        public object DataSource { get; set; }

        /// <summary>Raised when the user changes the selected range (not simulated).</summary>
        public event EventHandler<CursorEventArgs> SelectionRangeChanged;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>
        /// Fills the series from DataSource: each series with YValueMembers gets a point per row,
        /// its X from XValueMember (the row number without one).
        /// </summary>
        public void DataBind()
        {
            DataTable table = null;
            if (DataSource is DataSet && ((DataSet)DataSource).Tables.Count > 0)
            {
                table = ((DataSet)DataSource).Tables[0];
            }
            else if (DataSource is DataTable)
            {
                table = (DataTable)DataSource;
            }
            else if (DataSource is DataView)
            {
                table = ((DataView)DataSource).ToTable();
            }
            // Only a DataSet (its first table), a DataTable or a DataView is bound; any other
            // source, such as a list of objects, is silently ignored. The library also binds other
            // enumerable sources.
            if (table == null)
            {
                return;
            }
            foreach (Series series in Series)
            {
                if (string.IsNullOrEmpty(series.YValueMembers))
                {
                    continue;
                }
                series.Points.Clear();
                string[] members = series.YValueMembers.Split(',');
                for (int row = 0; row < table.Rows.Count; row++)
                {
                    double x = row;
                    if (!string.IsNullOrEmpty(series.XValueMember))
                    {
                        x = ToDouble(table.Rows[row][series.XValueMember.Trim()], row);
                    }
                    double[] y = new double[members.Length];
                    for (int i = 0; i < members.Length; i++)
                    {
                        y[i] = ToDouble(table.Rows[row][members[i].Trim()], double.NaN);
                    }
                    series.Points.AddXY(x, y);
                }
            }
            Invalidate();
        }

        /// <summary>Writes the chart as drawn to a file.</summary>
        public void SaveImage(string imageFileName, ChartImageFormat format)
        {
            using (FileStream stream = new FileStream(imageFileName, FileMode.Create, FileAccess.Write))
            {
                SaveImage(stream, format);
            }
        }

        /// <summary>Writes the chart as drawn to a file.</summary>
        public void SaveImage(string imageFileName, ImageFormat format)
        {
            using (FileStream stream = new FileStream(imageFileName, FileMode.Create, FileAccess.Write))
            {
                SaveImage(stream, format);
            }
        }

        /// <summary>Writes the chart as drawn to a stream.</summary>
        public void SaveImage(Stream imageStream, ChartImageFormat format)
        {
            SaveImage(imageStream, ToImageFormat(format));
        }

        /// <summary>Writes the chart as drawn to a stream.</summary>
        public void SaveImage(Stream imageStream, ImageFormat format)
        {
            int width = (Width > 0) ? Width : 300;
            int height = (Height > 0) ? Height : 300;
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    Draw(g, new Rectangle(0, 0, width, height));
                }
                bitmap.Save(imageStream, format);
            }
        }

        /// <summary>Finds the data point nearest to (x, y) within 6 pixels, else the plot area or nothing.</summary>
        public HitTestResult HitTest(int x, int y)
        {
            HitTestResult result = new HitTestResult();
            result.ChartElementType = ChartElementType.Nothing;
            result.PointIndex = -1;
            // The value 36 is 6 pixels squared, compared with squared distances. Only DataPoint,
            // PlottingArea or Nothing can come back here, and only for the series of the last
            // drawing, since m_PlotAreas is refilled in Draw. The library also reports titles,
            // axes, labels and legend items.
            double best = 36;
            foreach (KeyValuePair<Series, RectangleF> entry in m_PlotAreas)
            {
                Series series = entry.Key;
                ChartArea area = FindArea(series);
                if (area == null)
                {
                    continue;
                }
                Axis yaxis = (series.YAxisType == AxisType.Secondary) ? area.AxisY2 : area.AxisY;
                for (int i = 0; i < series.Points.Count; i++)
                {
                    DataPoint p = series.Points[i];
                    float px = MapX(area.AxisX, series.IsXValueIndexed ? i : p.XValue);
                    foreach (double v in p.YValues)
                    {
                        float py = MapY(yaxis, v);
                        double d = (px - x) * (px - x) + (py - y) * (py - y);
                        if (d < best)
                        {
                            best = d;
                            result.ChartElementType = ChartElementType.DataPoint;
                            result.Series = series;
                            result.PointIndex = i;
                            result.ChartArea = area;
                        }
                    }
                }
            }
            if (result.ChartElementType == ChartElementType.Nothing && m_PlotRect.Contains(x, y))
            {
                result.ChartElementType = ChartElementType.PlottingArea;
                result.ChartArea = (ChartAreas.Count > 0) ? ChartAreas[0] : null;
            }
            return result;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Draw(e.Graphics, ClientRectangle);
        }

        /// <summary>Works out the axes of an area from its series' data.</summary>
        internal void ScaleArea(ChartArea area)
        {
            double xmin = double.NaN, xmax = double.NaN;
            double ymin = double.NaN, ymax = double.NaN;
            double y2min = double.NaN, y2max = double.NaN;
            foreach (Series series in Series)
            {
                if (series.ChartArea != area.Name || !series.Enabled)
                {
                    continue;
                }
                bool secondary = series.YAxisType == AxisType.Secondary;
                bool column = series.ChartType == SeriesChartType.Column;
                for (int i = 0; i < series.Points.Count; i++)
                {
                    DataPoint p = series.Points[i];
                    double x = series.IsXValueIndexed ? i : p.XValue;
                    Extend(ref xmin, ref xmax, x);
                    int ny = Math.Min(p.YValues.Length, RangeType(series) ? 2 : 1);
                    for (int k = 0; k < ny; k++)
                    {
                        if (secondary)
                        {
                            Extend(ref y2min, ref y2max, p.YValues[k]);
                        }
                        else
                        {
                            Extend(ref ymin, ref ymax, p.YValues[k]);
                        }
                    }
                    if (column)
                    {
                        Extend(ref ymin, ref ymax, 0);
                    }
                }
            }
            area.AxisX.Scale(xmin, xmax, false);
            area.AxisY.Scale(ymin, ymax, true);
            area.AxisY2.Scale(y2min, y2max, true);
        }

        private void Draw(Graphics g, Rectangle bounds)
        {
            g.SmoothingMode = SmoothingMode.None;
            using (SolidBrush back = new SolidBrush(BackColor.IsEmpty ? Color.White : BackColor))
            {
                g.FillRectangle(back, bounds);
            }
            m_PlotAreas.Clear();
            Font font = Font ?? SystemFonts.DefaultFont;
            int top = bounds.Top + 4;
            foreach (Title title in Titles)
            {
                SizeF size = g.MeasureString(title.Text ?? string.Empty, font);
                g.DrawString(title.Text ?? string.Empty, font, Brushes.Black, bounds.Left + (bounds.Width - size.Width) / 2, top);
                top += (int)size.Height + 2;
            }
            if (ChartAreas.Count > 0)
            {
                ChartArea area = ChartAreas[0];
                ScaleArea(area);
                bool secondary_labels = false;
                foreach (Series series in Series)
                {
                    if (series.ChartArea == area.Name && series.YAxisType == AxisType.Secondary && area.AxisY2.LabelStyle.Enabled)
                    {
                        secondary_labels = true;
                    }
                }
                int label_w = (int)g.MeasureString("-0000.00", font).Width + 4;
                int line_h = (int)font.GetHeight(g) + 2;
                int left = bounds.Left + label_w + (string.IsNullOrEmpty(area.AxisY.Title) ? 0 : line_h);
                int right = bounds.Right - 10 - (secondary_labels ? label_w : 0);
                int bottom = bounds.Bottom - line_h - 6 - (string.IsNullOrEmpty(area.AxisX.Title) ? 0 : line_h);
                Rectangle plot = Rectangle.FromLTRB(left, top + line_h / 2, Math.Max(left + 10, right), Math.Max(top + line_h / 2 + 10, bottom));
                m_PlotRect = plot;
                using (SolidBrush back = new SolidBrush(area.BackColor.IsEmpty ? Color.White : area.BackColor))
                {
                    g.FillRectangle(back, plot);
                }
                DrawAxes(g, area, plot, font, line_h, secondary_labels);
                Region clip = g.Clip;
                g.SetClip(plot);
                int index = 0;
                foreach (Series series in Series)
                {
                    Color color = series.Color.IsEmpty ? s_Palette[index % s_Palette.Length] : series.Color;
                    index++;
                    if (series.ChartArea != area.Name || !series.Enabled)
                    {
                        continue;
                    }
                    DrawSeries(g, area, series, color, plot);
                    m_PlotAreas.Add(new KeyValuePair<Series, RectangleF>(series, plot));
                }
                g.Clip = clip;
                g.DrawRectangle(Pens.Black, plot);
                DrawLegend(g, plot, font, line_h);
            }
            if (BorderlineDashStyle != ChartDashStyle.NotSet)
            {
                // Any dash style other than NotSet draws a solid 1-pixel frame, and
                // BorderlineWidth is ignored. The library draws the border in the dash style and
                // width that are set.
                using (Pen pen = new Pen(BorderlineColor))
                {
                    g.DrawRectangle(pen, bounds.Left, bounds.Top, bounds.Width - 1, bounds.Height - 1);
                }
            }
        }

        private void DrawAxes(Graphics g, ChartArea area, Rectangle plot, Font font, int line_h, bool secondary_labels)
        {
            Axis x = area.AxisX;
            Axis y = area.AxisY;
            // The grid is always drawn with this fixed grey pen; Grid.LineColor and MinorGrid are
            // never used. The library draws major grid lines in their LineColor, and minor grid
            // lines as well when they are enabled.
            using (Pen grid = new Pen(Color.FromArgb(200, 200, 200)))
            {
                if (y.Enabled)
                {
                    int n = 0;
                    for (double v = FirstTick(y); v <= y.ViewMaximum + y.GridInterval * 1e-6 && n < 200; v += y.GridInterval, n++)
                    {
                        float py = MapY(y, v);
                        if (y.MajorGrid.Enabled)
                        {
                            g.DrawLine(grid, plot.Left, py, plot.Right, py);
                        }
                        if (y.LabelStyle.Enabled)
                        {
                            string text = y.LabelStyle.FormatValue(Math.Abs(v) < y.GridInterval * 1e-9 ? 0 : v);
                            SizeF size = g.MeasureString(text, font);
                            g.DrawString(text, font, Brushes.Black, plot.Left - size.Width - 2, py - size.Height / 2);
                        }
                    }
                }
                if (secondary_labels)
                {
                    Axis y2 = area.AxisY2;
                    int n = 0;
                    for (double v = FirstTick(y2); v <= y2.ViewMaximum + y2.GridInterval * 1e-6 && n < 200; v += y2.GridInterval, n++)
                    {
                        float py = MapY(y2, v);
                        string text = y2.LabelStyle.FormatValue(v);
                        g.DrawString(text, font, Brushes.Black, plot.Right + 2, py - font.GetHeight(g) / 2);
                    }
                }
                if (x.Enabled)
                {
                    int n = 0;
                    for (double v = FirstTick(x); v <= x.ViewMaximum + x.GridInterval * 1e-6 && n < 200; v += x.GridInterval, n++)
                    {
                        float px = MapX(x, v);
                        if (x.MajorGrid.Enabled)
                        {
                            g.DrawLine(grid, px, plot.Top, px, plot.Bottom);
                        }
                        if (x.LabelStyle.Enabled)
                        {
                            string text = x.LabelStyle.FormatValue(Math.Abs(v) < x.GridInterval * 1e-9 ? 0 : v);
                            SizeF size = g.MeasureString(text, font);
                            g.DrawString(text, font, Brushes.Black, px - size.Width / 2, plot.Bottom + 2);
                        }
                    }
                }
            }
            if (!string.IsNullOrEmpty(x.Title))
            {
                SizeF size = g.MeasureString(x.Title, font);
                g.DrawString(x.Title, font, Brushes.Black, plot.Left + (plot.Width - size.Width) / 2, plot.Bottom + line_h + 2);
            }
            if (!string.IsNullOrEmpty(y.Title))
            {
                // The Y title is drawn horizontally at the top left, and TextOrientation and
                // TitleAlignment are ignored. The library's Auto orientation rotates the title of
                // a vertical axis.
                g.DrawString(y.Title, font, Brushes.Black, plot.Left - g.MeasureString("-0000.00", font).Width - line_h, plot.Top);
            }
        }

        private void DrawSeries(Graphics g, ChartArea area, Series series, Color color, Rectangle plot)
        {
            Axis x = area.AxisX;
            Axis y = (series.YAxisType == AxisType.Secondary) ? area.AxisY2 : area.AxisY;
            int count = series.Points.Count;
            if (count == 0)
            {
                return;
            }
            using (Pen pen = new Pen(color, Math.Max(1, series.BorderWidth)))
            using (SolidBrush brush = new SolidBrush(color))
            {
                switch (series.ChartType)
                {
                    // All four range types are drawn as outlines: a vertical line at each point,
                    // joined along the upper and lower edges, with no fill. In the library, Range
                    // and SplineRange fill the band, and RangeBar and RangeColumn draw bars.
                    case SeriesChartType.Range:
                    case SeriesChartType.SplineRange:
                    case SeriesChartType.RangeColumn:
                    case SeriesChartType.RangeBar:
                        {
                            PointF prev_hi = PointF.Empty;
                            PointF prev_lo = PointF.Empty;
                            bool has_prev = false;
                            for (int i = 0; i < count; i++)
                            {
                                DataPoint p = series.Points[i];
                                double v0 = p.YValues[0];
                                double v1 = (p.YValues.Length > 1) ? p.YValues[1] : v0;
                                if (double.IsNaN(v0) || double.IsNaN(v1))
                                {
                                    has_prev = false;
                                    continue;
                                }
                                float px = MapX(x, series.IsXValueIndexed ? i : p.XValue);
                                PointF hi = new PointF(px, MapY(y, Math.Max(v0, v1)));
                                PointF lo = new PointF(px, MapY(y, Math.Min(v0, v1)));
                                g.DrawLine(pen, hi, new PointF(lo.X, Math.Max(lo.Y, hi.Y + 1)));
                                if (has_prev)
                                {
                                    g.DrawLine(pen, prev_hi, hi);
                                    g.DrawLine(pen, prev_lo, lo);
                                }
                                prev_hi = hi;
                                prev_lo = lo;
                                has_prev = true;
                            }
                            break;
                        }
                    case SeriesChartType.Column:
                    // Bar is drawn as vertical columns here. The library draws Bar series as
                    // horizontal bars.
                    case SeriesChartType.Bar:
                        {
                            // Each column is 0.6 of one X unit wide, at least 1 pixel. For
                            // example, a 300-pixel plot spanning 0 to 10 gives 18-pixel columns.
                            // The library's default point width is 0.8 of the spacing between
                            // points.
                            float width = Math.Max(1f, plot.Width / (float)Math.Max(1.0, (x.ViewMaximum - x.ViewMinimum)) * 0.6f);
                            float zero = MapY(y, Math.Max(y.ViewMinimum, Math.Min(y.ViewMaximum, 0)));
                            for (int i = 0; i < count; i++)
                            {
                                DataPoint p = series.Points[i];
                                if (double.IsNaN(p.YValues[0]))
                                {
                                    continue;
                                }
                                float px = MapX(x, series.IsXValueIndexed ? i : p.XValue);
                                float py = MapY(y, p.YValues[0]);
                                g.FillRectangle(brush, px - width / 2, Math.Min(py, zero), width, Math.Max(1f, Math.Abs(zero - py)));
                            }
                            break;
                        }
                    case SeriesChartType.Point:
                    case SeriesChartType.FastPoint:
                        for (int i = 0; i < count; i++)
                        {
                            DataPoint p = series.Points[i];
                            if (double.IsNaN(p.YValues[0]))
                            {
                                continue;
                            }
                            float px = MapX(x, series.IsXValueIndexed ? i : p.XValue);
                            float py = MapY(y, p.YValues[0]);
                            g.FillEllipse(brush, px - 2, py - 2, 5, 5);
                        }
                        break;
                    // Line, FastLine and every type without a case of its own, such as Spline,
                    // StepLine, Area, Pie and Stock, are drawn as straight polylines, broken at
                    // NaN values. The library draws each of these types in its own shape.
                    default:
                        {
                            List<PointF> line = new List<PointF>();
                            for (int i = 0; i <= count; i++)
                            {
                                DataPoint p = (i < count) ? series.Points[i] : null;
                                if (p == null || double.IsNaN(p.YValues[0]))
                                {
                                    if (line.Count > 1)
                                    {
                                        g.DrawLines(pen, line.ToArray());
                                    }
                                    line.Clear();
                                    continue;
                                }
                                line.Add(new PointF(MapX(x, series.IsXValueIndexed ? i : p.XValue), MapY(y, p.YValues[0])));
                            }
                            break;
                        }
                }
            }
        }

        private void DrawLegend(Graphics g, Rectangle plot, Font font, int line_h)
        {
            if (Legends.Count == 0)
            {
                return;
            }
            List<KeyValuePair<string, Color>> items = new List<KeyValuePair<string, Color>>();
            int index = 0;
            foreach (Series series in Series)
            {
                Color color = series.Color.IsEmpty ? s_Palette[index % s_Palette.Length] : series.Color;
                index++;
                Legend legend = Legends.FindByName(series.Legend) ?? Legends[0];
                if (!legend.Enabled || (ChartAreas.Count > 0 && series.ChartArea != ChartAreas[0].Name))
                {
                    continue;
                }
                items.Add(new KeyValuePair<string, Color>(string.IsNullOrEmpty(series.LegendText) ? series.Name : series.LegendText, color));
            }
            if (items.Count == 0)
            {
                return;
            }
            float width = 0;
            foreach (KeyValuePair<string, Color> item in items)
            {
                width = Math.Max(width, g.MeasureString(item.Key, font).Width);
            }
            width += 26;
            float height = items.Count * line_h + 4;
            RectangleF box = new RectangleF(plot.Right - width - 4, plot.Top + 4, width, height);
            // The legend always gets a light yellow box in the top right corner inside the plot.
            // Legend.BackColor, its gradient, ShadowOffset and the docking settings are ignored,
            // while the library uses all of them.
            g.FillRectangle(Brushes.LightYellow, box);
            g.DrawRectangle(Pens.Gray, box.X, box.Y, box.Width, box.Height);
            float top = box.Top + 2;
            foreach (KeyValuePair<string, Color> item in items)
            {
                using (Pen pen = new Pen(item.Value, 2))
                {
                    g.DrawLine(pen, box.Left + 4, top + line_h / 2, box.Left + 20, top + line_h / 2);
                }
                g.DrawString(item.Key, font, Brushes.Black, box.Left + 22, top);
                top += line_h;
            }
        }

        private static double FirstTick(Axis axis)
        {
            return Math.Ceiling(axis.ViewMinimum / axis.GridInterval - 1e-9) * axis.GridInterval;
        }

        private float MapX(Axis axis, double value)
        {
            double span = axis.ViewMaximum - axis.ViewMinimum;
            double v = m_PlotRect.Left + (value - axis.ViewMinimum) / span * m_PlotRect.Width;
            return (float)Math.Max(-1e6, Math.Min(1e6, v));
        }

        private float MapY(Axis axis, double value)
        {
            double span = axis.ViewMaximum - axis.ViewMinimum;
            double v = m_PlotRect.Bottom - (value - axis.ViewMinimum) / span * m_PlotRect.Height;
            return (float)Math.Max(-1e6, Math.Min(1e6, v));
        }

        private ChartArea FindArea(Series series)
        {
            return ChartAreas.FindByName(series.ChartArea);
        }

        private static bool RangeType(Series series)
        {
            return series.ChartType == SeriesChartType.Range || series.ChartType == SeriesChartType.SplineRange
                || series.ChartType == SeriesChartType.RangeColumn || series.ChartType == SeriesChartType.RangeBar;
        }

        private static void Extend(ref double min, ref double max, double value)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                return;
            }
            min = double.IsNaN(min) ? value : Math.Min(min, value);
            max = double.IsNaN(max) ? value : Math.Max(max, value);
        }

        private static double ToDouble(object value, double otherwise)
        {
            if (value == null || value is DBNull)
            {
                return otherwise;
            }
            try
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return otherwise;
            }
            catch (InvalidCastException)
            {
                return otherwise;
            }
        }

        private static ImageFormat ToImageFormat(ChartImageFormat format)
        {
            switch (format)
            {
                case ChartImageFormat.Jpeg:
                    return ImageFormat.Jpeg;
                case ChartImageFormat.Bmp:
                    return ImageFormat.Bmp;
                case ChartImageFormat.Tiff:
                    return ImageFormat.Tiff;
                case ChartImageFormat.Gif:
                    return ImageFormat.Gif;
                default:
                    return ImageFormat.Png;
            }
        }
    }
}
