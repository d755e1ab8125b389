/*
 * Checks the values StartupConfig and Global read from the application settings: HANA startup mode
 * and database, not on demand, fast load on.
 */
using BelreLio.Utils.StartupConfiguration;
using Xunit;

namespace BelreLio.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void StartupSettingsComeFromTheApplicationSettings()
        {
            Assert.Equal("onHANA", StartupConfig.StartupMode);
            Assert.Equal(Global.DATABASE.HANA, Global.DbType);
            Assert.False(Global.IsB1OnDemand);
            Assert.True(StartupConfig.IsFastLoad);
        }
    }
}
