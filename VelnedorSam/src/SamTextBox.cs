/*
 * A Windows Forms text box that checks its own content and shows the result by switching its
 * background between a normal colour and an error colour from settings. Each text change reruns
 * the check, as does each change to the bad-character set, EmptyIsError or ForceError. Changes
 * between valid and invalid raise BoxError, text becoming empty raises BoxIsEmpty, and Escape keys
 * are offered to EscapePressed first.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Velnedor.Sam.Properties;

namespace Velnedor.Sam
{
    public class SamTextBox : TextBox
    {
        private IContainer components;
        private Color _backError;
        private Color _backOk;
        private char[] _badChar = new char[] { '\'', '\"', '!', '\\', '/',
                                               '#', '*', '&', '%'};
        private bool _emptyIsError = false;
        private bool _forceError = false;
        private bool _prevError = false;

        public SamTextBox()
        {
            Settings s = new Settings();
            _backError = s.ErrorColor;
            InitializeComponent();
            // Captured after InitializeComponent so it holds the default background, which
            // CheckText restores whenever the text is valid.
            _backOk = BackColor;
            CheckText();
        }

        public Color BadColour { get { return _backError; } }

        public char[] BadChar {
            get { return _badChar; }
            set { _badChar = value; CheckText(); }
        }

        /// <summary>
        /// Read from the current background, so it follows the last CheckText result unless other
        /// code sets BackColor.
        /// </summary>
        public bool IsGood { get { return BackColor == _backOk; } }
        public bool IsEmpty { get { return TextLength == 0; } }

        public bool EmptyIsError {
            get { return _emptyIsError; }
            set {
                // Rechecks only on a real change, so setting the same value again raises no
                // events.
                if (value != _emptyIsError)
                {
                    _emptyIsError = value;
                    CheckText();
                }
            }
        }

        public bool ForceError {
            get { return _forceError; }
            set {
                if (value != _forceError)
                {
                    _forceError = value;
                    CheckText();
                }
            }
        }

        public delegate void BoxIsEmptyDelegate(SamTextBox sender);
        private BoxIsEmptyDelegate _boxIsEmpty;
        public event BoxIsEmptyDelegate BoxIsEmpty { add { _boxIsEmpty += value; } remove { _boxIsEmpty -= value; } }

        public delegate void BoxErrorDelegate(SamTextBox sender, bool error);
        private BoxErrorDelegate _boxError;
        public event BoxErrorDelegate BoxError { add { _boxError += value; } remove { _boxError -= value; } }

        public delegate bool EscapePressedDelegate(SamTextBox sender, bool error);
        private EscapePressedDelegate _escapePressed;
        public event EscapePressedDelegate EscapePressed { add { _escapePressed += value; } remove { _escapePressed -= value; } }

        private void CheckText()
        {
            // With the default set, "a/b" is an error because of '/', and a null set skips the
            // character test entirely.
            bool newError = (_badChar != null && Text.IndexOfAny(_badChar) >= 0)
                         || (TextLength == 0 && _emptyIsError)
                         || ForceError;

            if (newError)
            {
                BackColor = _backError;
            }
            else
            {
                BackColor = _backOk;
            }
            // Fires only on transitions: typing "a" then "ab" raises nothing, while then typing
            // "'" raises it once with true.
            if (newError != _prevError && _boxError != null)
                _boxError(this, newError);
            _prevError = newError;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            CheckText();
            // Runs after CheckText, so handlers see the updated colour and IsGood.
            if (TextLength == 0 && _boxIsEmpty != null)
                _boxIsEmpty(this);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // A handler returning true swallows Escape (0x1B), and without subscribers the key
            // passes on normally.
            if (e.KeyChar == '\u001B' && _escapePressed != null && _escapePressed(this, _prevError))
                return;
            base.OnKeyPress(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SamTextBox
            // 
            this.ResumeLayout(false);
        }
    }
}
