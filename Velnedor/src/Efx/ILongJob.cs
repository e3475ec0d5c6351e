/*
 * Declares calls to show or hide a message and allow or block closing.
 */
namespace Velnedor.Efx {
    public interface ILongJob {
        void ShowMessage();
        void HideMessage();
        void AllowClose (bool allow);
    }
}
