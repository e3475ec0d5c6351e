using System;

namespace Velnedor.Controls
{
    /// <summary>
    /// Summary description for IStateControl.
    /// </summary>
    public interface IStateControl
    {
        /// <summary>
        /// the control value is not same as the tag
        /// </summary>
        bool IsDirty { get; }

        /// <summary>
        /// the control value match the corresponding default list
        /// </summary>
        bool IsDefault { get; }

        /// <summary>
        /// apply the value change
        /// </summary>
        void Apply();

        /// <summary>
        /// use the default value
        /// </summary>
        void UseDefault();

        /// <summary>
        /// Takes no arguments and returns nothing, so any validation outcome has to surface through
        /// the control itself.
        /// </summary>
        void DoValidation();

        /// <summary>
        /// Raised alongside value changes so a host can re-check IsDirty and IsDefault.
        /// </summary>
        event EventHandler ValueChangedEx;
    }
}
