/*
 * Drives VWLicense through its trial, licence, activation and online paths. These tests use the
 * real HKEY_CURRENT_USER registry and the local HTTP listener started by LicenseServerFixture.
 * Each test gets a new instance whose constructor wipes Software\VWChecker, so no record carries
 * over. Boxes the checker opens are answered through Dialogs.Answer, and captions and texts are
 * compared with string-table entries by offset.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using CommonFiles;
using Microsoft.Win32;
using ResourceStrings;
using VMCommon;
using VWChecker;
using Xunit;

namespace Security.Tests
{
    /// <summary>Starts the licence server stand-in for the tests that reach it.</summary>
    public sealed class LicenseServerFixture : IDisposable
    {
        /// <summary>
        /// The field initializer binds the listener and starts serving, so requests are answered
        /// before the class's first test runs.
        /// </summary>
        readonly HttpListener server = LicenseServer.Program.Start();

        public void Dispose()
        {
            server.Close();
        }
    }

    public class LicenseTests : IClassFixture<LicenseServerFixture>
    {
        public const string Application = "Fusion";
        public const string Product = "_3DPDF_Converter";
        /// <summary>
        /// "Fusion" + "_" + "_3DPDF_Converter" gives "Fusion__3DPDF_Converter", the text of entry
        /// 16, under which the licence is stored.
        /// </summary>
        static readonly string ApplicationProduct = Application + "_" + Product;

        readonly VWLicense license = VWLicense.License(Application, Product);

        public LicenseTests()
        {
            ClearRecords();
        }

        internal static void ClearRecords()
        {
            // Passing false means no exception when the key is absent, as on a first run.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\VWChecker", false);
        }

        static string Text(int id)
        {
            return ResourceLookup.rJJbjrvABH(id);
        }

        static void WriteTrialStart(DateTime start)
        {
            // Builds start date (current-culture text) + "#TrialDays#" + 15 and encrypts it with
            // that marker as pass phrase, for the checker to read back.
            string trial = start.ToString() + Text(4440) + 15;
            new LicenseStore().lgZDt2uHd(productNameForReg.getstring(ApplicationProduct), VMStringCipher.Encrypt(trial, Text(4440)));
        }

        [Fact]
        public void FirstRunStartsTrial()
        {
            bool valid = false;
            var shown = Dialogs.Answer(DialogResult.No, () => valid = license.checkProductLicense());

            Assert.True(valid);
            Assert.Equal(VWLicense.licenseType.Trial, license.LicenseType);
            Assert.NotNull(new LicenseStore().Tpo5wyHqK(productNameForReg.getstring(ApplicationProduct)));
            Assert.Contains(shown, box => box.Caption == Text(3310));
        }

        [Theory]
        [InlineData(13, 2238, true)]
        [InlineData(16, 2702, false)]
        public void TrialWarnsThenExpires(int daysAgo, int message, bool expected)
        {
            // With 15 trial days, 13 days ago leaves 2, giving message 2238 and still valid; 16
            // days ago is past the end, giving 2702 and invalid.
            WriteTrialStart(DateTime.Now.AddDays(-daysAgo));

            // Starts at the opposite of the expected result, so a check that never assigned fails.
            bool valid = !expected;
            var shown = Dialogs.Answer(DialogResult.No, () => valid = license.checkProductLicense());

            Assert.Equal(expected, valid);
            Assert.Equal(Text(message), shown.First().Text);
            Assert.Equal(Text(3310), shown.Last().Caption);
        }

        [Fact]
        public void LicenceOfAnotherDeviceIsRefused()
        {
            // Built like getDeviceId's output but with another machine, user and address, so the
            // stored device part cannot match this machine.
            string otherDevice = VMStringCipher.Encrypt(string.Join(Text(1054), "other-machine", "other-user", "000000000000"), Text(1054));
            string serial = VMStringCipher.Encrypt(string.Join(Text(4498), Application, Product, Text(4532), "0"), Text(4498));
            new LicenseStore().Dhm4tqy31(VMStringCipher.Encrypt(otherDevice + Text(4400) + serial, Text(4400)), ApplicationProduct);

            Assert.False(license.IsLicense());
        }

        [Fact]
        public void ActivationWithUnknownKeyIsRefused()
        {
            bool activated = true;
            // The server answers LICENSE_KEY_NOT_FOUND, so one box is expected and no licence is
            // stored.
            var shown = Dialogs.Answer(DialogResult.OK, () => activated = license.ActivateLicense("ABCDE-12345-FGHIJ"));

            Assert.False(activated);
            Assert.Equal(Text(4864), Assert.Single(shown).Caption);
            Assert.Null(new LicenseStore().XpQvKYhcG(ApplicationProduct));
        }

        [Fact]
        public void OnlineCheckIsBlocked()
        {
            bool valid = true;
            // The local server answers BLOCK to every check.
            var shown = Dialogs.Answer(DialogResult.No, () => valid = license.CheckOnlineLicense());

            Assert.False(valid);
            Assert.Equal(Text(1888), shown.First().Text);
        }

        [Fact]
        public void NativeCheckerBoxAnswersOkOrCancel()
        {
            int value = 0;
            // value goes up by one per call whether OK or Cancel is answered.
            Dialogs.Answer(DialogResult.OK, () => ManagedClass.ShowValue(ref value));
            Assert.Equal(1, value);
            Dialogs.Answer(DialogResult.Cancel, () => ManagedClass.ShowValue(ref value));
            Assert.Equal(2, value);
        }
    }
}
