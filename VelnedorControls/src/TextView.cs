namespace Velnedor.Controls
{
    /// <summary>
    /// Enum defining the two possible directions for a search (backward and forward).
    /// </summary>
    internal enum Direction : int
    {
        /// <summary>
        /// Values are fixed, so 0 always means Forward and 1 always means Reverse.
        /// </summary>
        Forward = 0, Reverse = 1
    }


    enum Action : int
    {
        None = 0, Trim, Home, End,
    }
}
