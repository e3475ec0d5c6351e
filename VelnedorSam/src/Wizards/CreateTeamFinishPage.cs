/*
 * Final wizard page that shows the progress of the create operation while the finish callback does
 * the work. OnEndFinish hands the wizard and this page to the callback. The callback reports
 * through EnableProgress, AppendLine, Append and CompleteLine, and reads StopOnError. When called
 * from another thread, each reporting method posts itself to the UI thread with BeginInvoke, so
 * callers don't wait. Each also ignores ObjectDisposedException, so updates that arrive after the
 * page is gone are dropped. The comfort bar loops as an activity indicator, while the main bar
 * counts completed steps.
 */
using System;
using System.Windows.Forms;
using Velnedor.Controls;
using static Velnedor.WMI.EFX.EFX_PortGroup;

namespace Velnedor.Sam.Wizards
{
  public partial class CreateTeamFinishPage : WizardPage
  {
    /// <summary>
    /// These delegates give BeginInvoke a signature for the reporting methods that take arguments.
    /// </summary>
    private delegate void EnableProgressHandler(UInt32 steps);
    private delegate void AddCompletionTextHandler(bool incProgress, string msg);
    private delegate void CompleteLineHandler(string msg, string topMsg);
    public delegate void FinishCallback(Wizard wizard, CreateTeamFinishPage page);

    private FinishCallback _callback;

    public CreateTeamFinishPage(FinishCallback callback)
    {
      if (callback == null)
      {
        throw new ArgumentNullException("callback");
      }
      this._callback = callback;
      this.InitializeComponent();
    }

    public void ComfortReset()
    {
      if (this.InvokeRequired)
      {
	this.BeginInvoke(new MethodInvoker(this.ComfortReset));
	return;
      }
      try {
	this.comfortBar.Value = 0;
      } catch (ObjectDisposedException) {
      }
    }

    /// <summary>
    /// Reads the checkbox without marshalling, so it belongs on the UI thread, as does
    /// DisableStopOnError.
    /// </summary>
    public Boolean StopOnError
    {
      get
      {
        return stopOnError.Checked;
      }
    }

    public void DisableStopOnError()
    {
      stopOnError.Enabled = false;
    }

    public void ComfortStep()
    {
      if (this.InvokeRequired)
      {
	this.BeginInvoke(new MethodInvoker(this.ComfortStep));
	return;
      }

      try {
	int step = this.comfortBar.Value + 1;
	// Wraps instead of stopping at the top: with the default Maximum of 100, a Value of 100 steps
	// to 0.
	if (step > this.comfortBar.Maximum)
	{
	  step = 0;
	}
	this.comfortBar.Value = step;
      } catch (ObjectDisposedException) {
      }
    }

    public void EnableProgress(UInt32 steps)
    {
      if (this.InvokeRequired)
      {
	this.BeginInvoke(new EnableProgressHandler(this.EnableProgress), new object []{steps});
	return;
      }

      try {
	this.comfortBar.Value = 0;
	this.progress.Value = 0;
	// Each later report that asks for progress advances the bar by one of these steps.
	this.progress.Maximum = (int)steps;
	this.progress.Step = 1;

	this.progressGroup.Enabled = true;
	this.finishLabel.Visible = false;
      } catch (ObjectDisposedException) {
      }
    }

    public void CompleteLine(string msg, string topMsg)
    {
      if (this.InvokeRequired)
      {
	CompleteLineHandler cl = new CompleteLineHandler(this.CompleteLine);
	this.BeginInvoke(cl, new object[] { msg,topMsg });
	return;
      }

      try {
	this.report.AppendText(msg + Environment.NewLine);
	// Already on the UI thread here, so the reset runs at once instead of being posted.
	this.ComfortReset();
	this.progress.Value = progress.Maximum;
	this.topText.Text = topMsg;

	this.comfortBar.Enabled = false;
	this.comfortLabel.Enabled = false;

	this.overallLabel.Text = "Complete:";
	this.finishLabel.Text = "When you are ready to proceed, press the \"complete\" button";
	this.finishLabel.Visible = true;
      } catch (ObjectDisposedException) {
      }
    }
    public void AppendLine(Boolean incProgress, string msg)
    {
      if (this.InvokeRequired)
      {
	this.BeginInvoke(new AddCompletionTextHandler(this.AppendLine), new object[] { incProgress, msg });
	return;
      }

      try {
	this.report.AppendText(msg + Environment.NewLine);
	if (incProgress)
	{
	  this.ComfortReset();
	  // Clamped, so extra increments stop at Maximum: with steps = 3, the fourth increment leaves
	  // Value at 3.
	  progress.Value = Math.Min(progress.Maximum, progress.Value + progress.Step);
	}
      } catch (ObjectDisposedException) {
      }
    }

    /// <summary>
    /// Identical to AppendLine, but does not append an endline to the text
    /// </summary>
    public void Append(Boolean incProgress, string msg)
    {
      if (this.InvokeRequired)
      {
	this.BeginInvoke(new AddCompletionTextHandler(this.Append),
			 new object[] { incProgress, msg });
	return;
      }

      try {
	this.report.AppendText(msg);
	if (incProgress)
	{
	  this.ComfortReset();
	  progress.Value = Math.Min(progress.Maximum, progress.Value + progress.Step);
	}
      } catch (ObjectDisposedException) {
      }
    }

    public override bool OnBeginFinish(Wizard parent)
    {
      return base.OnBeginFinish(parent);
    }

    public override void OnEndFinish(Wizard parent)
    {
      // The constructor rejects a null callback, so this call always has a target.
      this._callback(parent, this);
    }
  }
}
