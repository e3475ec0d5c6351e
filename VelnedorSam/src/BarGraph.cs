#    region Using

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

#    endregion  // Using

/// <summary>
/// Graphical representation of one or more variables, easy enough to use as some kind
/// of health monitor on a dashboard.
/// <para>
/// Can have from 1 to 16 bars, watermarks, default or custom colours, and values can be
/// displayed beneath each bar.
/// </para>
/// </summary>
namespace Velnedor.Sam
{
    /// <summary>
    /// Bar data is always held for all 16 slots, but only the first barCount entries are laid out,
    /// drawn, hit-tested or returned by the array properties.
    /// </summary>
    class BarGraph : System.Windows.Forms.UserControl
    {
        #region BarGraph member variables
        /// <summary>
        /// We can have at most 16 bars on this bar graph control
        /// </summary>
        private const int maxBars = 16;

        /// <summary>
        /// Variables that specify the rotation of the bar about the control's centre point,
        /// in degrees.
        /// </summary>
        private const float rotVertical = 90f;

        /// <summary>
        /// Used to change the direction of the bars.
        /// </summary>
        private const float rotHorizontal = 180f;

        private const int WM_NULL = 0;
        private const int WM_PAINT = 15;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Flag that indicates whether the graphics buffer is valid for a fast refresh
        /// </summary>
        private bool initialised = false;

        private bool canUpdate = true;

        private int barCount = 1;                       // Default to a single bar

        private int barSpacing = 1;                     // Space between each bar

        private int barWidth = 20;                      // Default width of each bar

        private bool showMinWatermark = false;          // Show the min value as a horz line

        private bool showMaxWatermark = false;          // Show the max value as a horz line

        /// <summary>
        /// Index of the bar under the pointer, or -1 when the pointer is over no bar.
        /// </summary>
        private int lastColumnOver = -1;                // Tooltips!

        private Size interiorFrame = new Size(0, 0);    // Borders inside this control

        private int marginH = 0, marginV = 0;           // Calculation based on interiorFrame

        private Border3DStyle borderStyle = Border3DStyle.Flat;

        private bool showValueAsPercentage = false;
        private bool showTooltipAsPercentage = false;      // If false, show actual value

        private int watermarkWidth = 1;                 // Width of the watermark lines
        private bool hasBorder = false;                 // Draw a border around the entire control

        /// <summary>
        /// Pens used for the watermarks
        /// </summary>
        private Pen minWatermarkPen;
        private Pen maxWatermarkPen;

        /// <summary>
        /// Coordinates of the bars, and their min/max values
        /// </summary>
        private BarData[] bars = new BarData[maxBars];

        private Color textColor;
        private Color textBackgroundColor;
        private Brush textBrush;
        private Brush textBackgroundBrush;
        private SolidBrush backgroundBrush;

        /// <summary>
        /// Blend factors and positions for every bar's gradient, paired by index, so both arrays
        /// must stay the same length. Only entries 1 and 2 are exposed (the Lo and Hi properties);
        /// the ends stay at positions 0 and 1, as a GDI+ Blend requires. A factor is the share of
        /// Color1 at that position: by default the bar is almost pure Color2 up to 32% of its
        /// length, then ramps to Color1 at the far end.
        /// </summary>
        private float[] relativeIntensities = new float[]{0f, 0.008f, 1f, 1f};
        private float[] relativePositions = new float[] {0f, 0.32f, 1f, 1f};

        /// <summary>
        /// Variables required for double buffering
        /// </summary>
        private BufferedGraphicsContext grContext;
        private BufferedGraphics buffer;

        private Font valueFont;
        private StringFormat textFormat;

        private float rotation = rotVertical;
        private bool showText = true;

        private ToolTip toolTip;
        private Timer tooltipDelay;

        #endregion  // BarGraph Member Variables


        #region Construction
        /// <summary>
        /// Constructor
        /// </summary>
        public BarGraph()
        {
            InitializeComponent();
            grContext = BufferedGraphicsManager.Current;
            // The back buffer matches the size at construction; BarGraph_Resize allocates a new
            // one whenever the control changes size.
            using (Graphics g = this.CreateGraphics()) {
                buffer = grContext.Allocate(g, this.DisplayRectangle);
            }
            // Set up various other objects
            Init();
        }

        /// <summary>
        /// Clean up resources
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion


        #region Initialization


        /// <summary>
        /// Set up the various off screen objects and graphics resources we will need for double
        /// buffering...
        /// </summary>
        private void Init() {
            InitBars();                     // Sets up the local bars structure

            // Graphical attributes
            valueFont = new Font("Courier New", 8f, GraphicsUnit.Point);
            minWatermarkPen = new Pen(Color.Red, watermarkWidth);
            maxWatermarkPen = new Pen(Color.Red, watermarkWidth);

            // These go through the property setters so that the text brushes exist before the
            // first paint.
            TextColor = Color.Black;
            TextBackgroundColor = Color.White;

            // BackColor is set in InitializeComponent before the BackColorChanged handler is
            // attached, so without this the background brush would stay null until the colour
            // changed again.
            backgroundBrush = new SolidBrush(BackColor);

            // Various other attribvutes required for drawing are set up here
            textFormat = new StringFormat(StringFormatFlags.FitBlackBox | StringFormatFlags.NoWrap);
            textFormat.Alignment = StringAlignment.Center;

            // Must be set before SetupBars, because SetupBar returns early until this flag is
            // true.
            initialised = true;             // Allow paint method to invoke fast refresh code
            SetupBars();                    // Now set up the bars
        }


        /// <summary>
        /// Initialise the bars structure that holds all the local data relating to each bar.
        /// To be called either during construction, or when we want to change the number of bars
        /// </summary>
        private void InitBars() {
            bars = new BarData[maxBars];
            for(int i=0; i<maxBars; ++i) {
                bars[i] = new BarData();
                bars[i].bar = new Rectangle(0, 0, 1, 1);
                bars[i].text = new Rectangle(0, 0, 1, 1);
                // we need to initialise the min/max watermarks to positions determined by the
                // min/max values...
                bars[i].minWatermark = bars[i].max;
                bars[i].maxWatermark = bars[i].min;

                bars[i].bar = new Rectangle(0, 0, 1, 1);
                bars[i].text = new Rectangle(0, 0, 1, 1);

                bars[i].Color1 = Color.SteelBlue;
                bars[i].Color2 = Color.LightSteelBlue;
            }
        }


        /// <summary>
        /// Designer generated layout
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tooltipDelay = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 5000;
            this.toolTip.InitialDelay = 1000;
            this.toolTip.ReshowDelay = 100;
            // 
            // tooltipDelay
            // 
            this.tooltipDelay.Interval = 500;
            this.tooltipDelay.Tick += new System.EventHandler(this.tooltipDelay_Tick);
            // 
            // BarGraph
            //
            this.BackColor = SystemColors.Control;
            this.ForeColor = Color.White;
            this.Name = "BarGraph";
            this.Size = new System.Drawing.Size(24, 100);
            this.BackColorChanged += new System.EventHandler(this.BarGraph_BackColorChanged);
            this.Resize += new System.EventHandler(this.BarGraph_Resize);
            this.ResumeLayout(false);

        }
        #endregion  // Initialization

        #region Properties

        // Barcount, bar intensities
        /// <summary>
        /// Get/Set all bar data at once
        /// </summary>
        public BarData[] Bars {
            // The array is new, but its elements are the live BarData objects, so changes made
            // through them affect this control.
            get {
                // Concievably one may want to get all the bar data back, e.g. to
                // write an outer layer for this control to serialise and restore its state.
                BarData[] btmp = new BarData[barCount];
                for (int i = 0; i < barCount; ++i)
                    btmp[i] = bars[i];
                return btmp;
            }

            set {
                // If we're going to set all bar data at once, we don't need to re-calculate
                // bar-range related data multiple times - do it just once at the end
                if (value == null)
                    return;
                // A longer array has its extra entries ignored; a shorter one leaves the remaining
                // bars unchanged. The elements are stored by reference, not copied.
                int n = Math.Min(value.Length, barCount);   // Paranoia!
                for (int i = 0; i < n; ++i)
                    bars[i] = value[i];
                SetupBars();
                Invalidate();
            }
        }



        /// <summary>
        /// Whether to show values as a percentage of the maximum (full-scale) value.
        /// This would tend to apply to situations where 'value' is displayed inside,
        /// and on-top-of, the bar itself.
        /// </summary>
        [Description("Show the value as a percentage of full-scale")]
        public bool AsPercentage {
            get { return showValueAsPercentage; }
            set {
                if (value != showValueAsPercentage) {
                    showValueAsPercentage = value;
                    Invalidate();
                }
            }
        }


        /// <summary>
        /// Whether to show tooltips as a percentage
        /// </summary>
        [Description("Show the tooltip value as a percentage of full-scale")]
        public bool TooltipAsPercentage {
            get { return showTooltipAsPercentage; }
            set {
                if (value != showTooltipAsPercentage) {
                    showTooltipAsPercentage = value;
                    Invalidate();
                }
            }
        }




        /// <summary>
        /// Get/Set inter-bar spacing
        /// </summary>
        [Description("Inter-bar spacing (no effect if just one bar)")]
        public int BarSpacing {
            get { return barSpacing; }
            set {
                if(value < 0) {
                    throw new ArgumentOutOfRangeException("Spacing >= 0 please");
                }
                barSpacing = value;
                SetupBars();
                Invalidate();
            }
        }

        /// <summary>
        /// Get/Set the number of bars
        /// </summary>
        public int BarCount {
            get { return barCount; }
            set {
                if (value <= 0 || value > maxBars) {
                    throw new ArgumentOutOfRangeException("The number of bars must be from 1 to 16");
                }
                barCount = value;
                SetupBars();
                Invalidate();
            }
        }



        // Low intensities
        public float IntensityLo {
            get { return relativeIntensities[1]; }
            set {
                if (value < 0.0f || value > 1.0f) {
                    throw new ArgumentOutOfRangeException("IntensityLo", value, "Must be in the range 0 to 1");
                }
                // The new factor takes effect through SetupBars, which rebuilds every bar's
                // gradient brush.
                relativeIntensities[1] = value;
                SetupBars();
            }
        }

        public float PositionLo {
            get { return relativePositions[1]; }
            set {
                if (value < 0.0f || value > 1.0f) {
                    throw new ArgumentOutOfRangeException("PositionLo", value, "Must be in the range 0 to 1");
                }
                relativePositions[1] = value;
                SetupBars();
            }
        }


        public float IntensityHi {
            get { return relativeIntensities[2]; }
            set {
                if (value < 0.0f || value > 1.0f) {
                    throw new ArgumentOutOfRangeException("IntensityHi", value, "Must be in the range 0 to 1");
                }
                relativeIntensities[2] = value;
                SetupBars();
            }
        }

        public float PositionHi {
            get { return relativePositions[2]; }
            set {
                if (value < 0.0f || value > 1.0f) {
                    throw new ArgumentOutOfRangeException("PositionHi", value, "Must be in the range 0 to 1");
                }
                relativePositions[2] = value;
                SetupBars();
            }
        }

        /// <summary>
        /// Percentage is val over the span max - min, rounded half away from zero and clamped to
        /// 0..100. For example, min 0, max 200, val 25 gives 12.5, which rounds to 13. The Minimum
        /// and Maximum setters keep min and max apart, so the span they produce is never zero.
        /// </summary>
        private void CalcPC(BarData bd) {
            // Given the value for the bar, work out what percentage that is at the
            // full-scale of the control.
            float pc = ((float)bd.val * 100) / (bd.max - bd.min);
            int rounded = (int)Math.Round(pc, 0, MidpointRounding.AwayFromZero);
            bd.valPC = Math.Min(Math.Max(0, rounded), 100);
        }


        /// <summary>
        /// Set/Get min/max
        /// </summary>
        public long[] Maximum {
            get {
                long[] tmp = new long[barCount];
                for (int i = 0; i < barCount; ++i) {
                    tmp[i] = bars[i].max;
                }
                return tmp;
            }
            set {
                int n = Math.Min(value.Length, barCount);
                for (int i = 0; i < n; ++i) {
                    BarData bd = bars[i];
                    bd.max = value[i];
                    // Keeps the span non-zero for CalcPC and MakeScalar by moving min one below
                    // max. For example, min 100 with a new max of 100 gives min 99.
                    if (bd.min == bd.max) {
                        bd.min = bd.max - 1;
                    }
                    // Order matters: CalcMinMax scales the watermarks with the scalar that
                    // MakeScalar has just rebuilt for the new range.
                    CalcPC(bd);
                    MakeScalar(bd);
                    CalcMinMax(bd);
                }
                Invalidate();      // Force a complete redraw
            }
        }


        public string[] TooltipText {
            get {
                string[] tmp = new string[barCount];
                for(int i=0; i<barCount; ++i) {
                    tmp[i] = bars[i].TooltipText;
                }
                return tmp;
            }

            set {
                // Entries beyond barCount are ignored.
                int n = Math.Min(value.Length, barCount);
                for (int i = 0; i < n; ++i) {
                    bars[i].TooltipText = value[i];
                }
            }
        }

        /// <summary>
        /// Unlike the indexer, an out-of-range index is ignored here rather than thrown.
        /// </summary>
        public void SetTooltipText(int idx, string val) {
            if(idx < 0 || idx >= barCount) {
                return;
            }
            bars[idx].TooltipText = val;
        }



        public long[] Minimum {
            get {
                long[] tmp = new long[barCount];
                for (int i = 0; i < barCount; ++i) {
                    tmp[i] = bars[i].min;
                }
                return tmp;
            }
            set {
                int n = Math.Min(value.Length, barCount);
                for (int i = 0; i < n; ++i) {
                    BarData bd = bars[i];
                    bd.min = value[i];
                    if (bd.min == bd.max) {
                        bd.max = bd.min + 1;
                    }
                    CalcPC(bd);
                    MakeScalar(bd);
                    CalcMinMax(bd);
                }
                Invalidate();      // Force a complete redraw
            }
        }


        public long[] Value {
            get {
                long[] tmp = new long[barCount];
                for (int i = 0; i < barCount; ++i) {
                    tmp[i] = bars[i].val;
                }
                return tmp;
            }

            set {
                int n = Math.Min(value.Length, barCount);
                for (int i = 0; i < n; ++i) {
                    BarData bd = bars[i];
                    long v = value[i];
                    // An in-range value that differs from the current one puts both watermarks on
                    // that value and ends the setWatermarks phase, which lets RenderBarIntoBuffer
                    // draw the lines. Only out-of-range values widen the watermarks.
                    if (v >= (bd.min) && v <= (bd.max)) {
                        if (bd.val != v) {
                            if (bd.setWatermarks) {
                                bd.setWatermarks = false;               // First value sets the watermarks
                            }

                            bd.minWatermark = bd.maxWatermark = v;

                        }
                    } else {
                        bd.minWatermark = Math.Min(bd.minWatermark, v);
                        bd.maxWatermark = Math.Max(bd.maxWatermark, v);
                    }
                    // Out-of-range values are still stored. CalcPC then clamps their percentage to
                    // 0 or 100.
                    bd.val = v;
                    bd.prevVal = bd.val;
                    CalcPC(bd);
                    CalcMinMax(bd);
                    // Refreshes the text of the bar under the pointer, if any, so an open tooltip
                    // shows the new value.
                    UpdateTooltip();
                }
                Invalidate();
            }
        }


        public bool ShowLowWatermark {
            get { return showMinWatermark;  }
            set {
                if (value != showMinWatermark) {
                    showMinWatermark = value;
                    // The line end points are recomputed for every bar so that they match the
                    // current layout before being shown.
                    CalcMinMaxs();
                    Invalidate();
                }
            }
        }



        public Color LowWatermarkColour {
            get { return minWatermarkPen.Color; }
            set {
                if (value != minWatermarkPen.Color) {
                    minWatermarkPen.Color = value;
                    // A hidden watermark is not drawn, so no repaint is needed until it is shown.
                    if (showMinWatermark) {
                        Invalidate();
                    }
                }
            }
        }


        public bool ShowHighWatermark {
            get { return showMaxWatermark; }
            set {
                if (value != showMaxWatermark) {
                    showMaxWatermark = value;
                    CalcMinMaxs();
                    Invalidate();
                }
            }
        }


        public Color HighWatermarkColour {
            get { return maxWatermarkPen.Color; }
            set {
                if (value != maxWatermarkPen.Color) {
                    maxWatermarkPen.Color = value;
                    if (showMaxWatermark) {
                        Invalidate();
                    }
                }
            }
        }

        /*
         * Watermark line width (normally 1)
         */
        public int WatermarkWidth {
            get { return watermarkWidth; }
            set {
                // Compared with the pen's own width, which is kept equal to watermarkWidth.
                if (value != minWatermarkPen.Width) {
                    watermarkWidth = value;
                    minWatermarkPen.Width = maxWatermarkPen.Width = value;
                    if (showMinWatermark || showMaxWatermark) {
                        Invalidate();
                    }
                }
            }
        }


        public DashStyle WatermarkStyle {
            get { return minWatermarkPen.DashStyle; }
            set {
                if (value != minWatermarkPen.DashStyle) {
                    minWatermarkPen.DashStyle = maxWatermarkPen.DashStyle = value;
                    if (showMinWatermark || showMaxWatermark) {
                        Invalidate();
                    }
                }
            }
        }


        public bool HasBorder {
            get { return hasBorder; }
            set {
                // The margins include Border3DSize when the border is on, so the bars must be laid
                // out again.
                hasBorder = value;
                SetupBars();
            }
        }



        /// <summary>
        /// Get/Set the border style, used if HasBorder is enabled.
        /// </summary>
        public Border3DStyle BorderStyle {
            get { return borderStyle; }

            set {
                borderStyle = value;
                SetupBars();
            }
        }


        /// <summary>
        /// Get/Set the interior frame, i.e. the horizontal (width) and vertical (height)
        /// amounts to be skipped when the bars are being laid out.
        /// </summary>
        public Size InteriorBorder {
            get { return interiorFrame; }

            set {
                interiorFrame = value;
                SetupBars();
            }
        }




        /// <summary>
        /// Text colour
        /// </summary>
        public Color TextColor {
            get { return textColor; }

            set {
                textColor = value;
                textBrush = new SolidBrush(textColor);
                Invalidate();
            }
        }


        public Font TextFont {
            get { return valueFont; }
            set {
                // SetupBar reads valueFont.Height, so a null font is refused here.
                if (value == null) {
                    throw new ArgumentNullException("TextFont", "Must provide a font!");
                }
                valueFont = value;
                SetupBars();
            }
        }


        /// <summary>
        /// Text backgtound colour
        /// </summary>
        public Color TextBackgroundColor {
            get { return textBackgroundColor; }

            set {
                textBackgroundColor = value;
                textBackgroundBrush = new SolidBrush(textBackgroundColor);
                SetupBars();
            }
        }


        /// <summary>
        /// Get/Set the Color1 of all the bars
        /// </summary>
        public Color[] Color1 {
            get {
                Color[] c = new Color[barCount];
                for(int i=0; i<barCount; ++i) {
                    c[i] = bars[i].Color1;
                }
                return c;
            }
            set {
                int n = Math.Min(value.Length, barCount);
                for (int i = 0; i < n; ++i) {
                    bars[i].Color1 = value[i];
                }
                MakeGradientBrushes();
                SetupBars();
            }
        }


        /// <summary>
        /// Get/Set the Color2 of all the bars
        /// </summary>
        public Color[] Color2 {
            get {
                Color[] c = new Color[barCount];
                for (int i = 0; i < barCount; ++i) {
                    c[i] = bars[i].Color2;
                }
                return c;
            }
            set {
                int n = Math.Min(value.Length, barCount);
                for (int i = 0; i < n; ++i) {
                    bars[i].Color2 = value[i];
                }
                MakeGradientBrushes();
                SetupBars();
            }
        }



        /// <summary>
        /// Show the value inside the bar, but only make that an option if bars are
        /// vertical; this update also calls SetupBars.
        /// </summary>
        public bool ShowValue {
            get { return showText; }

            set {
                // Text is allowed only for vertical bars; in any other rotation the request is
                // turned into false.
                if (rotation == rotVertical)
                    showText = value;
                else
                    showText = false;
                // Re-laying out is needed because showing text takes fontH pixels from each bar's
                // height.
                SetupBars();
            }
        }

        #endregion  // Properties

        #region Public Methods
        /// <summary>
        /// BeginUpdate - stops more painting from taking place while
        /// large updates take place
        /// </summary>
        public void BeginUpdate() {
            // Calls are not counted: one EndUpdate enables painting again, however many
            // BeginUpdate calls came before it.
            canUpdate = false;
        }

        /// <summary>
        /// EndUpdate - Enables painting to proceed and redraws the control
        /// </summary>
        public void EndUpdate() {
            canUpdate = true;
            Invalidate();
        }
        #endregion


        #region Indexer
        /// <summary>
        /// Indexer - to get/set the value of each bar
        /// </summary>
        public long this[int idx]{
            get {
                if (idx < 0 || idx >= barCount) {
                    throw new ArgumentOutOfRangeException("The index must be valid in the context of the bar count");
                }
                return bars[idx].val;
            }

            // Same watermark rules as the Value setter. Only this bar's rectangle is invalidated,
            // not the whole control.
            set {
                if (idx < 0 || idx >= barCount) {
                    throw new ArgumentOutOfRangeException("The index must be valid in the context of the bar count");
                }
                BarData bd = bars[idx];
                if (value >= bd.min && value <= bd.max) {
                    if (bd.val != value) {              /*  avoid unnecessary redraws */
                        if (bd.setWatermarks) {
                            bd.setWatermarks = false;               // First value sets the watermarks
                        }
                        bd.minWatermark = bd.maxWatermark = value;
                    }
                } else {
                    bd.minWatermark = Math.Min(bd.minWatermark, value);
                    bd.maxWatermark = Math.Max(bd.maxWatermark, value);
                }
                bd.val = value;
                bd.prevVal = bd.val;
                CalcPC(bd);
                CalcMinMax(bd);
                Invalidate(bd.bar, false);              // Only refresh the bar region
                if (showText) {
                    Invalidate(bd.text, false);         // and the value text beneath it
                }
            }
        }
        #endregion  // Indexer


        #region Misc Accessors
        /// <summary>
        /// Get the highest seen value
        /// </summary>
        public long GetHighWatermark(int idx) {
            // Before any value arrives, this returns the initial inverted pair's high side. With
            // the default range that is 0 here, and 100 from GetLowWatermark.
            if (idx < 0 || idx >= barCount) {
                throw new ArgumentOutOfRangeException("The index must be valid in the context of the bar count");
            }
            return bars[idx].MaxWatermark;
        }




        /// <summary>
        /// Get the lowest seen value
        /// </summary>
        public long GetLowWatermark(int idx) {
            if (idx < 0 || idx >= barCount) {
                throw new ArgumentOutOfRangeException("The index must be valid in the context of the bar count");
            }
            return bars[idx].MinWatermark;
        }
        #endregion


        #region Private Methods

        /// <summary>
        /// Calculate the bar-position : value scalar which allows us map from one to 
        /// the other and back
        /// <para>Called from within SetupBars()</para>
        /// </summary>
        private void MakeScalar(BarData bd) {
            // The 'scalar' is used to scale values within the range min-max, which in the
            // BarData context corresponds to bd.min-bd.max to fall within the visible
            // bounds of the bar.
            // Note that the 'rotation' of the control (normally vertical) affects which
            // dimension (width/height) this scaling should be based on.
            if (rotation == rotVertical)
                bd.scalar = ((double)bd.barSize.Height) / (bd.max - bd.min);
            else
                bd.scalar = ((double)bd.barSize.Width) / (bd.max - bd.min);
        }



        /// <summary>
        /// Calculate the bar-position : value scalars
        /// </summary>
        private void MakeScalars() {
            for(int i=0; i<barCount; ++i) {
                MakeScalar(bars[i]);
            }
        }

        /// <summary>
        /// Convert a value into a bar position
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        private int ScaleValue(BarData bd, long v) {
            // Maps a value to a pixel offset from min along the bar, truncating toward zero. For
            // example, scalar 0.8, min 0 and v 50 give 40.
            try {
                return (int)(bd.scalar * (v - bd.min));
            } catch (ArithmeticException) {
                return 0;
            }
        }


        /// <summary>
        /// Convert a pair of values into a rectangle with a corresponding bar space position
        /// <para>
        /// e.g. v1=0, v2=30 will return as a rectangle with a height equal to 30% of the bar height,
        /// ending at the corresponding y-coordinate in Client space. barLocation (the top left location)
        /// can be Y=0, if v1=100, v2=30.
        /// </para>
        /// </summary>
        private Rectangle ToBarSpace(BarData bd, long v1, long v2) {
            // Values may be given in either order; they are swapped so that v1 <= v2.
            if (v1 > v2) {
                long t = v1;
                v1 = v2;
                v2 = t;
            }
            // Screen y grows downward, so the top edge is the bar bottom minus the offset of v2.
            // For example, bar top 0, height 80, scalar 0.8, v1 0 and v2 30 give y 56 and height
            // 24.
            if (rotation == rotVertical) {
                return new Rectangle(bd.barLocation.X,
                                     bd.barLocation.Y + bd.barSize.Height - ScaleValue(bd, v2),
                                     bd.barSize.Width,
                                     (int)(bd.scalar * (v2 - v1)));
            } else {
                return new Rectangle(bd.barLocation.X + ScaleValue(bd, v1),
                                     bd.barLocation.Y,
                                     (int)(bd.scalar * (v2 - v1)),
                                     bd.barSize.Height);
            }
        }


        /// <summary>
        /// Set up the bar data for a specific bar
        /// </summary>
        private void SetupBar(BarData bd, int idx) {
            int fontH = 0;

            // Property setters can reach this before Init has created the font and brushes, so
            // layout is skipped until then.
            if (!initialised)
                return;

            if (showText)
                fontH = valueFont.Height;       // Only matters if we write values inside the bars


            // Work out the bar position from the client space
            bd.barLocation.X = marginH + (barWidth + barSpacing) * idx;
            bd.barLocation.Y = marginV;

            // Work out the bar width
            bd.barSize.Width = barWidth;
            // LinearGradientBrush throws on a rectangle with zero width or height, and bd.bar is
            // built from barSize. A zero size is therefore raised to 1 before MakeGradientBrush
            // runs.
            if (bd.barSize.Width == 0) {
                bd.barSize.Width = 1;
            }

            // Work out the height of the bar
            bd.barSize.Height = this.ClientSize.Height - 2 * marginV - fontH;
            if (bd.barSize.Height == 0) {
                bd.barSize.Height = 1;
            }

            // Where is the text?
            if (showText) {
                // Text is always within the bar
                bd.text.X = bd.barLocation.X;
                // The text strip is the fontH pixels reserved directly below the bar, and it has
                // the bar's width.
                bd.text.Y = bd.barLocation.Y + bd.barSize.Height;
                bd.text.Width = bd.barSize.Width;
                bd.text.Height = fontH;
            }

            // Set the bar rectangle
            bd.bar = new Rectangle(bd.barLocation, bd.barSize);

            // (Re-)Make the gradient brush for this bar
            MakeGradientBrush(bd);

            // (Re-)Calculate the scalar; 
            // This is basically the ratio of client_space : value and back again.
            MakeScalar(bd);
        }


        /// <summary>
        /// Work out where each of the bars is, and their widths
        /// For now, this doesn't need optimisation, but it seems reasonable to expect once the bars'
        /// values are being continuously updated they could be called quite frequently, hence
        /// we could end up falling back on MakeScalars() where it wasn't required.
        /// </summary>
        private void SetupBars() {
            // Work out if we have borders (internal or external)
            // The results so far are unaffected if no borders - this re-calculation puts us in
            // a known state.
            marginH = interiorFrame.Width;
            // The margins are rebuilt from interiorFrame on every call, so switching the border on
            // and off never adds Border3DSize more than once.
            marginV = interiorFrame.Height;
            if (hasBorder) {
                marginH += SystemInformation.Border3DSize.Width;
                marginV += SystemInformation.Border3DSize.Height;
            }

            // Now work out the various non-dimentional properties of the bar and layout
            barWidth = (ClientRectangle.Width - 2 * marginH - (barSpacing * (barCount - 1))) / barCount;
            // barWidth above uses integer division, and any leftover pixels fall after the last
            // bar. For example, width 100, marginH 2, spacing 1 and 4 bars give (100 - 4 - 3) / 4
            // = 23.
            for (int i = 0; i < barCount; ++i) {
                SetupBar(bars[i], i);
            }

            // Scedule another screen update to redisplay the bars...
            Invalidate();
        }


        /// <summary>
        /// Make a gradient brush for a specific bar
        /// </summary>
        private void MakeGradientBrush(BarData bd) {
            // The brush spans the whole bar rectangle, not just the filled part, so a pixel's
            // colour depends on its position, not on the value. At 90 degrees the gradient runs
            // from Color2 at the top to Color1 at the bottom.
            LinearGradientBrush lgb = new LinearGradientBrush(bd.bar, bd.Color2, bd.Color1, rotation);
            Blend b = new Blend();
            b.Factors = relativeIntensities;
            b.Positions = relativePositions;
            lgb.Blend = b;
            bd.gradientBrush = lgb;
        }


        /// <summary>
        /// Make the gradient brushes for all the bars
        /// </summary>
        private void MakeGradientBrushes() {
            for (int i = 0; i < barCount; ++i)                  // Make the gradient brushes
                MakeGradientBrush(bars[i]);
        }


        /// <summary>
        /// Scale watermark values to within the bounds of the control
        /// </summary>
        private void CalcMinMax(BarData bd) {
            int tmpMinWatermark, tmpMaxWatermark;

            tmpMinWatermark = ScaleValue(bd, bd.minWatermark);
            tmpMaxWatermark = ScaleValue(bd, bd.maxWatermark);
            // Offsets are measured from min upward, so for vertical bars they are flipped against
            // the bar height. For example, height 80, scalar 0.8, min 0 and watermark 75 give an
            // offset of 60, so the line is 20 pixels below the bar top.
            if (rotation == rotVertical) {
                tmpMinWatermark = bd.barSize.Height - tmpMinWatermark;
                tmpMaxWatermark = bd.barSize.Height - tmpMaxWatermark;

                bd.minWatermarkBar[0] = new Point(bd.barLocation.X, bd.barLocation.Y + tmpMinWatermark);
                bd.minWatermarkBar[1] = new Point(bd.barLocation.X + bd.barSize.Width, bd.barLocation.Y + tmpMinWatermark);

                bd.maxWatermarkBar[0] = new Point(bd.barLocation.X, bd.barLocation.Y + tmpMaxWatermark);
                bd.maxWatermarkBar[1] = new Point(bd.barLocation.X + bd.barSize.Width, bd.barLocation.Y + tmpMaxWatermark);
            } else {
                tmpMinWatermark = bd.barSize.Width - tmpMinWatermark;
                tmpMaxWatermark = bd.barSize.Width - tmpMaxWatermark;

                bd.minWatermarkBar[0] = new Point(bd.barLocation.X + tmpMinWatermark, bd.barLocation.Y);
                bd.minWatermarkBar[1] = new Point(bd.barLocation.X + tmpMinWatermark, bd.barLocation.Y + bd.barSize.Height);

                bd.maxWatermarkBar[0] = new Point(bd.barLocation.X + tmpMaxWatermark, bd.barLocation.Y);
                bd.maxWatermarkBar[1] = new Point(bd.barLocation.X + tmpMaxWatermark, bd.barLocation.Y + bd.barSize.Height);
            }
        }



        /// <summary>
        /// Calculate the watermarks for all the bars
        /// </summary>
        private void CalcMinMaxs() {
            for (int i = 0; i < barCount; ++i) {
                CalcMinMax(bars[i]);
            }
        }


        /// <summary>
        /// Update the tooltip
        /// </summary>
        private void UpdateTooltip() {
            if (lastColumnOver != -1) {
                // One tooltip is attached to the whole control; only its text changes with the bar
                // under the pointer.
                toolTip.SetToolTip(this, bars[lastColumnOver].GetToolTipText(showTooltipAsPercentage));
            }
        }


        /// <summary>
        /// The timer is not stopped here, so it keeps firing and refreshing the tooltip text until
        /// OnMouseLeave stops it.
        /// </summary>
        private void tooltipDelay_Tick(object sender, EventArgs e) {
            UpdateTooltip();
        }
        #endregion  // Private Methods


        #region Overrides
        /// <summary>
        /// Supress base background drawing operations since we do our own double buffering
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e) {
            /* Do nothing to supress background being drawn */
        }

        /// <summary>
        /// Draw the graph.
        /// <para>
        /// Draws everything into the buffer, which is then blitted onto screen.
        /// </para>
        /// </summary>
        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            // While BeginUpdate is in effect nothing is drawn, and the screen keeps its previous
            // contents.
            if (!initialised || !canUpdate) {
                return;
            }
            buffer.Graphics.Clear(BackColor);
            // The border is drawn into the buffer on every paint, before the bars, so the bars
            // draw over it.
            if (hasBorder) {
                ControlPaint.DrawBorder3D(buffer.Graphics, ClientRectangle, borderStyle);
            }

            // Draw the bars into the back buffer
            RenderBarsIntoBuffer();

            // Copy the buffer image onto the display
            buffer.Render(e.Graphics);
        }

        private void RenderBarsIntoBuffer() {
            for (int i = 0; i < barCount; ++i) {
                RenderBarIntoBuffer(bars[i]);
            }
        }

        /// <summary>
        /// The filled part (min to val) and the background part (val to max) together cover the
        /// whole bar. The space around the bars is cleared in OnPaint, given the suppressed
        /// OnPaintBackground.
        /// </summary>
        private void RenderBarIntoBuffer(BarData bd) {
            Rectangle RectFilled = ToBarSpace(bd, bd.min, bd.val);        // The 'filled' part of the bar
            Rectangle RectBkgrd = ToBarSpace(bd, bd.val, bd.max);         // Remainder of bar - background

            // When both min and max values are given (but no additional hysteresis information), as
            // the value moves from min to max its 'background' will get smaller, the filled part will
            // get larger.
            if (RectFilled.Height != 0)
                buffer.Graphics.FillRectangle(bd.gradientBrush, RectFilled);
            // Zero-height parts are skipped, for example the background part when val equals max.
            if (RectBkgrd.Height != 0)
                buffer.Graphics.FillRectangle(backgroundBrush, RectBkgrd);

            // Watermark lines stay hidden until the first in-range change of value has placed
            // them.
            if (!bd.setWatermarks) {           // Don't update watermarks if this is the first value to get set
                // Add horizontal lines indicating high/low watermarks
                if (showMinWatermark) {
                    buffer.Graphics.DrawLine(minWatermarkPen, bd.minWatermarkBar[0], bd.minWatermarkBar[1]);
                }
                if (showMaxWatermark) {
                    buffer.Graphics.DrawLine(maxWatermarkPen, bd.maxWatermarkBar[0], bd.maxWatermarkBar[1]);
                }
            }


            bd.prevVal = bd.val;
            if (showText) {             // Bars are necessarily vertical if this is set

                buffer.Graphics.FillRectangle(textBackgroundBrush, bd.text);
                if (showValueAsPercentage) {
                    // A clone of textFormat is passed to each DrawString call.
                    buffer.Graphics.DrawString(bd.valPC.ToString(), valueFont, textBrush, bd.text, (StringFormat)textFormat.Clone());
                } else {
                    buffer.Graphics.DrawString(bd.val.ToString(), valueFont, textBrush, bd.text, (StringFormat)textFormat.Clone());
                }
            }
        }

        private void BarGraph_Resize(object sender, EventArgs e) {
            // A new buffer for the new size must exist before SetupBars invalidates and the next
            // paint renders into it.
            if (buffer != null) {
                buffer.Dispose();
            }
            using (Graphics g = this.CreateGraphics()) {
                buffer = grContext.Allocate(g, this.DisplayRectangle);
            }
            SetupBars();            // Forces a full screen re-draw
            MakeGradientBrushes();
        }

        protected override void OnMouseMove(MouseEventArgs e) {
            Point loc = e.Location;

            // Now see if we're over a column (i.e. a bar), rather than merely within the dead
            // space between a pair of bars.
            for (int i = 0; i < barCount; ++i) {
                BarData bd = bars[i];
                // The hit test uses only the bar rectangle. The gaps between bars and the text
                // strip below a bar leave lastColumnOver as it was.
                if ((loc.X >= bd.barLocation.X) && (loc.X < (bd.barLocation.X + bd.barSize.Width)) &&
                    (loc.Y >= bd.barLocation.Y) && (loc.Y < (bd.barLocation.Y + bd.barSize.Height))) {
                    // Found column being passed over
                    // We want tooltips to appear after a delay...
                    if (lastColumnOver != i) {
                        // The delay timer restarts only when the pointer moves onto a different
                        // bar, not on every move within the same bar.
                        lastColumnOver = i;
                        tooltipDelay.Stop();
                        if (lastColumnOver == -1) {
                            tooltipDelay.Interval = toolTip.InitialDelay;
                        } else {
                            tooltipDelay.Interval = toolTip.ReshowDelay;
                        }
                        tooltipDelay.Start();
                    }
                    break;
                }
            }

            base.OnMouseMove(e);
        }

        /// <summary>
        /// Resetting to -1 makes UpdateTooltip do nothing until the pointer is over a bar again.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e) {
            lastColumnOver = -1;
            tooltipDelay.Stop();
            toolTip.Hide(this);
            base.OnMouseLeave(e);
        }

        #endregion


        #region EventHandlers
        // Called when the BackColor property of the bargraph control changes
        private void BarGraph_BackColorChanged(object sender, EventArgs e) {
            // The brush for the unfilled part of each bar follows BackColor.
            backgroundBrush = new SolidBrush(this.BackColor);
        }
        #endregion  //  EventHandlers



        /// <summary>
        /// Helper class that contains much of the locally stored data for each bar
        /// </summary>
        internal class BarData {
            internal long val;                              // Current value
            internal long valPC;                            // Current value as a % of max
            internal long prevVal = -1;                     // Previous value

            internal long min = 0;                          // Min/Max for this bar
            internal long max = 100;

            internal Point[] minWatermarkBar;
            internal Point[] maxWatermarkBar;
            internal long minWatermark;
            internal long maxWatermark;

            internal Rectangle bar;                         // Logical positions of the various parts of the bar
            internal Rectangle text;

            internal double scalar = 1.0;                   // Scalar for mapping bar position to value

            internal Point barLocation = new Point(0, 0);   // Used to set above rectangles in client space
            internal Size barSize = new Size(0, 0);

            internal Brush gradientBrush;

            internal bool setWatermarks = true;         // true as long as the first value hasn't been sent;
                                                        // otherwise the zero value of either watermark would
                                                        // be skewed.
            internal Color[] gradient = new Color[2];

            // The tooltip will need to be formatted with the bar value, hence we need a formatting
            // string and flag...
            private string tooltipFmt = "{0}";
            internal bool applyTooltipFormat = true;


            /// <summary>
            /// Construct and initialise the 'structure'
            /// </summary>
            internal BarData() {
                // The watermarks start inverted (low at max, high at min), so the first Math.Min
                // and Math.Max against a real value always move them.
                minWatermark = max;
                maxWatermark = min;
                minWatermarkBar = new Point[2];
                maxWatermarkBar = new Point[2];
                bar = new Rectangle(0, 0, 1, 1);
                text = new Rectangle(0, 0, 1, 1);
                // Placeholder brush, replaced by MakeGradientBrush when the bar is laid out.
                gradientBrush = System.Drawing.Brushes.Beige;
            }

            #region Accessors
            internal Color Color1 {
                get { return gradient[0]; }
                set { gradient[0] = value; }
            }

            internal Color Color2 {
                get { return gradient[1]; }
                set { gradient[1] = value; }
            }

            internal long MaxWatermark {
                get { return maxWatermark; }
            }

            internal long MinWatermark {
                get { return minWatermark; }
            }

            internal string GetToolTipText(bool asPC) {
                // A format without "{0}" is returned verbatim and never passed to string.Format,
                // so braces in plain text cannot cause a FormatException.
                if(!applyTooltipFormat) {
                    return tooltipFmt;
                } else {
                    if(asPC) {
                        return string.Format(tooltipFmt, valPC);
                    } else {
                        return string.Format(tooltipFmt, val);
                    }
                }
            }

            // By default, the tooltip will indicate the bar Value
            internal string TooltipText {
                get { return tooltipFmt; }
                set {
                    // Null or empty restores the default, which shows just the value.
                    if(value == null || value.Length == 0) {
                        tooltipFmt = "{0}";
                        applyTooltipFormat = true;
                    } else {
                        tooltipFmt = value;
                        applyTooltipFormat = value.Contains("{0}");
                    }
                }
            }
            #endregion  // Accessors
        }   // class BarData
    }
}
