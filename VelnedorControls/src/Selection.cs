/*
 * Internal two-value enum for choosing no selection or all.
 */
namespace Velnedor.Controls
{
    enum Selection
    {
        /// <summary>
        /// As the first member, None is zero and the default value.
        /// </summary>
        None,
        All,
    }
}
