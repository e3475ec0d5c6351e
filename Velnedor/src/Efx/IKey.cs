/*
 * Declares a read-only string key that implementing types must expose.
 */
namespace Velnedor.Efx {
    interface IKey {
        string Key {get;}
    }
}
