using Velnedor.Controls;

namespace Velnedor.Sam
{
    /// <summary>
    /// The LED of the older detail pages (Health, PhyAnalysis): Velnedor.Controls' Led with that
    /// version's images and types. Green, yellow and amber (orange) lamps map onto the renderer's
    /// colours; red, which the renderer lacks, shows as orange, its alarm colour; every "Off"
    /// image is the dark lamp. The defaults (GreenOn, GrayOff) are Led's own.
    /// </summary>
    internal class led : Led
    {
        internal enum StateImage
        {
            GrayOff,
            GreenOff,
            GreenOn,
            YellowOff,
            YellowOn,
            AmberOff,
            AmberOn,
            RedOff,
            RedOn
        }

        internal enum LedType
        {
            Stable,
            Flashing
        }

        private StateImage _onImage = StateImage.GreenOn;
        private StateImage _offImage = StateImage.GrayOff;
        private LedType _type = LedType.Stable;
        private double _periodMS;

        private static LedRenderer.StateImage Lamp(StateImage img)
        {
            switch (img)
            {
                case StateImage.GreenOn: return LedRenderer.StateImage.Green;
                case StateImage.YellowOn: return LedRenderer.StateImage.Yellow;
                case StateImage.AmberOn:
                case StateImage.RedOn: return LedRenderer.StateImage.Orange;
                default: return LedRenderer.StateImage.Off;
            }
        }

        internal new StateImage OnImage
        {
            get { return _onImage; }
            set { _onImage = value; base.OnImage = Lamp(value); }
        }

        internal new StateImage OffImage
        {
            get { return _offImage; }
            set { _offImage = value; base.OffImage = Lamp(value); }
        }

        internal new LedType Type
        {
            get { return _type; }
            set
            {
                _type = value;
                base.Type = value == LedType.Flashing ? LedRenderer.LedType.Flashing : LedRenderer.LedType.OnOff;
            }
        }

        /// <summary>
        /// Half the flash cycle in milliseconds; 0 (a stable LED's) leaves the renderer's period.
        /// </summary>
        internal new double PeriodMS
        {
            get { return _periodMS; }
            set
            {
                _periodMS = value;
                if (value > 0) base.PeriodMS = (int)value;
            }
        }
    }
}
