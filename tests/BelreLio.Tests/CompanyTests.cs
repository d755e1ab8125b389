/*
 * Checks address formatting and the number, currency and date formats taken from the test
 * company's settings.
 */
using BelreLio.Utils;
using Xunit;

namespace BelreLio.Tests
{
    public class CompanyTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this check that a client is available runs
        /// before every test.
        /// </summary>
        public CompanyTests()
        {
            Assert.NotNull(Client.App);
        }

        [Fact]
        public void AddressesAndFormatsFollowTheCompanySettings()
        {
            Assert.Equal("Bahnhofstrasse 1\r\n8001 Zurich\r\nSwitzerland", BusinessPartner.GetFormattedAddress("C0001"));

            var culture = Misc.GetSAPCulture();
            Assert.Equal("'", culture.NumberFormat.NumberGroupSeparator);
            Assert.Equal("CHF", culture.NumberFormat.CurrencySymbol);
            Assert.Equal("MM.dd.yyyy", culture.DateTimeFormat.ShortDatePattern);
            // Group separators are stripped, so 1'234.50 becomes 1234.50.
            Assert.Equal("1234.50", Misc.NormalizeDecimalString("1'234.50"));
            var money = Misc.ConvertStringToMoney("CHF 1'234.50", Misc.FORMAT.SAP);
            Assert.Equal(1234.50m, money.Amount);
            Assert.Equal("CHF", money.Currency);
            // The currency may follow the amount as well as precede it.
            Assert.Equal(2400m, Misc.ConvertStringToMoney("2400 CHF", Misc.FORMAT.SAP).Amount);
            // The default culture is process-wide, so finally restores it even if the assertion
            // fails. Under the MM.dd.yyyy pattern, 03.09.2008 reads as March 9 and normalizes to
            // 20080309.
            Misc.SetSAPCultureAsDefault();
            try
            {
                Assert.Equal("20080309", Misc.NormalizedDateString("03.09.2008"));
            }
            finally
            {
                Misc.ResetCulture();
            }
        }
    }
}
