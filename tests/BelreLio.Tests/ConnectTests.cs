/*
 * Connects three ways and checks the result: through the shared client, through a client restarted
 * in another language, and through the web connector. The checks cover the company database, the
 * language the add-on adopts and the result codes the web connector returns. The last two tests
 * change process-wide state: the connector in use, LanguageManager.Language and application event
 * subscriptions. Each therefore resets English and calls Client.Restore in finally, so the shared
 * client is back in place for other tests.
 */
using System;
using System.Collections.Generic;
using BelreLio.Language;
using Xunit;

namespace BelreLio.Tests
{
    public class ConnectTests
    {
        [Fact]
        public void AddOnConnectsToTheClientAndTheCompanyDatabase()
        {
            var app = Client.App;
            // Both lines go through the connector GetB1Connector returns, which must point at the
            // test company database.
            Assert.Equal("BELRELIO", B1Connector.GetB1Connector().Company.CompanyDB);
            Assert.Equal("Belrelio Demo AG", Convert.ToString(B1Connector.GetB1Connector().ExecuteScalar("SELECT TOP 1 \"CompnyName\" FROM \"OADM\"")));
        }

        [Fact]
        public void ClientStartedInGermanGivesItsLanguageAndItsChangesToTheAddOn()
        {
            var app = Client.App;
            var seen = new List<SAPbouiCOM.BoAppEventTypes>();
            // One delegate instance is kept in a variable so that exactly this handler can be
            // unsubscribed in finally.
            Global.ApplicationEventHandler handler = seen.Add;
            Global.ApplicationEvent += handler;
            try
            {
                // The client started with the extra language setting is expected to switch the
                // add-on to German.
                B1Connector german = Client.Start(Client.ConnectionString + ";Language=9");
                Assert.Equal(LanguageManager.Languages.German, LanguageManager.Language);
                // Changing the language on the started client must raise exactly one application
                // event: the language change.
                german.Application.Language = SAPbouiCOM.BoLanguages.ln_English;
                Assert.Equal(new[] { SAPbouiCOM.BoAppEventTypes.aet_LanguageChanged }, seen.ToArray());
            }
            finally
            {
                Global.ApplicationEvent -= handler;
                LanguageManager.Language = LanguageManager.Languages.English;
                Client.Restore();
            }
        }

        [Fact]
        public void WebConnectMapsTheCompanysAnswerToAConnectResult()
        {
            var app = Client.App;
            string dir = Environment.CurrentDirectory;
            var web = new WebConnector();
            try
            {
                // A wrong password gives UsrOrPwWrong and a non-empty error message. An unknown
                // database gives DBConnectionFailed, and the add-on is then expected to follow the
                // de-CH locale passed in.
                Assert.Equal((int)WebConnector.ConnectResult.UsrOrPwWrong, web.Connect("en-US", dir, "manager", "wrong", "127.0.0.1", "BELRELIO", "postgres", "", false));
                Assert.NotEqual("", web.ConnectionErrMsg);
                Assert.Equal((int)WebConnector.ConnectResult.DBConnectionFailed, web.Connect("de-CH", dir, "manager", "manager", "127.0.0.1", "NOSUCHDB", "postgres", "", false));
                Assert.Equal(LanguageManager.Languages.German, LanguageManager.Language);
                // A successful web connect clears the error message and connects the company, but
                // leaves the connector with no UI application.
                Assert.Equal((int)WebConnector.ConnectResult.OK, web.Connect("fr", dir, "manager", "manager", "127.0.0.1", "BELRELIO", "postgres", "", false));
                Assert.Equal("", web.ConnectionErrMsg);
                Assert.Equal("BELRELIO", B1Connector.GetB1Connector().Company.CompanyDB);
                Assert.Null(B1Connector.GetB1Connector().Application);
            }
            finally
            {
                LanguageManager.Language = LanguageManager.Languages.English;
                Client.Restore();
            }
        }
    }
}
