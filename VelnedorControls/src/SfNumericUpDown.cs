using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Velnedor.Controls
{
    /// <summary>
    /// A NumericUpDown that remembers the value it was loaded with (InitialValue) and its default
    /// value (DefaultValue), so a settings page can tell what the user changed. GetValue and
    /// SetValue may be called from any thread.
    /// </summary>
    public class SfNumericUpDown : NumericUpDown, IStateControl
    {
        private decimal _initialValue;
        private decimal _defaultValue;

        /// <summary>
        /// The loaded value; setting it also sets Value, so the control starts clean. It must lie
        /// between Minimum and Maximum.
        /// </summary>
        public decimal InitialValue
        {
            get { return _initialValue; }
            set { _initialValue = value; Value = value; }
        }

        public decimal DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        public decimal GetValue()
        {
            if (InvokeRequired)
            {
                return (decimal)Invoke(new Func<decimal>(GetValue));
            }
            return Value;
        }

        public void SetValue(decimal value)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<decimal>(SetValue), value);
                return;
            }
            Value = value;
        }

        #region IStateControl

        public bool IsDirty
        {
            get { return GetValue() != _initialValue; }
        }

        public bool IsDefault
        {
            get { return GetValue() == _defaultValue; }
        }

        public void Apply()
        {
            _initialValue = GetValue();
        }

        public void UseDefault()
        {
            Value = _defaultValue;
        }

        public void DoValidation()
        {
            OnValidating(new CancelEventArgs());
        }

        public event EventHandler ValueChangedEx;

        #endregion

        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            if (ValueChangedEx != null)
            {
                ValueChangedEx(this, e);
            }
        }
    }
}
