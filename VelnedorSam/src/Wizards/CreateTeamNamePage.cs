/*
 * Collects a new team's name on a wizard page and checks it while it is typed and again when focus
 * leaves the box. Keystrokes other than letters, digits, Backspace or the mask characters are
 * dropped with a beep. Each text change reruns IsValidName, which sets the shared _inError flag
 * and enables or disables Next. Leaving the box also asks the target whether the name is already a
 * known group. OnNext reads _inError, so the wizard cannot advance until the most recent check has
 * passed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Media;

using Velnedor.Controls;
using Velnedor.Efx;

namespace Velnedor.Sam.Wizards
{
    public class CreateTeamNamePage : WizardPage
    {
    	/// <summary>
    	/// Punctuation allowed besides letters and digits; its space permits inner spaces, while
    	/// IsValidName trims the ends.
    	/// </summary>
    	private const string mask = " (){}_-#";
		private string errStr;
		private EfxTarget _target;
        /// <summary>
        /// Starts true so Next is refused until a name has actually been checked.
        /// </summary>
        private bool _inError = true;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox teamName;
        private System.Windows.Forms.ErrorProvider errorProvider;

        public CreateTeamNamePage()
        {
            InitializeComponent();

            // Without a target this page cannot check names, so every child control is disabled.
            foreach (Control c in Controls)
                c.Enabled = false;

            AllowNext(false);
        }

        public CreateTeamNamePage( EfxTarget target )
        {
            if (target == null)
                throw new ArgumentNullException( "target" );

            _target = target;
            InitializeComponent();
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder("The name may only contain letters, numbers, space or one of the following: ");
				// Whitespace is skipped, so the message lists only the quoted punctuation, e.g.
				// '(' ')' '{'.
				foreach (char ch in mask)
				{
					if (char.IsWhiteSpace(ch))
						continue;

					sb.AppendFormat("'{0}' ", ch);
				}
                errStr = sb.ToString();
            }
            AllowNext(false);
        }

        public string TeamName
        {
            get { return teamName.Text; }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
                teamName.Focus();
            else
                if (teamName != null)
                    this.errorProvider.SetError(teamName, string.Empty);
        }

        public override bool OnNext(Wizard parent)
        {
            if (_inError)
                teamName.Focus();

            return !_inError;
        }

		private bool IsValidName()
		{
            // Trimming makes "   " count as empty and fail, while "  A  " passes.
            string name = teamName.Text.Trim();
            _inError = false;

            if (name.Length == 0)
                _inError = true;

            // Stops at the first bad character, e.g. "ab!c" fails at '!'.
            for (int i = 0; i < name.Length && !_inError; ++i)
                _inError = IsInvalidChar(name[i]);

            return !_inError;
		}

        private bool IsInvalidChar(char ch)
        {
            return !char.IsLetterOrDigit(ch) && mask.IndexOf(ch) == -1;
        }

		private void teamName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Mono validates every child when the wizard closes, not only the focused one; once the
			// team exists its name is in use, so the name is checked only while its page is shown.
			if (!Visible)
				return;
			IsValidName();

            // The in-use check against the target runs only here, on the untrimmed text, and never
            // on TextChanged.
            if (!_inError)
            {
                // check this isn't an existing group
                if (teamName.TextLength > 0 && _target.IsKnownGroup(teamName.Text))
                {
                    _inError = true;
                    this.errorProvider.SetError(teamName, "This name is in use, please enter another.");
                } 
            } else
                this.errorProvider.SetError(teamName, errStr);

            // An empty box does not cancel, so focus can leave a blank field, but _inError still
            // blocks Next.
            if (teamName.TextLength != 0)
                e.Cancel = _inError;
		}

		private void teamName_TextChanged(object sender, System.EventArgs e)
		{
            // Cleared first so an in-use message from an earlier Validating does not linger once
            // the text changes.
            this.errorProvider.SetError(teamName, string.Empty);
			AllowNext(IsValidName());
            if (_inError)
                this.errorProvider.SetError(teamName, errStr);
		}

		private void teamName_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
            // Backspace is exempt because it is not a letter, digit or mask character and would
            // otherwise be swallowed.
            if (e.KeyChar != (char)Keys.Back && IsInvalidChar(e.KeyChar))
			{
				e.Handled = true;
                SystemSounds.Beep.Play();
			}
		}

        #region Generated
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		#region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.Label label1;
			System.Windows.Forms.Label label2;
			this.teamName = new System.Windows.Forms.TextBox();
			this.errorProvider = new System.Windows.Forms.ErrorProvider( this.components );
			label1 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			label1.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
						| System.Windows.Forms.AnchorStyles.Right ) ) );
			label1.Location = new System.Drawing.Point( 25, 30 );
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size( 360, 70 );
			label1.TabIndex = 1;
			label1.Text = "The new team needs a name - the name should be descriptive.  The name may consist of numbers, letters, space an the following punctuation characters: \'_\', \'-\', \'{\', \'}\', \'(\', \')\' and \'#\'.";
			label1.UseMnemonic = false;
			// 
			// label2
			// 
			label2.Anchor = ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left );
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point( 25, 340 );
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size( 272, 13 );
			label2.TabIndex = 2;
			label2.Text = "When you are ready to proceed, press the \"next\" button";
			// 
			// teamName
			// 
			this.teamName.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
						| System.Windows.Forms.AnchorStyles.Right ) ) );
            this.errorProvider.SetIconPadding(this.teamName, 3);
			this.teamName.Location = new System.Drawing.Point( 50, 103 );
			this.teamName.MaxLength = 60;
			this.teamName.Name = "teamName";
			this.teamName.Size = new System.Drawing.Size( 310, 20 );
			this.teamName.TabIndex = 0;
			this.teamName.TextChanged += new System.EventHandler(this.teamName_TextChanged);
			this.teamName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.teamName_KeyPress);
			this.teamName.Validating += new System.ComponentModel.CancelEventHandler(this.teamName_Validating);
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// CreateTeamNamePage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.Caption = "Team name";
			this.Controls.Add( label2 );
			this.Controls.Add( label1 );
			this.Controls.Add( this.teamName );
			this.Name = "CreateTeamNamePage";
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout( false );
			this.PerformLayout();

        }
        #endregion
        #endregion
    }
}
