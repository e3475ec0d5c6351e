
/*
 * Holds fixed numeric string identifiers under named constants, so callers pass a name rather than
 * a literal; the values rise by ten in declaration order.
 */
namespace Velnedor.Sam
{
    public static class DocumentationLink
    {
        public const string MainPage = "10000010";
        public const string ConfigureFeatures = "10000020";
        public const string ConfigureTeam = "10000030";
        public const string StatisticsState = "10000040";
        public const string AdapterDiagnostics = "10000050";
        public const string CableDiagnostics = "10000060";

        /// <summary>
        /// The Boot constants continue the same step-of-ten sequence after CableDiagnostics.
        /// </summary>
        public const string BootConfig = "10000070";
        public const string BootBIOS = "10000080";
        public const string BootLink = "10000090";
        public const string BootInitiator = "10000100";
        public const string BootTarget = "10000110";
        public const string BootAuthenticatiom = "10000120";
        public const string BootMPIO = "10000130";
    }
}
