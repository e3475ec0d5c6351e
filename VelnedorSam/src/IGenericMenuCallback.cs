/*
 * Pairs every menu action with a MenuItemState property that reports its support, so a caller can
 * check that state before invoking the matching method; nine such pairs are declared.
 */
namespace Velnedor.Sam
{
    using Velnedor.Sam.Wizards;
    using System.Drawing.Design;
    using System.Windows.Forms;

    internal interface IGenericMenuCallback
    {
        MenuItemState SupportFastRefresh { get; }
        void FastRefresh();

        MenuItemState SupportReset { get; }
        void Reset();

        MenuItemState SupportRefresh { get; }
        void Refresh();

        MenuItemState SupportOptions { get; }
        void Options();

        MenuItemState SupportFullDiags { get; }
        void FullDiags();
 
        MenuItemState SupportConnect { get; }
        void Connect();

        MenuItemState SupportCreateTeam { get; }
        /// <summary>
        /// Unlike the other actions, this one and ManageFirmware receive an IMenuCallback provider.
        /// </summary>
        void CreateTeam(IMenuCallback provider);
       
        MenuItemState SupportManageFirmware { get; }
        void ManageFirmware(IMenuCallback provider);

        MenuItemState SupportShowHideColumns { get; }
        void ShowHideColumns();
    }
}
