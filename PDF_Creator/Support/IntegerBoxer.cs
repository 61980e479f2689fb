using System.Collections.Generic;

namespace Support
{
    /// <summary>
    /// The PDF creator's string table, looked up by the offset of each string.
    /// Its addresses name the pages of the licence server stand-in in stubs/LicenseServer on this machine.
    /// </summary>
    public static class IntegerBoxer
    {
        /// <summary>
        /// Keys are string offsets, not positions. CreatePDFFromPRC uses 0, 56, 74, 170, 258 and
        /// 390; any other id throws KeyNotFoundException.
        /// </summary>
        static readonly Dictionary<int, string> strings = new Dictionary<int, string>
        {
            { 0, "Converted 3D PDF document." },
            { 56, "Verdana" },
            { 74, "Created with the trial version of the plug-in." },
            { 170, "Click here to buy the full version today." },
            { 258, "http://localhost:5088/purchase/3dpdf" },
            { 390, "http://localhost:5088/" },
        };

        public static string GetString(int id)
        {
            return strings[id];
        }
    }
}
