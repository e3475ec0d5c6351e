/*
 * Shows a port group or team as a set of tabs and fills them from WMI data. ConstructTabPages
 * shows only a problem tab while the group lacks adapters or VLANs; otherwise it adds health and
 * detail tabs, plus group-control and teaming tabs for a team. Tab objects are created once and
 * reused on later rebuilds. UpdateDisplay pushes each WmiObjectSet into whichever tabs exist, but
 * while the page is hidden or blocked it keeps only the latest set, which OnVisibleChanged applies
 * once the page becomes visible. BuildReport collects report sections from the same tab objects.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Management;
namespace Velnedor.Sam
{
	/// <summary>
	/// Detail page for a port group or team.
	/// </summary>
	internal class PortGroupDetailPage : DetailPageBase, IReport
	{
		private PortGroup _pg;
		private string groupName;
		private Detail.Health health;
		private Detail.GroupDetail detail;
		private Detail.GroupControl group;
		private Detail.Teaming teaming;
		private Detail.MessageDetail _problemPage;

		private WmiObjectSet _wos;

		internal PortGroupDetailPage()
		{
			Init(null);
		}
		internal PortGroupDetailPage(PortGroup pg) : base(pg.Root)
		{
			Init(pg);
		}
		private void Init(PortGroup pg)
		{
			if(pg == null)
			{
				throw new ArgumentNullException("pg");
			}
			InitializeComponent();
			_pg = pg;
			groupName = pg.Name;
		}

		/// <summary>
		/// Returns true when a problem tab is shown instead of the normal tabs. Once the group has
		/// both adapters and VLANs, any problem tab is removed and dropped, so the normal tabs can
		/// be rebuilt.
		/// </summary>
		private bool DoProblemPage()
		{
			if(_pg.PortCount > 0 && _pg.VLANCount > 0)
			{
				if(_problemPage != null && tab.TabPages.Contains(_problemPage.Page))
					tab.TabPages.Remove(_problemPage.Page);
				_problemPage = null;
				return false;
			}

			if(_pg.PortCount == 0 && _pg.VLANCount == 0)
			{
				if(_problemPage == null)
				{
					_problemPage = new Detail.MessageDetail("Problem", SystemIcons.Exclamation, "There are no adapters or VLANs in this team",
						"Without network adapters or VLANs the team cannot send or receive any network traffic.  This may be as a result of:\r\n\r\n" +
						" 1. All adapters and VLANs being removed from the team\r\n" +
						" 2. Driver(s) being disabled\r\n" +
						" 3. Driver(s) being uninstalled\r\n" +
						" 4. Adapters being removed from the host\r\n\r\n" +
						"To add VLANs or adapters, please use the appropriate menu item. If you believe that there should be adapters and VLANs in this team, " +
						"please check the state of the devices in Device Manager (Network Adapters and System Devices sections).");
				}
			}
			else
			{
				// In this branch exactly one count is zero. A message already held is kept, so it
				// is not rebuilt on each refresh.
				if(_pg.PortCount == 0 && _problemPage == null)
				{
					_problemPage = new Detail.MessageDetail("Problem", SystemIcons.Exclamation, "There are no adapters in this team",
						"Without network adapters the team cannot send or receive any network traffic.  This may be as a result of:\r\n\r\n" +
						" 1. All adapters being removed from the team\r\n" +
						" 2. Driver(s) being disabled\r\n" +
						" 3. Driver(s) being uninstalled\r\n" +
						" 4. Adapters being removed from the host\r\n\r\n" +
						"If you believe that there should be adapters in this team, " +
						"please check the state of the devices in Device Manager (Network Adapters and System Devices sections).");
				}
				// Reached only when adapters exist, so this replaces whatever message was held
				// with the VLAN one.
				if(_pg.VLANCount == 0)
				{
					_problemPage = new Detail.MessageDetail("Problem", SystemIcons.Exclamation, "There are no VLANs in this team",
						"Without either a default entry or at least one VLAN the team cannot send or receive any network traffic.  This may be as a result of:\r\n\r\n" +
						" 1. All VLANs being removed from the team\r\n" +
						" 2. Driver(s) being disabled\r\n" +
						" 3. Driver(s) being uninstalled\r\n\r\n" +
						"To add a VLAN please use the \"Add a VLAN\" menu item.  " +
						"If you believe that there should be VLANs in this team, please check the state of the devices in Device Manager (Network Adapters and System Devices sections).");
				}
			}
			// Clearing first leaves the problem tab as the only tab. When it is already shown, the
			// tabs are left untouched.
			if(!tab.TabPages.Contains(_problemPage.Page))
			{
				tab.TabPages.Clear();
				AddTabPage(_problemPage.Page);
			}
			return true;
		}

		protected override void ConstructTabPages()
		{
			if(_pg.Root.ShuttingDown)
			{
				return;
			}
			base.BeginConstructTabPages();
			// EndConstructTabPages still runs on this early exit, so every BeginConstructTabPages
			// call is matched.
			if(DoProblemPage())
			{
				base.EndConstructTabPages();
				return;
			}
			if(health == null)
			{
				health = new Detail.Health(_pg,
					Velnedor.Sam.Properties.Resources.strTabPortHealth,
					10000, 10000);
				health.ForAGroup = true;
			}
			AddTabPage(health.Page);
			if(detail == null)
			{
				detail = new Detail.GroupDetail(_pg);
			}
			AddTabPage(detail.Page);
			// Only teams get the group-control and teaming tabs. For other groups those fields
			// stay null, and UpdateDisplay and BuildReport skip them.
			if(_pg != null && _pg.IsTeam)
			{
				if(group == null)
				{
					group = new Detail.GroupControl(_pg);
				}
				AddTabPage(group.Page);
				if(teaming == null)
				{
					teaming = new Detail.Teaming(_pg);
				}
				AddTabPage(teaming.Page);
			}
			base.EndConstructTabPages();
		}

		/// <summary>
		/// OnVisibleChanged
		/// </summary>
		/// <param name="e">Event args</param>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			// Clearing _wos after use means a deferred set is applied once only, not again on the
			// next visibility change.
			if(this.Visible && _wos != null)
			{
				UpdateDisplay(_wos, false);
				_wos = null;
			}
		}

		internal void UpdateDisplay(WmiObjectSet wos, bool force)
		{
			// A newer set overwrites any set deferred earlier, so only the latest data is shown
			// once the page becomes visible.
			if(!this.Visible || BlockUpdateDisplay)
			{
				_wos = wos;
				return;
			}

			if(health != null)
			{
				// Casting to object makes this a plain reference check that bypasses any ==
				// operator the type defines.
				if((object)wos.PortGroup != null)
				{
					health.SetGroupState(wos.PortGroup.Status);
				}
				// Statistics come from the held port group, not from the incoming set.
				health.UpdateDisplay(_pg.Stats);
			}
			if(detail != null) detail.UpdateDisplay(wos, force);
			UpdateObjectDisplay(wos);
			if(group != null) group.UpdateDisplay(force);
			if(teaming != null) teaming.UpdateDisplay();
		}

		#region IReport Members

		/// <summary>
		/// Sections are written in the order problem, health, detail, teaming, group, then the
		/// object report, and only for tabs that have been created.
		/// </summary>
		public void BuildReport(ReportBuilder rb)
		{
			if(_problemPage != null)
			{
				_problemPage.BuildReport(rb);
			}
			if(health != null)
			{
				health.BuildReport(rb);
			}
			if(detail != null)
			{
				detail.BuildReport(rb);
			}
			if(teaming != null)
			{
				teaming.BuildReport(rb);
			}
			if(group != null)
			{
				group.BuildReport(rb);
			}
			base.BuildObjectReport(rb);
		}

		public string Report(ReportBuilder.ReportFormat fmt)
		{
			// BuildReport runs between BeginReport and EndReport, and the finished text is
			// returned in the requested format.
			ReportBuilder rb = new ReportBuilder("Team Details", fmt);
			rb.BeginReport();
			BuildReport(rb);
			return rb.EndReport();
		}

		#endregion


		#region Component Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// PortGroupDetailPage
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Name = "PortGroupDetailPage";
			this.Size = new Size(520, 388);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
