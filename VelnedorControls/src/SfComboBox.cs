using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Velnedor.Controls
{
    /// <summary>
    /// A ComboBox that remembers the text it was loaded with (InitialValue) and its default text
    /// (DefaultValue), so a settings page can tell what the user changed. GetText may be called
    /// from any thread.
    /// </summary>
    public class SfComboBox : ComboBox, IStateControl
    {
        private string _initialValue = string.Empty;
        private string _defaultValue = string.Empty;

        /// <summary>
        /// The loaded text; setting it also shows it, so the control starts clean.
        /// </summary>
        public string InitialValue
        {
            get { return _initialValue; }
            set { _initialValue = value ?? string.Empty; ShowText(_initialValue); }
        }

        public string DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value ?? string.Empty; }
        }

        public string GetText()
        {
            if (InvokeRequired)
            {
                return (string)Invoke(new Func<string>(GetText));
            }
            return Text;
        }

        /// <summary>
        /// Select the item with this text; text that names no item is set as it is.
        /// </summary>
        private void ShowText(string text)
        {
            int index = FindStringExact(text);
            if (index >= 0)
            {
                SelectedIndex = index;
            }
            else
            {
                Text = text;
            }
        }

        #region IStateControl

        public bool IsDirty
        {
            get { return GetText() != _initialValue; }
        }

        public bool IsDefault
        {
            get { return GetText() == _defaultValue; }
        }

        public void Apply()
        {
            _initialValue = GetText();
        }

        public void UseDefault()
        {
            ShowText(_defaultValue);
        }

        public void DoValidation()
        {
            OnValidating(new CancelEventArgs());
        }

        public event EventHandler ValueChangedEx;

        #endregion

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (ValueChangedEx != null)
            {
                ValueChangedEx(this, e);
            }
        }
    }
}
