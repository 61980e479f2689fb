using Microsoft.Win32;

namespace CommonFiles
{
    /// <summary>
    /// Keeps the trial record and the stored licence in the registry under HKEY_CURRENT_USER.
    /// </summary>
    public class LicenseStore
    {
        /// <summary>
        /// Both keys live under HKEY_CURRENT_USER, so each Windows user has a separate trial record
        /// and licence.
        /// </summary>
        const string TrialKey = @"Software\VWChecker\Trial";
        const string LicenseKey = @"Software\VWChecker\License";

        /// <summary>The trial record kept under key, or null.</summary>
        public string Tpo5wyHqK(string key)
        {
            return Read(TrialKey, key);
        }

        /// <summary>Writes the trial record under key.</summary>
        public void lgZDt2uHd(string key, string value)
        {
            Write(TrialKey, key, value);
        }

        /// <summary>The licence stored for applicationProduct, or null.</summary>
        public string XpQvKYhcG(string applicationProduct)
        {
            return Read(LicenseKey, applicationProduct);
        }

        /// <summary>Stores the licence of applicationProduct; whether it was stored.</summary>
        public bool Dhm4tqy31(string licenseInfo, string applicationProduct)
        {
            Write(LicenseKey, applicationProduct, licenseInfo);
            // The value is read back, so the result is true only when the registry now holds
            // exactly licenseInfo.
            return XpQvKYhcG(applicationProduct) == licenseInfo;
        }

        static string Read(string path, string name)
        {
            // OpenSubKey gives null for a key not yet created; the null-conditional turns that
            // into a null result. A value that is not a string also reads as null.
            using (RegistryKey store = Registry.CurrentUser.OpenSubKey(path))
                return store?.GetValue(name) as string;
        }

        static void Write(string path, string name, string value)
        {
            // CreateSubKey opens the key or creates it with any missing parents, so no write needs
            // prior setup.
            using (RegistryKey store = Registry.CurrentUser.CreateSubKey(path))
                store.SetValue(name, value);
        }
    }
}
