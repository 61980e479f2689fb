/*
 * Decides whether the current machine may run a named application and product, by checking a
 * stored license or a trial record, and shows dialogs based on the result. The constructor splits
 * the decrypted device id into three parts. IsLicense either validates a stored license against
 * those parts and the serial's names and type, or creates or reads a dated trial record.
 * licenseCheck and CheckOnlineLicense turn the result into dialogs. ActivateLicense asks a web
 * service about a key and stores the reply. currentLicenseType is set as a side effect of
 * IsLicense, checkLicenseInfo and ActivateLicense, so LicenseType means little until one of them
 * has run.
 */
using System;
using System.Linq;
using System.Text;
using CommonFiles;
using System.Net.NetworkInformation;
using System.Net;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Diagnostics;
namespace VWChecker
{
    /// <summary>
    /// Used as a process-wide singleton: most methods reach state through License() rather than
    /// this, so they read the single shared instance.
    /// </summary>
    public class VWLicense
    {
        /// <summary>
        /// Defaults to 15 days for a new trial record. It is replaced by the value read from an
        /// existing trial record, or by the day count of a Limited activation.
        /// </summary>
        int trialDays;
        /// <summary>
        /// Limited is only compared as text in ActivateLicense and is never assigned to
        /// currentLicenseType; a Limited key becomes a Trial there.
        /// </summary>
        public enum licenseType
        {
            Unknown,
            Trial,
            Full,
            Batch,
            Limited
        }
        string applicationName;
        string productName;
        string productVersion;
        /// <summary>
        /// Filled from the decrypted device id in the constructor; ValidateDeviceId compares a
        /// license's device parts against these three values.
        /// </summary>
        string devicePart1, devicePart2, devicePart3;
        /// <summary>
        /// Set only when an existing trial record is read in IsLicense, and may be negative once
        /// the trial has run out.
        /// </summary>
        int daysLeft;
        string applicationProductName;
        bool fromBatch = false;
        public static StringBuilder logStringBuilder = new StringBuilder();
        licenseType currentLicenseType;
        /// <summary>
        /// Null until the two-argument License overload first runs.
        /// </summary>
        static VWLicense instance = null;
        [MethodImpl(MethodImplOptions.NoInlining)]
        private VWLicense(string applicationName, string productName)
        {
            // Assigned before the try, so the default exists even if reading the device id throws.
            this.trialDays = 15;
            try
            {
                this.applicationName = applicationName;
                this.productName = productName;
                // The same name, resource separator, product name composite is rebuilt at each web
                // query and store lookup below.
                this.applicationProductName = applicationName + GetResourceString(1610) + productName;
                this.productVersion = AppVersions.getVersion(applicationName + GetResourceString(1610) + productName);
                // Needs at least three parts after the split. With fewer, the exception is
                // swallowed and the device fields stay null.
                string[] parts = VMCommon.VMStringCipher.Decrypt(VMDeviceId.getDeviceId(GetResourceString(978)), GetResourceString(1054)).Split(new string[] { GetResourceString(1054) }, StringSplitOptions.None);
                this.devicePart1 = parts[0];
                this.devicePart2 = parts[1];
                this.devicePart3 = parts[2];
                this.currentLicenseType = licenseType.Unknown;
                this.fromBatch = false;
            }
            catch
            {
            }
        }

        public bool FromBatch
        {
           get { return this.fromBatch; }
           set { this.fromBatch = value; }
        }
        /// <summary>
        /// ApplicationProductName
        /// </summary>
        public string ApplicationProductName
        {
            get { return applicationProductName; }
            set { applicationProductName = value; }
        }
        public int No_of_days_left
        {
            get
            {
                // An expired trial reads as 0 rather than negative: daysLeft of -2 returns 0.
                if (daysLeft > 0)
                    return this.daysLeft;
                return 0;
            }
        }
        public string AppliactionName
        {
            set { applicationName = value; }
            get { return applicationName; }
        }
        public string ProductName
        {
            set { productName = value; }
            get { return productName; }
        }

        public string ProductVersion
        {
            set { productVersion = value; }
            get { return productVersion; }
        }

        public VWLicense.licenseType LicenseType
        {
            get { return this.currentLicenseType; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static VWLicense License(string applicationName, string productName)
        {
            // Arguments count only on the first call; later calls return the existing instance
            // unchanged.
            if (instance == null)
                return instance = new VWLicense(applicationName, productName);
            return instance;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static VWLicense License()
        {
            // Returns null before the two-argument overload has run, and every instance method
            // here calls it.
            return instance;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool checkProductLicense()
        {
            return licenseCheck();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckOnlineLicense()
        {
            bool returnValue = true;
            // Reads the type left by an earlier IsLicense; before that it is Unknown, so the
            // online query still runs.
            VWLicense.licenseType licenseType = License().LicenseType;
            try
            {
                // Only a Full license skips the online check; Trial, Batch and Unknown all go
                // through it.
                if (licenseType != VWLicense.licenseType.Full)
                {
                    Ping pingSender = new Ping();
                    string host = GetResourceString(1616);
                    byte[] buffer = new byte[32];
                    int timeout = 1000;
                    PingOptions pingOptions = new PingOptions();
                    // The web query runs only if the host answers a ping within 1000 ms; an
                    // unreachable host leaves the result true.
                    if (pingSender.Send(host, timeout, buffer, pingOptions).Status == IPStatus.Success)
                    {
                        WebClient webClient = new WebClient();
                        string productName = License().AppliactionName + GetResourceString(1610) + License().ProductName;
                        string deviceId = VMCommon.VMStringCipher.Decrypt(VMDeviceId.getDeviceId(GetResourceString(978)), GetResourceString(1054));
                        // The query carries the product composite, the enum name of the license
                        // type and the decrypted device id.
                        string response = webClient.DownloadString(GetResourceString(1658) + productName + GetResourceString(1820) + licenseType + GetResourceString(1850) + deviceId);
                        // Only a reply equal to this resource string, ignoring case, fails the
                        // check. Any other reply passes.
                        if (response.Equals(GetResourceString(1874), StringComparison.OrdinalIgnoreCase))
                        {
                            MessageBox.Show(GetResourceString(1888), GetResourceString(2020));
                            showPurchaseMessage();
                            returnValue = false;
                        }
                    }
                }
            }
            catch
            {
                // A failed ping or download counts as passing.
                returnValue = true;
            }
            return returnValue;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool licenseCheck()
        {
            int num;
            bool isValid = false;
            try
            {
                #region Normal Mode
                // IsLicense sets currentLicenseType as it runs, so the type checks below must come
                // after this call.
                if (License().IsLicense())
                {
                    if (License().LicenseType == licenseType.Trial)
                    {
                        // On a first run IsLicense writes the trial record without setting
                        // daysLeft, so num is 0 here. No day warning shows, but the purchase
                        // prompt still does.
                        num = License().No_of_days_left;
                        if (num == 3)
                        {
                            MessageBox.Show(GetResourceString(2060), GetResourceString(2210), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        else if (num == 2)
                        {
                            MessageBox.Show(GetResourceString(2238), GetResourceString(2210), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        else if (num == 1)
                        {
                            MessageBox.Show(GetResourceString(2384), GetResourceString(2210), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        // Covers 3, 2, 1 and 0 days left, so the prompt follows each of the three
                        // warnings as well.
                        if (num < 4)
                            showPurchaseMessage();
                        isValid = true;
                    }
                    else if (License().LicenseType == licenseType.Full || License().LicenseType == licenseType.Batch)
                    {
                        isValid = true;
                    }
                    else
                    {
                        MessageBox.Show(GetResourceString(2528), GetResourceString(2662));
                        isValid = false;
                    }
                }
                else
                {
                    // Reached for an expired trial, a stored license that failed validation, or an
                    // exception inside IsLicense, which leaves the type as it was.
                    if (License().LicenseType == licenseType.Trial)
                    {
                        MessageBox.Show(GetResourceString(2702), GetResourceString(2210), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        showPurchaseMessage();
                    }
                    else if (License().LicenseType == licenseType.Full || License().LicenseType == licenseType.Batch)
                        MessageBox.Show(GetResourceString(2868), GetResourceString(3024));
                    else
                        MessageBox.Show(GetResourceString(2528), GetResourceString(3086));
                    isValid = false;
                }
                #endregion
            }
            catch
            {
            }
            // Any exception inside the check yields false without a dialog.
            return isValid;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void showPurchaseMessage()
        {
            try
            {
                // Only a Yes answer acts. The composite name picks a resource string to launch
                // with Process.Start, or returns for two names; an unmatched name launches the
                // fallback resource.
                string AppName = License().ApplicationProductName;
                DialogResult res = MessageBox.Show(GetResourceString(3126), GetResourceString(3310), MessageBoxButtons.YesNo);
                if (res == DialogResult.Yes)
                {
                    // Each launch has its own catch, so a failed start leaves the dialog flow
                    // quiet.
                    if (AppName == GetResourceString(16)) { try { Process.Start(GetResourceString(3328)); } catch { } }
                    else if (AppName == GetResourceString(88)) return;
                    else if (AppName == GetResourceString(316)) { try { Process.Start(GetResourceString(3514)); } catch { } }
                    else if (AppName == GetResourceString(396)) { try { Process.Start(GetResourceString(3698)); } catch { } }
                    else if (AppName == GetResourceString(240)) { try { Process.Start(GetResourceString(3882)); } catch { } }
                    else if (AppName == GetResourceString(906)) return;
                    else if (AppName == GetResourceString(566)) { try { Process.Start(GetResourceString(4068)); } catch { } }
                    else
                        try { Process.Start(GetResourceString(4252)); } catch { }
                }
            }
            catch
            {
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsLicense()
        {
            bool returnstat = false;
            try
            {
                // Whether a stored license exists chooses the path: none means trial handling,
                // otherwise the stored value is decrypted and validated.
                if (GetCurrentLicense() == null)
                {
                    LicenseStore store = new LicenseStore();
                    string storeKey = productNameForReg.getstring(License().AppliactionName + GetResourceString(1610) + License().ProductName);
                    string trialInfo = store.Tpo5wyHqK(storeKey);
                    // A null from the store means no trial record yet. One is written with the
                    // current time and trialDays, and the trial starts as valid.
                    if (trialInfo == null)
                    {
                        // With trialDays at 15, the record holds the current time's text, the
                        // separator and "15".
                        string startInfo = DateTime.Now.ToString() + GetResourceString(4440) + trialDays;
                        store.lgZDt2uHd(storeKey, VMCommon.VMStringCipher.Encrypt(startInfo, GetResourceString(4440)));
                        currentLicenseType = licenseType.Trial;
                        returnstat = true;
                    }
                    else
                    {
                        // Part 0 is the start time and part 1 the trial length, matching how the
                        // record was written above or in ActivateLicense.
                        string[] trialParts = VMCommon.VMStringCipher.Decrypt(trialInfo, GetResourceString(4440)).Split(new string[] { GetResourceString(4440) }, StringSplitOptions.None);
                        DateTime startDate = Convert.ToDateTime(trialParts[0]);
                        TimeSpan elapsed = DateTime.Now - startDate;
                        // Convert.ToInt32 rounds to the nearest whole day. With 15 days, 12.4
                        // elapsed gives 12 used and 3 left, which is valid. 14.6 elapsed gives 15
                        // used and 0 left, which is invalid.
                        int daysUsed = Convert.ToInt32(elapsed.TotalDays);
                        // Using the stored length lets a Limited activation's day count override
                        // the default of 15.
                        trialDays = Convert.ToInt32(trialParts[1]);
                        daysLeft = trialDays - daysUsed;
                        currentLicenseType = licenseType.Trial;
                        returnstat = daysLeft > 0;
                    }
                }
                else
                {
                    // The stored value is decrypted and split on the same key. Part 0 is the
                    // encrypted device id and part 1 the serial, as ActivateLicense builds it.
                    string[] licenseParts = VMCommon.VMStringCipher.Decrypt(GetCurrentLicense(), GetResourceString(4400)).Split(new string[] { GetResourceString(4400) }, StringSplitOptions.None);
                    returnstat = checkLicenseParts(licenseParts);
                }
            }
            catch
            {
                // A malformed record, such as an unparsable date or too few parts, makes the check
                // fail.
                return false;

            }
            return returnstat;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetCurrentLicense()
        {
            try
            {
                string applicationData = License().AppliactionName + GetResourceString(1610) + License().ProductName;
                // IsLicense treats a null result as no stored license.
                return new LicenseStore().XpQvKYhcG(applicationData);
            }
            catch
            {
                return GetResourceString(4466);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool checkLicenseParts(string[] licenseParts)
        {
            // The serial is examined only when the device matches, so a device mismatch leaves
            // currentLicenseType untouched.
            return ValidateDeviceId(licenseParts[0]) && checkLicenseInfo(licenseParts[1]);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ValidateDeviceId(string deviceInfo)
        {
            // The three decrypted parts must equal, in order, the parts read from this machine in
            // the constructor.
            string[] parts = VMCommon.VMStringCipher.Decrypt(deviceInfo, GetResourceString(1054)).Split(new string[] { GetResourceString(1054) }, StringSplitOptions.None);
            return parts[0] == devicePart1 && parts[1] == devicePart2 && parts[2] == devicePart3;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool checkLicenseInfo(string serial)
        {
            // Serial fields are application name, product name, type text and, for Limited keys, a
            // day count at index 3.
            string[] parts = VMCommon.VMStringCipher.Decrypt(serial, GetResourceString(4498)).Split(new string[] { GetResourceString(4498) }, StringSplitOptions.None);
            string typeText = parts[2];
            // The type is set before the names are compared. A serial for another product still
            // changes currentLicenseType, even though the method returns false.
            if (typeText == GetResourceString(4532))
                currentLicenseType = licenseType.Full;
            else if (typeText == GetResourceString(4544))
                currentLicenseType = licenseType.Batch;
            else
                currentLicenseType = licenseType.Unknown;

            if (parts[0] != applicationName || parts[1] != productName)
                return false;
            // Only the two full-type texts are accepted, so Unknown always fails.
            return parts[2] == GetResourceString(4532) || parts[2] == GetResourceString(4544);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string getLicenseTypeText(string code)
        {
            // Gives field 2 of a serial, which ActivateLicense compares against enum names.
            return VMCommon.VMStringCipher.Decrypt(code, GetResourceString(4498)).Split(new string[] { GetResourceString(4498) }, StringSplitOptions.None)[2];
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string getLicenseDays(string code)
        {
            // Gives field 3, the day count used for Limited keys.
            return VMCommon.VMStringCipher.Decrypt(code, GetResourceString(4498)).Split(new string[] { GetResourceString(4498) }, StringSplitOptions.None)[3];
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ActivateLicense(string licenseKey)
        {
            bool returnstat = false;
            try
            {
                // The encrypted id is kept for storage, and the decrypted copy goes in the
                // request.
                string deviceId = VMDeviceId.getDeviceId(GetResourceString(978));
                string decryptedDeviceId = VMCommon.VMStringCipher.Decrypt(deviceId, GetResourceString(1054));
                string applicationProduct = License().AppliactionName + GetResourceString(1610) + License().ProductName;
                string response = new WebClient().DownloadString(GetResourceString(4558) + applicationProduct + GetResourceString(4702) + licenseKey + GetResourceString(1850) + decryptedDeviceId);
                if (response.Contains(GetResourceString(4730)))
                {
                    // A success reply of 29 characters or fewer is shown as an error instead of
                    // being parsed.
                    if (response.Length <= 29)
                    {
                        MessageBox.Show(GetResourceString(2868), GetResourceString(3024) + response);
                        return false;
                    }
                    // The serial is the text after the first separator.
                    response = response.Split(new string[] { GetResourceString(4792) }, StringSplitOptions.None)[1];
                    string typeText = getLicenseTypeText(response);
                    // Built in the device-id, separator, serial form that IsLicense later decrypts
                    // and splits.
                    string licenseinfo = VMCommon.VMStringCipher.Encrypt(deviceId + GetResourceString(4400) + response, GetResourceString(4400));
                    LicenseStore saveObject = new LicenseStore();
                    // A Limited key is not stored as a license. It rewrites the trial record with
                    // its own day count, so a serial with "30" starts a 30-day trial from now.
                    if (typeText == licenseType.Limited.ToString())
                    {
                        trialDays = 0;
                        string storeKey = productNameForReg.getstring(applicationProduct);
                        trialDays = Convert.ToInt32(getLicenseDays(response));
                        string startInfo = DateTime.Now.ToString() + GetResourceString(4440) + trialDays;
                        saveObject.lgZDt2uHd(storeKey, VMCommon.VMStringCipher.Encrypt(startInfo, GetResourceString(4440)));
                        currentLicenseType = licenseType.Trial;
                        returnstat = true;
                    }
                    else if (typeText == licenseType.Full.ToString() || typeText == licenseType.Batch.ToString())
                    {
                        // The result reflects whether the store saved the record. The type itself
                        // is set by the next IsLicense call.
                        returnstat = saveObject.Dhm4tqy31(licenseinfo, applicationProduct);
                    }
                    else
                    {
                        returnstat = false;
                    }
                }
                else if (response == GetResourceString(4818))
                {
                    MessageBox.Show(GetResourceString(2868), GetResourceString(4864));
                    returnstat = false;
                }
                else if (response == GetResourceString(4944))
                {
                    MessageBox.Show(GetResourceString(2868), GetResourceString(4982));
                    returnstat = false;
                }
                else
                {
                    MessageBox.Show(GetResourceString(2868), GetResourceString(3024) + response);
                    returnstat = false;
                }
            }
            catch
            {
                // Network or parsing failures return false without a dialog.
                returnstat = false;
            }
            return returnstat;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GetResourceString(int id)
        {
            // Every dialog text, key, separator and address in the class comes from this numeric
            // lookup.
            return ResourceStrings.ResourceLookup.rJJbjrvABH(id);
        }
    }
}
