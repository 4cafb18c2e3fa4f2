using Xunit;

namespace BridaTra.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void LoadSettingsReadsDigitsCostCentersAndDiscounts()
        {
            OCRSettings.LoadSettings();
            Assert.Equal(10, OCRSettings.settings.numDigitsNewInvoice);
            Assert.Contains("520", OCRSettings.settings.CostCenters.ToArray());
            Assert.Equal(10f, OCRSettings.settings.discounts["4500000001"]);
        }
    }
}
