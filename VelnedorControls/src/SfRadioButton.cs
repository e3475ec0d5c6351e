using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Velnedor.Controls
{
    /// <summary>
    /// A RadioButton that remembers the state it was loaded with (InitialValue) and its default state
    /// (DefaultValue), so a settings page can tell what the user changed. The Get method may be
    /// called from any thread.
    /// </summary>
    public class SfRadioButton : RadioButton, IStateControl
    {
        private bool _initialValue;
        private bool _defaultValue;

        /// <summary>
        /// The loaded state; setting it also sets Checked, so the control starts clean.
        /// </summary>
        public bool InitialValue
        {
            get { return _initialValue; }
            set { _initialValue = value; Checked = value; }
        }

        public bool DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        public bool GetChecked()
        {
            if (InvokeRequired)
            {
                return (bool)Invoke(new Func<bool>(GetChecked));
            }
            return Checked;
        }

        #region IStateControl

        public bool IsDirty
        {
            get { return GetChecked() != _initialValue; }
        }

        public bool IsDefault
        {
            get { return GetChecked() == _defaultValue; }
        }

        public void Apply()
        {
            _initialValue = GetChecked();
        }

        public void UseDefault()
        {
            Checked = _defaultValue;
        }

        public void DoValidation()
        {
            OnValidating(new CancelEventArgs());
        }

        public event EventHandler ValueChangedEx;

        #endregion

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            if (ValueChangedEx != null)
            {
                ValueChangedEx(this, e);
            }
        }
    }
}
