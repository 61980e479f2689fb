/*
 * Checks how FusionSetting turns values of the shared CommonSettings instance into converter
 * parameters: defaults, level-of-detail bands for mesh quality, and unit names for scale factors.
 * Tests that change the shared settings restore the old value in finally, so later tests still see
 * the defaults.
 */
using ProductSettings;
using Xunit;

namespace Security.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void ConverterReadsTheDefaults()
        {
            Assert.Equal(2, FusionSetting.getMeshQuality());
            Assert.Equal(1, FusionSetting.getUnit());
            Assert.Equal(4, FusionSetting.getAccuracyLevel());
        }

        [Fact]
        public void LodMapsToMeshQualityByBand()
        {
            CommonSettings settings = CommonSettings.getSettings;
            int lod = settings.lod;
            try
            {
                // Each pair is a lod and its expected quality; for example, 2 gives 0, 14 gives 4,
                // and 20 gives 2 again.
                int[][] bands = { new[] { 2, 0 }, new[] { 5, 1 }, new[] { 11, 2 }, new[] { 12, 3 }, new[] { 14, 4 }, new[] { 20, 2 } };
                foreach (int[] band in bands)
                {
                    settings.lod = band[0];
                    Assert.Equal(band[1], FusionSetting.getMeshQuality());
                }
            }
            finally
            {
                settings.lod = lod;
            }
        }

        [Fact]
        public void UnitMapsToFactorOfCentimeters()
        {
            CommonSettings settings = CommonSettings.getSettings;
            string unit = settings.Unit;
            try
            {
                settings.Unit = "Millimeters";
                Assert.Equal(10, FusionSetting.getUnit());
                settings.Unit = "Micrometres";
                Assert.Equal(10000, FusionSetting.getUnit());
                // An unrecognized unit name yields factor 1, so unknown units behave as
                // centimeters.
                settings.Unit = "Furlongs";
                Assert.Equal(1, FusionSetting.getUnit());
            }
            finally
            {
                settings.Unit = unit;
            }
        }
    }
}
