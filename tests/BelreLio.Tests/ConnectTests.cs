using System;
using Xunit;

namespace BelreLio.Tests
{
    public class ConnectTests
    {
        [Fact]
        public void AddOnConnectsToTheClientAndTheCompanyDatabase()
        {
            var app = Client.App;
            Assert.Equal("BELRELIO", B1Connector.GetB1Connector().Company.CompanyDB);
            Assert.Equal("Belrelio Demo AG", Convert.ToString(B1Connector.GetB1Connector().ExecuteScalar("SELECT TOP 1 \"CompnyName\" FROM \"OADM\"")));
        }
    }
}
