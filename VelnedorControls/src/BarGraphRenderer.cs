/*
 * Lays out and paints a graph of 1 to 16 vertical bars inside a rectangle of a host Control: the
 * host forwards Paint, MouseMove and MouseLeave, and the renderer asks the owner to Invalidate its
 * bounds. Text setters measure with the owner's Graphics and call CalculateRects, which places
 * caption, axis labels and legends, shrinks the graph area to fit, then SetupBars splits that area
 * among BarData instances. Each BarData clamps its value, tracks low and high watermarks and sizes
 * its fill by a pixel scalar times a multiplier of 1, 10, 100 or 1000, which SetValues picks
 * across bars when AutoScale is on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Velnedor.Controls
{

    /// <summary>
    /// This is a general purpose multi-bar bar-graph. For fractional displays (percentages) or fixed scales the
    /// default settings should be sufficient, however it is possible to change the scalar value and/or provide
    /// an auto-scaling value (increasing or decreasing as needed).
    /// </summary>
    public class BarGraphRenderer
    {
        /// <summary>
        /// The owner is required because every text measurement and every invalidation goes through
        /// it; it must be assigned before Init, whose label setters already measure text.
        /// </summary>
        public BarGraphRenderer(Control owner) 
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");    
            }
            
            _owner = owner;
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// Bars are created before captions because each caption setter ends in CalculateRects,
        /// which lays out the bar list through SetupBars. The background brush is made last and
        /// _initialised is set only then, so Paint draws nothing before this point.
        /// </summary>
        private void Init()
        {
            InitBars();
            InitCaptions();

            // The brush captures BackColor now, and the BackColor setter keeps it in step.
            _backgroundBrush = new SolidBrush(BackColor);
            _initialised = true;
            // Runs a layout now that every label rectangle is measured; ClientRectangle is still
            // empty here, so the usable layout happens once Bounds, Location, Size, BorderStyle or
            // InteriorBorder is set.
            CalculateRects();
        }

        private void InitBars()
        {
            // The list starts with one bar, which keeps BarCount at least 1; the watermark getters
            // read _bars[0] and rely on that.
            _bars = new List<BarData>();
            _bars.Add(new BarData());
        }

        private void InitializeComponent()
        {
            _components = new System.ComponentModel.Container();
        }

        #region Scalar
        /// <summary>
        /// Only a flag: changing it does not rescale the bars until the next SetValues call, and
        /// with it off Scalar reports 1 whatever the last automatic choice was.
        /// </summary>
        public bool AutoScale { get { return _autoScale; } set { _autoScale = value; } }

        public double Scalar
        {
            // The multiplier last chosen by SetValues; it stays 0 until the first SetValues call
            // made with AutoScale on.
            get { return _autoScale ? _autoScalar : 1; }
        }

        public string ScalarString
        {
            // Formats the multiplier as a suffix, e.g. a multiplier of 100 gives "/100"; with
            // AutoScale off the text is empty.
            get { return _autoScale ? String.Format("/{0}", _autoScalar) : String.Empty; }
        }
        #endregion

        #region Update control
        public void SuspendUpdate()
        {
            // Blocks the parameterless Invalidate so a batch of property changes does not repaint
            // the owner each time; layout is still recalculated. This is separate from
            // BeginUpdate, which blocks painting instead.
            _suspendRefresh = true;
        }

        public void ResumeUpdate()
        {
            // Only clears the flag; nothing is invalidated here, so a repaint has to be triggered
            // separately if changes were made while suspended.
            _suspendRefresh = false;
        }
        #endregion

        #region Labels
        /// <summary>
        /// Gets or sets the maximum label - i.e. that printed at the top of the y-axis.
        /// </summary>
        [Category("Appearance")]
        public string MaximumLabel
        {
            get { return _maxY; }
            set
            {
                // Null is stored as empty so HasMaxLabel and the equality check treat both alike;
                // an unchanged value skips re-measuring and layout.
                value = value ?? String.Empty;
                if (_maxY == value)
                {
                    return;        
                }

                _maxY = value;
                // Measure returns a rectangle at the origin; only its size is used here, and
                // CalculateRects assigns the location.
                _maxYRect = Measure(value);
                CalculateRects();
            }
        }

        /// <summary>
        /// Gets or sets the minimum label - i.e. that printed at the bottom of the y-axis
        /// </summary>
        [Category("Appearance")]
        public string MinimumLabel
        {
            get { return _minY; }
            set
            {
                value = value ?? String.Empty;
                if (_minY == value)
                {
                    return;        
                }

                _minY = value;
                // This label's height also decides in CalculateRects whether the max label and the
                // min label both fit in the graph height.
                _minYRect = Measure(value);
                CalculateRects();
            }
        }

        /// <summary>
        /// Gets or sets the vertical axis legend (top-left)
        /// </summary>
        [Category("Appearance")]
        public string VerticalLegend
        {
            get { return _captionY; }
            set
            {
                value = value ?? String.Empty;
                if (_captionY == value)
                {
                    return;        
                }

                _captionY = value;
                // Its width competes with the min and max label widths for the left margin, since
                // the left inset takes the widest of the three.
                _captionYRect = Measure(value);
                CalculateRects();
            }
        }

        /// <summary>
        /// Gets or sets the horizontal axis legend (bottom-right)
        /// </summary>
        [Category("Appearance")]
        public string HorizonalLegend
        {
            get { return _captionX; }
            set
            {
                value = value ?? String.Empty;
                if (_captionX == value)
                {
                    return;        
                }

                _captionX = value;
                // Its height is added to the bottom inset, below the row of column labels.
                _captionXRect = Measure(value);
                CalculateRects();
            }
        }

        /// <summary>
        /// These decide which furniture CalculateRects reserves room for; a null or empty string
        /// counts as absent.
        /// </summary>
        private bool HasMaxLabel { get { return !String.IsNullOrEmpty(_maxY); } }
        private bool HasMinLabel { get { return !String.IsNullOrEmpty(_minY); } }
        private bool HasColumnLabels { get { return _columnLabels.Count > 0; } }
        private bool HasLegendY { get { return !String.IsNullOrEmpty(_captionY); } }
        private bool HasLegendX { get { return !String.IsNullOrEmpty(_captionX); } }
        #endregion

        #region Caption
        /// <summary>
        /// Gets or sets the "caption", printed at the top center
        /// </summary>
        [Category("Appearance")]
        public string Caption
        {
            get { return _caption; }
            set
            {
                value = value ?? String.Empty;

                if (value == _caption)
                {
                    return;
                }

                _caption = value;
                // The caption's height becomes the top inset of the graph area.
                _captionRect = Measure(value);
                CalculateRects();
            }
        }
        #endregion

        #region Horizontal labels
        /// <summary>
        /// Gets or sets the labels printed on the x-axis.
        /// </summary>
        [Category("Appearance")]
        public string[] HorizontalLabels
        {
            get { return _columnLabels.ToArray(); }
            set
            {
                // The label list is rebuilt from scratch; null or an empty array leaves no labels,
                // which also removes the x-axis unless a horizontal legend is set.
                _columnLabels.Clear();
                if (value != null && value.Length > 0)
                {
                    _columnLabels.AddRange(value);
                }
                _columnLabelRects.Clear();
                _columnLabelRect = Rectangle.Empty;
                // Each label is measured separately and _columnLabelRect becomes the union of all
                // of them, so its height is the tallest label; CalculateRects uses that height as
                // the label row's share of the bottom inset.
                foreach (var label in _columnLabels)
                {
                    _columnLabelRects.Add(Measure(label));
                    _columnLabelRect = Rectangle.Union(_columnLabelRect, _columnLabelRects[_columnLabelRects.Count - 1]);
                }
                CalculateRects();
            }
        }

        [Category("Appearance")]
        public bool LeftAlignHorizontalLabels
        {
            get { return _columnLabelsLeft; }
            set
            {
                // Left alignment puts the first label's centre on the graph's left edge instead of
                // under the middle of the first bar, and also counts as left furniture, which adds
                // tick and axis width to the left inset.
                if (value != _columnLabelsLeft)
                {
                    _columnLabelsLeft = value;
                    CalculateRects();
                }
            }
        }
        #endregion

        /// <summary>
        /// Gets or sets the font in which the captions, legends and labels is rendered
        /// </summary>
        [Category("Appearance")]
        public Font Font
        {
            get { return _font; }
            set
            {
                // A null font is ignored and the previous font stays in use.
                if (value == null)
                {
                    return;
                }

                // Only a different Font instance triggers re-measuring of the text rectangles.
                if (ReferenceEquals(value, _font))
                {
                    return;
                }

                _font = value;
                // Every cached text size depends on the font, so the line height and each label
                // size are measured again.
                GetFontHeight();
                _maxYRect = Measure(_maxY);
                _minYRect = Measure(_minY);
                _captionYRect = Measure(_captionY);
                _captionXRect = Measure(_captionX);
                _captionRect = Measure(_caption);
                // Assigning the labels to themselves copies them out and back in, which
                // re-measures each one and runs CalculateRects; the next line then lays out once
                // more.
                HorizontalLabels = HorizontalLabels;
                CalculateRects();
            }
        }

        /// <summary>
        /// The foreground color in which captions, legends and labels are rendered
        /// </summary>
        [Category("Appearance")]
        public Color ForeColor
        {
            get { return _foreColor; }
            set
            {
                // Colour affects drawing only, so no layout is redone, just a repaint request.
                _foreColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The name of this bar-graph control - purely for identity in the designer
        /// </summary>
        [Category("Design")]
        public string Name { get { return _name; } set { _name = value ?? string.Empty; } }

        /// <summary>
        /// Gets/sets whether the control is visible
        /// </summary>
        [Category("Behaviour")]
        public bool Visible
        {
            get { return _visible; }
            set
            {
                // Hiding still invalidates so the owner repaints the area; Paint then returns
                // before drawing anything, background included.
                if (_visible == value)
                {
                    return;
                }

                _visible = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets the client rectangle (inside the border, if present)
        /// </summary>
        [Browsable(false)]
        public Rectangle ClientRectangle
        {
            // Stays empty until CalcClientRectangle runs from a Bounds, Location, Size,
            // BorderStyle or InteriorBorder change.
            get { return _clientRectangle; }
        }

        /// <summary>
        /// Gets the client size (inside the border, if present)
        /// </summary>    
        [Browsable(false)]
        public Size ClientSize
        {
            get { return _clientRectangle.Size; }
        }

        /// <summary>
        /// Gets/sets the bounds of the control, in the same reference frame as the Owner. Default is at (0,0), size: (10, 10)
        /// </summary>
        [Category("Appearance")]                
        public Rectangle Bounds 
        { 
            get { return _bounds; }
            set
            {
                if (_bounds == value)
                {
                    return;
                }

                // The old area is invalidated before the change and the new area after it, so both
                // the region being vacated and the new region are repainted.
                Invalidate();
                _bounds = value;
                CalcClientRectangle();
                CalculateRects();
                Invalidate();
            }
        }

        /// <summary>
        /// Gets the width of the control bounds
        /// </summary>
        [Browsable(false)]
        public int Width { get { return _bounds.Width; } }

        /// <summary>
        /// Gets the height of the control bounds
        /// </summary>
        [Browsable(false)]
        public int Height { get { return _bounds.Height; } }

        /// <summary>
        /// Gets or sets the location of the top-left corner of the control bounds. Same effect as a Bounds change.
        /// </summary>

        [Browsable(false)]
        [Category("Appearance")]
        public Point Location
        {
            get { return _bounds.Location; }
            set
            {
                if (_bounds.Location == value)
                {
                    return;
                }

                // Same invalidate, change, invalidate order as Bounds, moving the renderer without
                // resizing it.
                Invalidate();
                _bounds.Location = value;
                CalcClientRectangle();
                CalculateRects();
                Invalidate();    
            }
        }

        /// <summary>
        /// Gets or sets the control size
        /// </summary>
        [Browsable(false)]
        [Category("Appearance")]
        public Size Size
        {
            get { return _bounds.Size; }
            set
            {
                if (_bounds.Size == value)
                {
                    return;
                }

                // Resizing changes the client area and therefore the bar widths and every label
                // position.
                Invalidate();
                _bounds.Size = value;
                CalcClientRectangle();
                CalculateRects();
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the background color painted in the control bounds
        /// </summary>
        [Category("Appearance")]
        public Color BackColor { get { return _backColor; } set { if (value != _backColor) { _backColor = value; _backgroundBrush.Color = value; Invalidate(); } } }

        /// <summary>
        /// Gets or sets whether to show the value as a percentage of full-scale (so that tooltip text would show "%" for example).
        /// </summary>
        [Category("Behaviour")]
        [Description("Show the value as a percentage of full-scale")]
        public bool AsPercentage
        {
            get { return _showValueAsPercentage; }
            set
            {
                // The flag is pushed into each existing bar, and BarCount copies it into bars it
                // adds later, so tooltips of all bars use the same mode.
                if (value != _showValueAsPercentage)
                {
                    foreach (var bar in _bars)
                    {
                        bar.AsPercentage = value;
                    }

                    _showValueAsPercentage = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the space in pixels between bars (no effect if only one bar). Default is one pixel.
        /// </summary>
        [Description("Inter-bar spacing (no effect if just one bar)")]        
        [Category("Appearance")]
        public int BarSpacing
        {
            get { return _barSpacing; }
            set
            {
                // Zero is allowed and makes adjacent bars touch; any accepted value re-lays out
                // the bars at once.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("Spacing >= 0 please");
                }

                _barSpacing = value;
                SetupBars();
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the number of bars. The maximum value is 16. Defaults to 1.
        /// </summary>
        /// <remarks>This can be used to provide a range of hints about stacked values for example. The highest value is the dominant value
        /// for the purposes of auto-scaling. Bars are rendered with a width based on the overall bounds width, overriding any previous bar width given.</remarks>
        [Category("Data")]        
        public int BarCount
        {
            get { return _bars.Count; }
            set
            {
                // Existing bars are kept in order with their values, colours and watermark
                // settings; bars appended at the end start from BarData defaults except
                // AsPercentage, which follows the renderer. Example: going from 3 to 5 keeps bars
                // 0 to 2 and appends two new ones; going from 5 to 2 drops bars 2 to 4.
                if (value == _bars.Count)
                {
                    return;
                }

                if (value <= 0 || value > _maxBars)
                {
                    throw new ArgumentOutOfRangeException("The number of bars must be from 1 to 16");
                }

                var bars = new List<BarData>(value);
                var maxToCopy = Math.Min(value, _bars.Count);
                for (var i = 0; i < maxToCopy; ++i)
                {
                    bars.Add(_bars[i]);
                }

                for (var i = maxToCopy; i < value; ++i)
                {
                    bars.Add(new BarData {AsPercentage = _showValueAsPercentage});
                }

                _bars = bars;
                // The new list is laid out at once so each bar gets its share of the graph width.
                SetupBars();
                Invalidate();
            }
        }            

        /// <summary>
        /// Gets or sets the maximum values. 
        /// </summary>
        /// <remarks>If the number of array elements does not match the <see cref="BarCount"/>, the elements are copied and in order (or ignored as needed).</remarks>
        [Category("Data")]
        public double[] Maximum
        {
            get
            {
                // A fresh array is returned on each get, so changing its elements does not affect
                // the bars; the property has to be assigned again to apply changes.
                var maximums = new double[BarCount];
                for (var i = 0; i < BarCount; ++i)
                {
                    maximums[i] = _bars[i].Maximum;
                }
                return maximums;
            }
            set
            {
                // Only min(length, BarCount) bars are touched: with 4 bars, a 2-element array sets
                // bars 0 and 1 and leaves 2 and 3 as they were. Each BarData.Maximum may also
                // lower that bar's minimum and clamp its value.
                var maxToCopy = Math.Min(value.Length, BarCount);
                for (var i = 0; i < maxToCopy; ++i)
                {
                    _bars[i].Maximum = value[i];
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the tooltip text. 
        /// </summary>
        /// <remarks>This actually supports format-strings; the instance <c>ToString()</c> method will be applied.
        /// This value can be null, or a format string using the ordered replacement "{0}" to provide the actual
        /// (or percentage) value  of the bar. If no format string is present the value (or percentage) is simply returned.</remarks>
        /// <remarks>If the number of array elements does not match the <see cref="BarCount"/>, the elements are copied and in order (or ignored as needed).
        /// each bar maintains its own text.</remarks>
        [Category("Data")]
        public string[] TooltipText
        {
            get
            {
                var text = new string[BarCount];
                for (var i = 0; i < BarCount; ++i)
                {
                    text[i] = _bars[i].TooltipText;
                }
                return text;
            }
            set
            {
                // Unlike the other array setters this requests no repaint, as the text is only
                // read when GetTooltipText is called.
                var maxToCopy = Math.Min(value.Length, BarCount);
                for (var i = 0; i < maxToCopy; ++i)
                {
                    _bars[i].TooltipText = value[i];
                }
            }
        }

        /// <summary>
        /// Gets or sets the minimum values. 
        /// </summary>
        /// <remarks>If the number of array elements does not match the <see cref="BarCount"/>, the elements are copied and in order (or ignored as needed).</remarks>
        [Category("Data")]
        public double[] Minimum
        {
            get
            {
                var minimums = new double[BarCount];
                for (var i = 0; i < BarCount; ++i)
                {
                    minimums[i] = _bars[i].Minimum;
                }
                return minimums;
            }
            set
            {
                // Each BarData.Minimum may raise that bar's maximum and lift its value up to the
                // new minimum.
                var maxToCopy = Math.Min(value.Length, BarCount);
                for (var i = 0; i < maxToCopy; ++i)
                {
                    _bars[i].Minimum = value[i];
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the instantaneous value for each bar.
        /// </summary>
        /// <remarks>If the number of array elements does not match the <see cref="BarCount"/>, the elements are copied and in order (or ignored as needed).</remarks>
        [Category("Data")]
        public double[] Value
        {
            get
            {
                var values = new double[BarCount];
                for (var i = 0; i < BarCount; ++i)
                {
                    values[i] = _bars[i].Value;
                }
                return values;
            }
            set { SetValues(value); }
        }

        /// <summary>
        /// Set the bar values. Not setting during a <see cref="BeginUpdate"/>-<see cref="EndUpdate"/> pair causes a repaint.
        /// </summary>
        public void SetValues(double[] value)
        {
            // The repaint decision compares each stored value with the raw incoming value, before
            // clamping, so an out-of-range value that clamps to the same stored number still
            // triggers a repaint.
            var invalidate = false;
            var count = Math.Min(value.Length, BarCount);
            // With AutoScale on, every bar proposes a multiplier for its value and the smallest
            // one wins, so the bar nearest its full scale decides how much all bars are magnified.
            // Example on two bars with range 0 to 100: values 5 and 50 propose 10 and 1, so both
            // are drawn at multiplier 1. With AutoScale off the multiplier is fixed at 1.
            var minScalar = double.MaxValue;
            if (!_autoScale)
            {
                minScalar = 1;
            }
            else
            {
                // An empty array leaves minScalar at double.MaxValue, updates no bar and passes
                // that value on to HandleScalar.
                for (var i = 0; i < count; ++i)
                {
                    minScalar = Math.Min(minScalar, _bars[i].CalculateAutoScale(value[i]));
                }
            }
            for (var i = 0; i < count; ++i)
            {
                if (!invalidate)
                {
                    invalidate = !(_bars[i].Value == value[i]);
                }
                // The shared multiplier is applied together with the value; a bar whose multiplier
                // changes restarts from its minimum, see SetAutoScaledValue.
                _bars[i].SetAutoScaledValue(minScalar, value[i]); 
            }
            // The event is raised after all bars hold their new values, so handlers see a
            // consistent state.
            HandleScalar(minScalar);
            if (invalidate)
            {
                Invalidate();
            }
        }

        public delegate void AutoScalarChangedHandler(BarGraphRenderer sender);

        public event AutoScalarChangedHandler AutoScalarChanged;

        private void HandleScalar(double scalar)
        {
            // Raises AutoScalarChanged only when AutoScale is on and the multiplier differs from
            // the last one, so repeated values at the same scale stay silent.
            if (!_autoScale || scalar == _autoScalar)
            {
                return;
            }

            _autoScalar = scalar;
            if (AutoScalarChanged != null)
            {
                AutoScalarChanged(this);
            }
        }

        /// <summary>
        /// Gets or sets whether the bars show a low-watermark (minimum) value that never rises within its visible lifetime.
        /// </summary>
        [Category("Behaviour")]
        public bool ShowLowWatermark
        {
            // Bar 0 is read as representative; the setter writes every bar, but bars added later
            // by BarCount start with both watermarks hidden.
            get { return _bars[0].ShowLowWatermark; }
            set
            {
                foreach (var bar in _bars)
                {
                    bar.ShowLowWatermark = value;
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the low-watermark (minimum value) colour
        /// </summary>
        [Category("Appearance")]
        public Color LowWatermarkColour
        {
            // Also read from bar 0; bars added later by BarCount start with red watermark pens.
            get { return _bars[0].MinWatermarkColor; }
            set
            {
                foreach (var bar in _bars)
                {
                    bar.MinWatermarkColor = value;
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets whether the bars show a high-watermark (maximum) value that
        /// never falls within it's visible lifetime.
        /// </summary>
        [Category("Appearance")]
        public bool ShowHighWatermark
        {
            get { return _bars[0].ShowHighWatermark; }
            set
            {
                foreach (var bar in _bars)
                {
                    bar.ShowHighWatermark = value;
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the high-watermark (maximum) value colour
        /// </summary>
        [Category("Appearance")]
        public Color HighWatermarkColour
        {
            get { return _bars[0].MaxWatermarkColor; }
            set
            {
                foreach (var bar in _bars)
                {
                    bar.MaxWatermarkColor = value;
                }
                Invalidate();
            }
        }

        [Category("Appearance")]
        public float WatermarkWidth
        {
            // One width is applied to both the low and high pens of every bar; the getter reports
            // the high pen of bar 0.
            get { return _bars[0].MaxWatermarkWidth; }
            set
            {
                foreach (var bar in _bars)
                {
                    bar.MaxWatermarkWidth = bar.MinWatermarkWidth = value;
                }
                Invalidate();
            }
        }

        [Category("Appearance")]
        public DashStyle WatermarkStyle
        {
            get { return _bars[0].MaxWatermarkStyle; }
            set
            {
                foreach (var bar in _bars)
                {
                    // Both pens of every bar get the same dash style.
                    bar.MaxWatermarkStyle = bar.MinWatermarkStyle = value;
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets whether to apply a border to the overall control.
        /// </summary>        
        [Category("Behaviour")]
        public bool HasBorder { get { return _hasBorder; } set { _hasBorder = value; SetupBars(); } }

        /// <summary>
        /// Gets or sets the border type if one is present
        /// </summary>        
        [Category("Appearance")]
        public Border3DStyle BorderStyle { get { return _borderStyle; } set { _borderStyle = value; CalcClientRectangle(); CalculateRects(); } }

        /// <summary>
        /// Gets or sets the additional insets from the surrounding area, like a border width without a border.
        /// </summary>
        [Category("Behaviour")]
        public Size InteriorBorder
        {
            get { return _interiorFrame; }
            set
            {
                // Only the graph inset changes: CalcClientRectangle leaves the frame out and
                // CalculateRects adds it to the inset on each side.
                if (_interiorFrame != value)
                {
                    _interiorFrame = value;
                    CalcClientRectangle();
                    CalculateRects();
                }
            }
        }

        #region Colours  
        /// <summary>
        /// Gets or sets the primary colour - this is that used for a plain bar backcolor, and the major gradient end
        /// color if more than one colour (spectrum, for example) is set.
        /// </summary>
        [Category("Appearance")]
        public Color[] Color1
        {
            get
            {
                // Color1 is the gradient's end colour, reached toward the bottom of each bar, see
                // BarData.MakeGradientBrush.
                var color1 = new Color[BarCount];
                for (var i = 0; i < BarCount; ++i)
                {
                    color1[i] = _bars[i].Color1;
                }
                return color1;
            }
            set
            {
                // Each assignment rebuilds that bar's brush only when its colour actually changes.
                var maxToCopy = Math.Min(value.Length, BarCount);
                for (var i = 0; i < maxToCopy; ++i)
                {
                    _bars[i].Color1 = value[i];
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the secondary color - this is used only as a gradient end color for plain bar colours if
        /// more thant one colour (spectrum, for example) is set.
        /// </summary>
        [Category("Appearance")]
        public Color[] Color2
        {
            get
            {
                var color2 = new Color[BarCount];
                for (var i = 0; i < BarCount; ++i)
                {
                    color2[i] = _bars[i].Color2;
                }
                return color2;
            }
            set
            {
                var maxToCopy = Math.Min(value.Length, BarCount);
                for (var i = 0; i < maxToCopy; ++i)
                {
                    _bars[i].Color2 = value[i];
                }
                Invalidate();
            }
        }
        #endregion

        #region Update ctrl
        /// <summary>
        /// Stop control updates (e.g. calls to <see cref="SetValues"/>)
        /// </summary>
        public void BeginUpdate()
        {
            // Paint returns immediately while this flag is false, but property setters keep
            // recalculating layout and invalidating.
            _canUpdate = false;
        }

        /// <summary>
        /// Continue updating the control after a <see cref="BeginUpdate"/> call
        /// </summary>
        public void EndUpdate()
        {
            // Invalidates the whole bounds so everything changed during the update is drawn in one
            // pass.
            _canUpdate = true;
            Invalidate();
        }
        #endregion

        /// <summary>
        /// Access the bar values directly by index. setting a bar-value updates that bar only. No autoscaling is performed and the change is committed immediately.
        /// </summary>
        public double this[int idx] 
        { 
            get
            {
                // The indexer bypasses SetValues: the bar keeps its current multiplier, no
                // AutoScalarChanged is raised, and only that bar's rectangle is invalidated,
                // without the _suspendRefresh check.
                if (idx < 0 || idx >= BarCount)
                {
                    throw new ArgumentOutOfRangeException("The index must be valid in the context of the bar count");
                }

                return _bars[idx].Value;
            }
            set
            {
                if (idx < 0 || idx >= BarCount)
                {
                    throw new ArgumentOutOfRangeException("The index must be valid in the context of the bar count");
                }

                // BarData.Value clamps to the bar's range and updates its watermarks.
                _bars[idx].Value = value;
                Invalidate(_bars[idx].Bounds, false);
            }
        }

        public override string ToString()
        {
            // Returns the designer name, which is empty by default.
            return Name;
        }

        #region Internal data
        /// <summary>
        /// Upper limit enforced by BarCount.
        /// </summary>
        private const int _maxBars = 16;
        /// <summary>
        /// Angle passed to LinearGradientBrush so each bar's gradient runs from top to bottom.
        /// </summary>
        private const float _rotVertical = 90f;
        /// <summary>
        /// Shared by Measure and DrawText so measured sizes match drawn text: single line, no
        /// ampersand prefix handling, no padding, and the caller's clipping and translation are
        /// kept.
        /// </summary>
        private const TextFormatFlags _flags = TextFormatFlags.Internal | TextFormatFlags.NoPrefix | TextFormatFlags.NoFullWidthCharacterBreak | TextFormatFlags.SingleLine | TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.PreserveGraphicsTranslateTransform | TextFormatFlags.NoPadding;
        private bool _initialised;
        private List<BarData> _bars;
        /// <summary>
        /// The bar under the mouse after the last MouseMove, or null; GetTooltipText reads it.
        /// </summary>
        private BarData _lastColumnOver;
        private bool _hasBorder;
        private SolidBrush _backgroundBrush;
        private IContainer _components;
        private Control _owner;
        /// <summary>
        /// True when any left-side label or legend exists; it reserves tick and axis width in the
        /// left inset and makes Paint draw the y-axis.
        /// </summary>
        private bool _leftFurniture;
        private string _caption;
        private Rectangle _captionRect;
        private List<string> _columnLabels;
        private List<Rectangle> _columnLabelRects;
        private Rectangle _columnLabelRect;
        private bool _columnLabelsLeft;
        /// <summary>
        /// The _canShow flags record whether each label fits into the graph height after layout;
        /// Paint skips labels that do not fit.
        /// </summary>
        private bool _canShowMax;
        private string _maxY;
        private Rectangle _maxYRect;
        private bool _canShowMin;
        private string _minY;
        private Rectangle _minYRect;
        private bool _canShowCaptionY;
        private string _captionY;
        private Rectangle _captionYRect;
        private string _captionX;
        private Rectangle _captionXRect;
        private Font _font;
        private int _captionFontHeight;
        private Color _foreColor;
        private Color _axisColor;
        private Size _axisSize;
        private Size _tickYSize;
        private Size _tickXSize;
        /// <summary>
        /// Area in which the bars are laid out after all insets; the axes are drawn along its left
        /// and bottom edges.
        /// </summary>
        private Rectangle _graphBounds;
        /// <summary>
        /// _suspendRefresh gates invalidation and _canUpdate gates painting; each is controlled by
        /// its own pair of methods.
        /// </summary>
        private bool _suspendRefresh;
        private bool _autoScale;
        private double _autoScalar;
        private bool _visible;
        private bool _showValueAsPercentage;
        private Rectangle _clientRectangle;
        private bool _canUpdate = true;
        private int _barSpacing = 1;
        /// <summary>
        /// Recomputed by SetupBars, so the initial 20 is replaced at the first layout.
        /// </summary>
        private int _barWidth = 20;
        private Size _interiorFrame = new Size(0, 0);
        private Border3DStyle _borderStyle = Border3DStyle.Flat;
        private string _name = string.Empty;
        private Rectangle _bounds = new Rectangle(0, 0, 10, 10);
        private Color _backColor = Color.Black;

        private void InitCaptions()
        {
            // The font is set before any label is measured because Measure uses it; the label
            // lists must exist before the label setters below run CalculateRects, which reads
            // their counts.
            _font = SystemFonts.StatusFont;
            GetFontHeight();
            _foreColor = SystemColors.ActiveCaptionText;
            _axisColor = SystemColors.ActiveBorder;

            _axisSize = new Size(1, 1);
            _tickYSize = new Size(3, 1);
            _tickXSize = new Size(1, 3);

            _columnLabelRects = new List<Rectangle>();
            _columnLabels = new List<string>();

            // Assigning null stores an empty string, measures it and runs a layout for each label,
            // so afterwards every label field is non-null.
            MaximumLabel = null;
            MinimumLabel = null;
            Caption = null;
            VerticalLegend = null;
            HorizonalLegend = null;
            HorizontalLabels = null;
        }

        private void CalculateRects()
        {
            // Any min, max or vertical legend text, or left-aligned column labels, count as left
            // furniture.
            _leftFurniture = HasMinLabel || HasMaxLabel || HasLegendY || (HasColumnLabels && _columnLabelsLeft);

            // Example: interior frame 2, max label 30 wide, min label 20, no vertical legend: the
            // left inset is 2 + 30 + (3 + 1 + 1) = 37 pixels. The top inset is the caption height,
            // and the bottom inset is the label row plus the horizontal legend.
            var leftInset = _interiorFrame.Width + 
                            Math.Max(_minYRect.Width, Math.Max(_maxYRect.Width, _captionYRect.Width)) + (_leftFurniture ? (_tickYSize.Width + 1 + _axisSize.Width) : 0);
            var topInset = _interiorFrame.Height + _captionRect.Height;
            var bottomInset = _interiorFrame.Height + _columnLabelRect.Height + _captionXRect.Height;
            var rightInset = _interiorFrame.Width;

            // With labels wider or taller than the client area the width or height comes out
            // negative; SetupBars still gives each bar at least 1 by 1 pixel.
            _graphBounds = new Rectangle(ClientRectangle.Left + leftInset, 
                                         ClientRectangle.Top + topInset, 
                                         ClientRectangle.Width - leftInset - rightInset,
                                         ClientRectangle.Height - topInset - bottomInset);

            // The y-axis labels are right-aligned to this x position, one pixel left of the tick
            // marks: graph left minus axis width (1), tick width (3) and 1.
            var yAxis = _graphBounds.Left - _axisSize.Width - _tickYSize.Width - 1;
            var maxYHeight = 0;
            var capYHeight = 0;
            if (_captionRect.Width > 0)
            {
                // The caption is centred horizontally across the whole client area and sits flush
                // with its top.
                _captionRect.Location = new Point(ClientRectangle.X + (ClientRectangle.Width - _captionRect.Width) / 2, ClientRectangle.Y);
            }
            if (_captionYRect.Width > 0)
            {
                // The vertical legend is centred in the left margin and on the graph's vertical
                // middle, and is hidden when the graph is shorter than the legend.
                _captionYRect.Location = new Point(ClientRectangle.Left + (_graphBounds.Left - ClientRectangle.Left - _captionYRect.Width) / 2, _graphBounds.Top + (_graphBounds.Height - _captionYRect.Height) / 2);
                capYHeight = _captionYRect.Height;
                _canShowCaptionY = _graphBounds.Height >= capYHeight;
            }
            else
            {
                _canShowCaptionY = false;
            }

            if (_maxYRect.Width > 0)
            {
                _maxYRect.Location = new Point(yAxis - _maxYRect.Width, _graphBounds.Top);
                maxYHeight = _maxYRect.Height;
                // The max label sits at the graph top and is shown only while the graph height,
                // minus the vertical legend, exceeds the min label's height.
                _canShowMax = _graphBounds.Height - capYHeight > _minYRect.Height;
            }
            else
            {
                _canShowMax = false;
            }

            if (_minYRect.Width > 0)
            {
                _minYRect.Location = new Point(yAxis - _minYRect.Width, _graphBounds.Top + _graphBounds.Height - _minYRect.Height);
                // The min label is bottom-aligned to the graph and shown only if it fits in what
                // remains after the max label and the vertical legend. Example: graph 40 high, max
                // label 14, no legend, min label 14: 40 - 14 - 0 = 26 > 14, so it shows.
                _canShowMin = _graphBounds.Height - maxYHeight - capYHeight > _minYRect.Height;
            }
            else
            {
                _canShowMin = false;
            }

            if (_columnLabelRect.Width > 0)
            {                
                // With centred labels, the first label is centred under the first bar, which is
                // half a bar width in. The bars are laid out first so their width is current.
                SetupBars();
                // Here top holds the x position of the current label centre and left the y
                // position of the label row just under the x-axis.
                var top = _graphBounds.X + (_columnLabelsLeft ? 0 : _bars[0].Bounds.Width/2);
                var left = _graphBounds.Y + _graphBounds.Height + _axisSize.Height;
                _columnLabelRect.Location = new Point(top, left);
                for (var i = 0; i < _columnLabelRects.Count; ++i)
                {
                    // Each label is centred on the current x, which then steps by one bar pitch.
                    // Example: graph left 37, bars 24 wide with spacing 1, centred labels: centres
                    // at 49, 74 and 99.
                    _columnLabelRects[i] = new Rectangle(new Point(top - _columnLabelRects[i].Size.Width/2, left), _columnLabelRects[i].Size);
                    top += _bars[0].Bounds.Width + _barSpacing;
                }
            }
            if (_captionXRect.Width > 0)
            {
                // The horizontal legend is centred under the graph, below the row of column
                // labels.
                _captionXRect.Location = new Point(_graphBounds.Left + (_graphBounds.Width - _captionXRect.Width)/2, _graphBounds.Top + _graphBounds.Height + _columnLabelRect.Height);
            }
            // A final SetupBars runs even without column labels, so the bars follow every layout
            // change.
            SetupBars();
        }

        private Rectangle Measure(string text)
        {
            // A Graphics is created from the owner for each measurement and disposed at once, so
            // measuring works only once the owner can create one.
            using (var graphics = _owner.CreateGraphics())
            {
                // The huge proposed size prevents wrapping, so the result is the single-line
                // extent; the location is left at the origin.
                return new Rectangle(default(Point), TextRenderer.MeasureText(graphics, text, _font, new Size(int.MaxValue, int.MaxValue), _flags));
            }
        }

        private void GetFontHeight()
        {
            // Measures a short sample string and keeps its height as the current font's line
            // height in _captionFontHeight.
            var sizeEstimate = Measure("My");
            _captionFontHeight = sizeEstimate.Height;
        }

        private void CalcClientRectangle()
        {
            _clientRectangle = _bounds;
            // The client area is the bounds shrunk on each side by the system 3D border size
            // whenever BorderStyle is non-zero; HasBorder plays no part here.
            if (BorderStyle != 0)
            {
                var borderSize = SystemInformation.Border3DSize;
                _clientRectangle.Inflate(-borderSize.Width, -borderSize.Height);
            }
            // The interior frame is not taken off here; CalculateRects insets the graph by it.
        }

        private void Invalidate()
        {
            // Requests a repaint of the whole renderer bounds, in the owner's coordinates, unless
            // SuspendUpdate is active.
            if (_suspendRefresh)
            {
                return;
            }

            _owner.Invalidate(_bounds);
        }

        private void Invalidate(Rectangle r, bool invalidateChildren)
        {
            // Invalidates only the given rectangle and does not consult _suspendRefresh; the
            // indexer uses it for single-bar changes.
            _owner.Invalidate(r, invalidateChildren);
        }

        private void SetupBars()
        {
            // we resize ourselves
            _barWidth = (_graphBounds.Width - _interiorFrame.Width - (_barSpacing*(BarCount - 1))) / BarCount;
            // Bar width is the available width minus the gaps, shared out with integer division.
            // Example: graph 100 wide, no interior frame, 4 bars, spacing 1: (100 - 3) / 4 = 24,
            // so bars start at left, +25, +50 and +75, leaving 1 pixel unused.
            var left = _graphBounds.Left + _interiorFrame.Width;
            // Width and height are at least 1, so a cramped graph still yields valid bar
            // rectangles, while the step between bars uses the unclamped _barWidth.
            var width = Math.Max(1, _barWidth);
            var height = Math.Max(1, _graphBounds.Height - _interiorFrame.Height);
            foreach (var bar in _bars)
            {
                // Every bar spans the full graph height; its value decides how much of that height
                // is filled.
                bar.Bounds = new Rectangle(left, _graphBounds.Top, width, height);
                left += _barWidth + _barSpacing;
            }
            Invalidate();
        }

        public string GetTooltipText()
        {            
            // Null when the mouse is not over a bar, otherwise that bar's formatted text.
            return _lastColumnOver != null ? _lastColumnOver.GetToolTipText() : null;
        }

        public void Paint(Graphics graphics)
        {
            // Skips all drawing before construction finishes, between BeginUpdate and EndUpdate,
            // and while hidden.
            if (!_initialised || !_canUpdate || !Visible)
            {
                return;
            }

            // Background and border cover the full Bounds, not just the client rectangle, and are
            // drawn first so text, axes and bars go over them.
            graphics.FillRectangle(_backgroundBrush, Bounds);

            if (_hasBorder)
            {
                var borderBounds = Bounds;
                ControlPaint.DrawBorder3D(graphics, borderBounds, _borderStyle);
            }            

            DrawText(graphics, _caption, _captionRect, TextFormatFlags.Default);

            if (_canShowMin)
            {
                DrawText(graphics, _minY, _minYRect, TextFormatFlags.Bottom);
            }

            if (_canShowMax)
            {
                DrawText(graphics, _maxY, _maxYRect, TextFormatFlags.Default);
            }

            if (_canShowCaptionY)
            {
                DrawText(graphics, _captionY, _captionYRect, TextFormatFlags.VerticalCenter);
            }

            using (var xAxisPen = new Pen(_axisColor, _axisSize.Height))
            {
                using (var yAxispen = new Pen(_axisColor, _axisSize.Width))
                {
                    // The x-axis and its ticks appear only when column labels or a horizontal
                    // legend exist; the ticks are vertical, so they use the pen whose width is the
                    // y-axis thickness.
                    if (HasColumnLabels || HasLegendX)
                    {
                        graphics.DrawLine(xAxisPen, _graphBounds.X, _graphBounds.Y + _graphBounds.Height, _graphBounds.X + _graphBounds.Width, _graphBounds.Y + _graphBounds.Height);

                        // overlay tick lines
                        var left = _graphBounds.Left;
                        var top = _graphBounds.Top + _graphBounds.Height;
                        var bottom = top + _tickXSize.Height;
                        // One tick and one label per column label, starting at the graph's left
                        // edge and stepping by bar width plus spacing.
                        for (var i = 0; i < _columnLabels.Count; ++i)
                        {
                            graphics.DrawLine(yAxispen, left, bottom, left, top);
                            DrawText(graphics, _columnLabels[i], _columnLabelRects[i], TextFormatFlags.Default);
                            left += _bars[0].Bounds.Width + _barSpacing;
                        }
                        // the last label gets one more tick mark than columns
                        left += _bars[0].Bounds.Width + _barSpacing;
                        graphics.DrawLine(yAxispen, left, bottom, left, top);
                    }

                    DrawText(graphics, _captionX, _captionXRect, TextFormatFlags.Default);

                    // The y-axis, with a short tick at its top and bottom, is drawn only when left
                    // furniture exists.
                    if (_leftFurniture)
                    {
                        graphics.DrawLine(yAxispen, _graphBounds.X, _graphBounds.Y, _graphBounds.X, _graphBounds.Y + _graphBounds.Height);

                        // overlay tick lines
                        graphics.DrawLine(xAxisPen, _graphBounds.X - _tickYSize.Width, _graphBounds.Y, _graphBounds.X, _graphBounds.Y);
                        graphics.DrawLine(xAxisPen, _graphBounds.X - _tickYSize.Width, _graphBounds.Y + _graphBounds.Height, _graphBounds.X, _graphBounds.Y + _graphBounds.Height);
                    }
                }
            }

            // Bars are drawn last, in list order, on top of everything else.
            foreach (var bar in _bars)
            {
                bar.Paint(graphics);
            }
        }

        private void DrawText(Graphics graphics, string text, Rectangle bounds, TextFormatFlags flags)
        {
            // Skips empty text and labels that measured zero wide; the caller's flags are combined
            // with the shared _flags.
            if (bounds.Width > 0 && !string.IsNullOrEmpty(text))
            {
                TextRenderer.DrawText(graphics, text, _font, bounds, _foreColor, _flags | flags);                        
            }
        }

        public bool MouseMove(Point location)
        {
            // The first bar whose rectangle contains the point becomes the hovered bar, and the
            // method returns true while over a bar so the host can decide whether to show a
            // tooltip.
            var inBar = false;

            foreach (var bar in _bars)
            {
                if (!bar.PointInBar(location))
                {
                    continue;
                }

                inBar = true;
                // Still over the same bar, so nothing changes.
                if (ReferenceEquals(_lastColumnOver, bar))
                {
                    break;
                }

                _lastColumnOver = bar;
                break;
            }

            if (!inBar)
            {
                // Outside every bar the hovered bar is cleared through MouseLeave.
                MouseLeave();
            }

            return inBar;
        }

        public void MouseLeave()
        {
            // Hosts call this when the mouse leaves the owner, so GetTooltipText returns null
            // afterwards.
            _lastColumnOver = null;            
        }

        #region BarData class
        /// <summary>
        /// Holds one bar's range, value, watermarks, fill brush and tooltip format. Geometry comes
        /// from Bounds, and the filled rectangle is the value's share of the range scaled by
        /// Multiplier and capped at the bar height.
        /// </summary>
        public class BarData
        {
            private const float _watermarkWidth = 1f;
            /// <summary>
            /// False until the first Value assignment; while false, Bounds skips value layout and
            /// Paint skips the watermarks.
            /// </summary>
            private bool _dataValid;
            private bool _asPercent;
            /// <summary>
            /// _val is the clamped current value, _valPC its rounded percentage of the range, and
            /// _scalar the pixels per unit of range at multiplier 1.
            /// </summary>
            private double _prevVal, _val, _valPC, _min, _scalar;
            private bool _showLowWatermark;
            private bool _showHighWatermark;
            private Point _minWatermarkLocation, _maxWatermarkLocation;
            /// <summary>
            /// They start at Int64 extremes so the first value sets both; after that they only
            /// widen and are not reset by range changes.
            /// </summary>
            private double _minWatermark, _maxWatermark;
            private Pen _minWatermarkPen, _maxWatermarkPen;
            private Rectangle _bar;
            private Rectangle _barValue;
            private Brush _fillBrush;
            private Color[] _gradient;
            private string _tooltipFmt;
            private bool _applyTooltipFormat;
            /// <summary>
            /// Index into _multipliers; it starts at 0, which is multiplier 1.
            /// </summary>
            private int _multiplierIndex;
            private double _max = 100;
            private readonly double[] _multipliers = new double[] {1, 10, 100, 1000};
            /// <summary>
            /// Blend factors at the matching positions: the first 32% of the brush height stays
            /// almost entirely the start colour, and the rest moves toward the end colour.
            /// </summary>
            private float[] _relativeIntensities = {0f, .008f, 1f, 1f}; // if we want to use more than one color, do it with the intensities
            private float[] _relativePositions = {0f, .32f, 1, 1};

            private double Multiplier { get { return _multipliers[_multiplierIndex]; } }

            public BarData()
            {
                _dataValid = false;
                _minWatermarkPen = new Pen(Color.Red, _watermarkWidth);
                _maxWatermarkPen = new Pen(Color.Red, _watermarkWidth);
                _minWatermark = Int64.MaxValue;
                _maxWatermark = Int64.MinValue;
                _bar = new Rectangle(0, 0, 1, 1);
                _gradient = new[] { Color.SteelBlue, Color.LightSteelBlue };
                // Passing "{0}" sets up formatting, so a new bar shows its plain value.
                TooltipText = "{0}";
                // The scalar must exist before the value rectangle is computed. With the default 1
                // by 1 bar and range 0 to 100 the scalar is 0.01 and the filled height is 0.
                MakeScalar();
                CalcBarValue();
                CalcMinMax();
                MakeGradientBrush();
            }

            public bool AsPercentage 
            {
                get { return _asPercent; } 
                set { _asPercent = value; } 
            }

            public Color Color1
            {
                get
                {
                    return _gradient[0];
                }
                set
                {
                    if (_gradient[0] == value)
                    {
                        return;
                    }

                    _gradient[0] = value;
                    MakeGradientBrush();
                }
            }

            public Color Color2
            {
                get
                {
                    return _gradient[1];
                }
                set
                {
                    if (_gradient[1] == value)
                    {
                        return;
                    }

                    _gradient[1] = value;
                    MakeGradientBrush();
                }
            }

            public bool ShowHighWatermark
            {
                get { return _showHighWatermark; }
                set { _showHighWatermark = value; }
            }            

            public bool ShowLowWatermark
            {
                get { return _showLowWatermark; }
                set { _showLowWatermark = value; }
            }

            public Color MaxWatermarkColor
            {
                get { return _maxWatermarkPen.Color; }
                set { _maxWatermarkPen.Color = value; }
            }

            public Color MinWatermarkColor
            {
                get { return _minWatermarkPen.Color; }
                set { _minWatermarkPen.Color = value; }
            }

            public float MaxWatermarkWidth
            {
                get { return _maxWatermarkPen.Width; }
                set { _maxWatermarkPen.Width = value; }
            }

            public float MinWatermarkWidth
            {
                get { return _minWatermarkPen.Width; }
                set { _minWatermarkPen.Width = value; }
            }

            public DashStyle MaxWatermarkStyle
            {
                get { return _maxWatermarkPen.DashStyle; }
                set { _maxWatermarkPen.DashStyle = value; }
            }

            public DashStyle MinWatermarkStyle
            {
                get { return _minWatermarkPen.DashStyle; }
                set { _minWatermarkPen.DashStyle = value; }
            }

            public double Minimum
            {
                get { return _min; }
                set
                {
                    // Raising the minimum to or past the maximum pushes the maximum to minimum +
                    // 1. Example: range 0 to 100 and Minimum = 150 give range 150 to 151, and the
                    // value is lifted to 150. Watermarks keep their earlier values.
                    if (_max <= value)
                    {
                        _max = value + 1;
                    }
                    _min = value;
                    _val = Math.Max(_val, _min);
                    MakeScalar();
                    CalcBarValue();
                    CalcPC();
                    CalcMinMax();
                }
            }
            public double Maximum
            {
                get { return _max; }
                set
                {
                    // Mirrors Minimum: a maximum at or below the minimum moves the minimum to
                    // maximum - 1, and the value is lowered into range.
                    if (_min >= value)
                    {
                        _min = value -1;
                    }
                    _max = value;
                    _val = Math.Min(_val, _max);
                    MakeScalar();
                    CalcBarValue();
                    CalcPC();
                    CalcMinMax();
                }
            }

            public double Value 
            { 
                get { return _val; } 
                set
                {
                    // Clamps into [min, max], widens the watermarks, keeps the old value in
                    // _prevVal, then recomputes the fill rectangle, percentage and watermark
                    // positions. Example: range 0 to 100 and Value = 130 store 100.
                    value = Math.Min(_max, Math.Max(_min, value));
                    _maxWatermark = Math.Max(value, _maxWatermark);
                    _minWatermark = Math.Min(value, _minWatermark);
                    _prevVal = _val;
                    _val = value;
                    CalcBarValue();
                    CalcPC();
                    CalcMinMax();
                    _dataValid = true;
                } 
            }

            private void CalcBarValue()
            {
                // Filled height is scalar × (value − min) × Multiplier, capped at the bar height.
                // Example: a bar 200 high with range 0 to 100 has scalar 2; value 5 at multiplier
                // 10 gives 100 pixels, so the lower half is filled.
                var height = Math.Min(_bar.Height, (int)(_scalar * (_val - _min) * Multiplier));
                // The fill rectangle is anchored at the bar bottom and grows upward.
                _barValue = new Rectangle(_bar.Left, _bar.Top + _bar.Height - height, _bar.Width, height);
            }
            
            public Rectangle Bounds 
            { 
                get { return _bar; } 
                set
                {
                    if (value == _bar)
                    {
                        return;
                    }

                    _bar = value;
                    // Brush and scalar follow every resize; the value rectangle and watermarks are
                    // recomputed only once a value has been set.
                    MakeGradientBrush();                
                    MakeScalar();
                    if (!_dataValid)
                    {
                        return;
                    }

                    CalcMinMax();
                    CalcBarValue();
                }
            }

            public bool PointInBar(Point pt)
            {
                // Rectangle.Contains excludes the right and bottom edges, so touching bars never
                // both claim the same point.
                return _bar.Contains(pt);
            }
            private double GetScalar(double value)
            {
                // Picks the multiplier whose band holds the value's offset from the minimum: m[i]
                // when range/m[i+1] < offset <= range/m[i]. Example with range 0 to 100: 50 gives
                // 1, 5 gives 10 and 0.5 gives 100, while 0.05, the minimum itself or anything
                // above 100 falls through to 1000.
                var range = _max - _min;
                var val = value - _min;
                for (var i = 0; i < _multipliers.Length - 1; ++i)
                {
                    var baseLower = range/_multipliers[i]; 
                    var baseUpper = range/_multipliers[i+1];
                    if (val > baseUpper && val <= baseLower)
                    {
                        return _multipliers[i];
                    }
                }

                return _multipliers[_multipliers.Length - 1];
            }

            internal void SetAutoScaledValue(double scalar, double value)
            {
                // Looks the given multiplier up in the table; a scalar not found there leaves the
                // current multiplier. On a change of multiplier the value is first dropped to the
                // minimum, so _prevVal then records the minimum rather than the old reading.
                for (var i = 0; i < _multipliers.Length; ++i)
                {
                    if (_multipliers[i] != scalar)
                    {
                        continue;
                    }

                    // for changes in scale we start hopping up slowly from the bottom

                    if (_multiplierIndex != i)
                    {                        
                        _multiplierIndex = i;
                        _val = _min;
                    }
                    break;
                }
                // The value then goes through Value, which clamps it and updates watermarks and
                // geometry.
                Value = value;
            }

            public double CalculateAutoScale(double value)
            {
                return GetScalar(value);
            }

            private void MakeGradientBrush()
            {
                // The brush spans the whole bar plus 2 pixels, not just the filled part, so a
                // given height always shows the same colour as the value rises or falls. At the 90
                // degree angle Color2 sits at the top and Color1 at the bottom.
                var grad = new LinearGradientBrush(new Rectangle(_bar.Left, _bar.Top, _bar.Width, _bar.Height + 2), Color2, Color1, _rotVertical);
                // GDI+ requires blend positions to start at 0 and end at 1, which both arrays
                // keep.
                var gradFactors = new Blend {Factors = _relativeIntensities, Positions = _relativePositions};
                grad.Blend = gradFactors;
                _fillBrush = grad;
            }
            private void MakeScalar()
            {
                // Pixels per unit of range; the integer height is divided by a double, so nothing
                // is truncated: height 150 with range 0 to 60 gives 2.5.
                _scalar = _bar.Height/(_max - _min);
            }

            private void CalcPC()
            {
                // for now round off at the nearest 1%
                var val = (float)((_val - _min) * 100)/(float)(_max - _min);
                // Example: range 0 to 200 and value 37 give 37 × 100 / 200 = 18.5, rounded away
                // from zero to 19; the result is then held within 0 to 100.
                var valInt = (int)Math.Round(val, 0, MidpointRounding.AwayFromZero);
                _valPC = Math.Min(Math.Max(0, valInt), 100);
            }

            private int ScaleValue(double v)
            {
                try
                { 
                    return (int)((_scalar/Multiplier)*(v-_min));
                }
                catch(ArithmeticException)
                {
                    return 0;
                }
            }

            private void CalcMinMax()
            {
                // Watermarks are measured up from the bar bottom: a bar 200 high at y = 10, range
                // 0 to 100, multiplier 1 and watermark 30 give an offset of 60, so the line sits
                // at y = 10 + 200 − 60 = 150.
                var minWater = ScaleValue(_minWatermark);
                var maxWater = ScaleValue(_maxWatermark);
                minWater = _bar.Height - minWater;
                maxWater = _bar.Height - maxWater;
                _minWatermarkLocation = new Point(_bar.X, _bar.Y + minWater);
                _maxWatermarkLocation = new Point(_bar.X, _bar.Y + maxWater);
            }

            public string GetToolTipText()
            {
                // A format without "{0}" is returned as it is. Otherwise the placeholder gets the
                // rounded percentage when AsPercentage is set, else the raw value: "Load {0}%"
                // with _valPC 42 gives "Load 42%".
                if (!_applyTooltipFormat)
                {
                    return _tooltipFmt;
                }

                return _asPercent ? string.Format(_tooltipFmt, _valPC) : string.Format(_tooltipFmt, _val);                
            }

            public string TooltipText
            {
                get { return _tooltipFmt; }
                set
                {
                    // Null or empty falls back to showing just the value.
                    if (value == null || value.Length == 0)
                    {
                        _tooltipFmt = "{0}";
                        _applyTooltipFormat = true;
                    }
                    else
                    {
                        _tooltipFmt = value;
                        // Only the exact text "{0}" switches formatting on; a format using only
                        // "{1}" or "{0:F1}" is returned unformatted.
                        _applyTooltipFormat = value.Contains("{0}");
                    }
                }
            }

            public void Paint(Graphics graphics)
            {
                // The fill is skipped at zero height, and the watermarks wait for real data, so
                // their initial Int64 extremes are not drawn.
                if (_barValue.Height != 0)
                {
                    graphics.FillRectangle(_fillBrush, _barValue);
                }
                if (!_dataValid)
                {
                    return;
                }

                if (_showLowWatermark)
                {
                    // Watermark lines run across the full bar width at their cached positions.
                    graphics.DrawLine(_minWatermarkPen, _minWatermarkLocation, new Point(_minWatermarkLocation.X + _bar.Width, _minWatermarkLocation.Y));
                }
                if (_showHighWatermark)
                {
                    graphics.DrawLine(_maxWatermarkPen, _maxWatermarkLocation, new Point(_maxWatermarkLocation.X + _bar.Width, _maxWatermarkLocation.Y));
                }
            }
        }
        #endregion
        #endregion
    }
}
