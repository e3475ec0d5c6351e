/*
 * Declares a parameterless Refresh and a Poll call returning a boolean result.
 */
namespace Velnedor.Efx {
    public interface IQueueable {
        void Refresh ();
        bool Poll ();
    }
}
