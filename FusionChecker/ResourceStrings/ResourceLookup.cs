/*
 * Maps fixed integer offsets to the checker's texts: product names, separators and record markers,
 * message box texts and captions, server reply codes, and server addresses. Every lookup goes
 * through rJJbjrvABH, which indexes the dictionary directly. Each address is Server joined to a
 * path, so changing Server moves every check, activation and purchase address together.
 */
using System.Collections.Generic;

namespace ResourceStrings
{
    /// <summary>
    /// The checker's string table, looked up by the offset of each string.
    /// The licence server's addresses name the stand-in in stubs/LicenseServer on this machine.
    /// </summary>
    public static class ResourceLookup
    {
        const string Server = "http://localhost:5088/";

        /// <summary>
        /// Callers use these keys as bare numbers, for example 1054 as the device-id separator and
        /// cipher pass phrase, or 4440 in the trial record, so renumbering or removing an entry
        /// breaks them only at run time. Query fragments such as "&amp;licenseType=" follow the
        /// 1658 and 4558 addresses, which already end in "product=".
        /// </summary>
        static readonly Dictionary<int, string> strings = new Dictionary<int, string>
        {
            { 16, "Fusion__3DPDF_Converter" },
            { 88, "Inventor__3DPDF_Converter" },
            { 240, "Revit__3DPDF_Converter" },
            { 316, "AutoCAD__3DPDF_Converter" },
            { 396, "Navisworks__3DPDF_Converter" },
            { 566, "General__3DPDF_Converter" },
            { 906, "Solidworks__3DPDF_Converter" },
            { 978, "NO-NETWORK-ADAPTER" },
            { 1054, "~VWDeviceIdentity~" },
            { 1610, "_" },
            { 1616, "localhost" },
            { 1658, Server + "license/check?product=" },
            { 1820, "&licenseType=" },
            { 1850, "&deviceId=" },
            { 1874, "BLOCK" },
            { 1888, "Your license has been blocked on this device. Please contact support." },
            { 2020, "License Blocked" },
            { 2060, "Your trial period expires in 3 days. Please purchase a license." },
            { 2210, "Trial Period" },
            { 2238, "Your trial period expires in 2 days. Please purchase a license." },
            { 2384, "Your trial period expires tomorrow. Please purchase a license." },
            { 2528, "The license of this product is not valid. Please contact support." },
            { 2662, "Invalid License" },
            { 2702, "Your trial period has expired. Please purchase a license to continue using this product." },
            { 2868, "The license could not be activated. Please check the license key and try again." },
            { 3024, "License activation failed " },
            { 3086, "License Not Found" },
            { 3126, "Would you like to purchase a full license of this product now?" },
            { 3310, "Buy now" },
            { 3328, Server + "purchase/fusion" },
            { 3514, Server + "purchase/autocad" },
            { 3698, Server + "purchase/navisworks" },
            { 3882, Server + "purchase/revit" },
            { 4068, Server + "purchase/general" },
            { 4252, Server + "purchase" },
            { 4400, "#LicenseDeviceRec#" },
            { 4440, "#TrialDays#" },
            { 4466, "LicenseMissing" },
            { 4498, "#LicenseSerial#" },
            { 4532, "Full" },
            { 4544, "Batch" },
            { 4558, Server + "license/activate?product=" },
            { 4702, "&licenseKey=" },
            { 4730, "LICENSE_ACTIVATION_SUCCESSFUL" },
            { 4792, "#SerialKey#" },
            { 4818, "LICENSE_KEY_NOT_FOUND" },
            { 4864, "The license key entered does not exist" },
            { 4944, "LICENSE_KEY_INUSE" },
            { 4982, "The license key is already in use on another device" },
        };

        /// <summary>
        /// An id with no entry throws KeyNotFoundException; there is no fallback text and no null.
        /// </summary>
        public static string rJJbjrvABH(int id)
        {
            return strings[id];
        }
    }
}
