using System;
using System.Management;
using System.Net.Sockets;
using System.Resources;
using System.Windows.Forms;
using Action = System.Action;
namespace Velnedor.Sam
{
    // A simple interface for something that can build a report
    public interface IReport
    {
        void BuildReport(ReportBuilder rb);
        /// <summary>
        /// Returns the report as text in the requested format.
        /// </summary>
        string Report(ReportBuilder.ReportFormat fmt);
    }
    /// <summary>
    /// None is zero, so a default or unset ObjectType reads as None rather than Port.
    /// </summary>
    enum ObjectType
    {
        None = 0,
        Port,
        VLAN,
        FT_Team,
        ThirdPartyPort
    }
}
