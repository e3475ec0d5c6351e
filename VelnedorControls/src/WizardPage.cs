/*
 * A base user control for one wizard page that holds a caption and three button flags (Next,
 * Previous, Finish) and raises a change event carrying the old value whenever one of them actually
 * changes. Pages start hidden, with Next and Previous enabled and Finish disabled. Subclasses call
 * the protected Allow methods to drive the buttons and override virtual hooks that receive a
 * Wizard.
 */
using System;
using System.Windows.Forms;

namespace Velnedor.Controls {
	public class WizardPage : UserControl {
		public delegate void CaptionChangedEventHandler(
			WizardPage	sender			,
			string		oldCaption
		);

		public delegate void EnableButtonEventHandler(
			WizardPage	sender			,
			bool			oldState
		);


		#region Windows Forms Designer generated code

		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.SuspendLayout();
			// 
			// WizardPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "WizardPage";
			this.Padding = new System.Windows.Forms.Padding(3, 10, 3, 10);
			this.Size = new System.Drawing.Size(410, 370);
			this.ResumeLayout(false);
		}

		#endregion


		#region Constructors

		public WizardPage() {
			Init(string.Empty);
		}

		public WizardPage(string caption) {
			Init(caption);
		}

		/// <summary>
		/// Both constructors route here. A null caption throws, while the Caption setter turns null
		/// into an empty string.
		/// </summary>
		private void Init(string caption) {
			if (caption == null) {
				throw new ArgumentNullException("caption");
			}

			InitializeComponent();
			this.Visible = false;

			_caption = caption;
			_enableNext = _enablePrevious = true;
			_enableFinish = false;
		}

		#endregion

		public override string ToString() {
			return _caption;
		}

		#region Caption
		private string _caption;

		public string Caption {
			get { return _caption; }
			set {
				string oldCaption = _caption;
				if (value == null) {
					value = string.Empty;
				}
				_caption = value;
				// Nothing is raised when the new text compares equal under the culture-sensitive
				// CompareTo. oldCaption is never null, because Init and this setter both store
				// only non-null text.
				if (CaptionChanged != null && oldCaption.CompareTo(_caption) != 0) {
					CaptionChanged(this, oldCaption);
				}
			}
		}

		public event CaptionChangedEventHandler CaptionChanged;
		#endregion

		#region EnableNext
		private bool _enableNext;

		public bool EnableNext {
			get { return _enableNext; }
			set { AllowNext(value); }
		}

		/// <summary>
		/// The event passes the old value, and the new one is read back from EnableNext. Setting
		/// the same value twice raises nothing.
		/// </summary>
		protected void AllowNext(bool allow) {
			bool old = _enableNext;
			_enableNext = allow;
			if (EnableNextChanged != null && old != _enableNext) {
				EnableNextChanged(this, old);
			}
		}

		public event EnableButtonEventHandler EnableNextChanged;
		#endregion

		#region EnablePrevious
		private bool _enablePrevious;

		public bool EnablePrevious {
			get { return _enablePrevious; }
			set { AllowPrevious(value); }
		}

		protected void AllowPrevious(bool allow) {
			bool old = _enablePrevious;
			_enablePrevious = allow;
			if (EnablePreviousChanged != null && old != _enablePrevious) {
				EnablePreviousChanged(this, old);
			}
		}

		public event EnableButtonEventHandler EnablePreviousChanged;
		#endregion

		#region EnableFinish
		private bool _enableFinish;

		public bool EnableFinish {
			get { return _enableFinish; }
			set { AllowFinish(value); }
		}

		protected void AllowFinish(bool allow) {
			bool old = _enableFinish;
			_enableFinish = allow;
			if (EnableFinishChanged != null && old != _enableFinish) {
				EnableFinishChanged(this, old);
			}
		}

		public event EnableButtonEventHandler EnableFinishChanged;
		#endregion


		#region Skip
		/// <summary>
		/// Unlike the button flags, changing Skip raises no event.
		/// </summary>
		private bool _skip;

		/// <summary>
		/// A page marked Skip is stepped over by Next and Previous, in both directions.
		/// </summary>
		public bool Skip {
			get { return _skip; }
			set { _skip = value; }
		}
		#endregion


		#region Event Handlers
		/// <summary>
		/// Each bool hook returns true unless a subclass overrides it.
		/// </summary>
		public virtual bool OnPrevious(Wizard parent) {
			return (true);
		}

		public virtual bool OnNext(Wizard parent) {
			return (true);
		}

		public virtual Boolean OnBeginFinish(Wizard parent) {
			return (true);
		}

		/// <summary>
		/// The default finish calls Complete(true) on the parent, so a null parent throws a
		/// NullReferenceException.
		/// </summary>
		public virtual void OnEndFinish(Wizard parent) {
			parent.Complete(true);
		}

		public virtual void OnComplete(Wizard parent) {
		}

		public virtual void OnCancel(Wizard parent) {
		}
		#endregion
	}
}
