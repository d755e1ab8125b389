/*
 * Runs SQL against the company database, using a throwaway card code, DITSQL, that is deleted
 * before and after. It checks a query converted by Hana.ConvertSqlQuery2HanaQuery. It also checks
 * how HanaConnector builds its connection string: from a prompt when the config table is empty,
 * from stored settings otherwise, and with a reported message when the database cannot be reached.
 */
using System;
using BelreLio.DBConnection;
using BelreLio.DBConnection.SwissAddOnDB;
using BelreLio.Utils;
using Xunit;

namespace BelreLio.Tests
{
    public class SqlTests
    {
        public SqlTests()
        {
            Assert.NotNull(Client.App);
        }

        [Fact]
        public void SqlRunsConvertedQueriesWithParametersOnTheCompanyDatabase()
        {
            // Deletes any DITSQL row left by an earlier run, so the insert below affects exactly
            // one row.
            SQL.ExecuteNonQuery(DITests.Command("DELETE FROM \"OCRD\" WHERE \"CardCode\" = ?", "DITSQL"));
            Assert.Equal(1, SQL.ExecuteNonQuery(DITests.Command("INSERT INTO \"OCRD\" (\"CardCode\", \"CardName\") VALUES (?, ?)", "DITSQL", "Sql Test AG")));
            Assert.Equal("Sql Test AG", SQL.ExecuteScalar(DITests.Command("SELECT \"CardName\" FROM \"OCRD\" WHERE \"CardCode\" = ?", "DITSQL")));

            // The query uses brackets, TOP, ISNULL and LEN and runs after conversion. The new card
            // has no contact, so Contact is 'none', and "Sql Test AG" has 11 characters.
            string query = Hana.ConvertSqlQuery2HanaQuery("SELECT TOP 1 [CardName], ISNULL([CntctPrsn], 'none') AS [Contact], LEN([CardName]) AS [Length] FROM [OCRD] WHERE [CardCode] = ?");
            using (var r = SQL.ExecuteReader(DITests.Command(query, "DITSQL")))
            {
                Assert.True(r.Read());
                Assert.Equal("none", r["Contact"]);
                Assert.Equal(11, Convert.ToInt32(r["Length"]));
                // TOP 1 with one matching card gives exactly one row.
                Assert.False(r.Read());
            }
            Assert.Equal(1, SQL.ExecuteNonQuery(DITests.Command("DELETE FROM \"OCRD\" WHERE \"CardCode\" = ?", "DITSQL")));
        }

        [Fact]
        public void HanaConnectorAsksOnlyWhenNoSettingsAreStoredAndSavesThem()
        {
            // Emptying the config table forces the connector to ask and to save what it gets.
            SQL.ExecuteNonQuery("DELETE FROM \"@COR_COR_GENCONF\"");
            HanaConnector.HanaConn.UpdateConnectionString();
            var stored = (GeneralConf)new GeneralConf().DAO.GetByWhereClause("")[0];
            Assert.Equal("BELRELIO", stored.HanaConnectionString.Database);
            Assert.Equal("postgres", stored.HanaConnectionString.UserID);

            // Once a stored password exists, refreshing keeps it instead of asking again.
            stored.HanaConnectionString.Password = "stored";
            stored.Save();
            HanaConnector.HanaConn.UpdateConnectionString();
            Assert.Equal("stored", HanaConnector.HanaConn.ConnectionString.Password);
        }

        [Fact]
        public void HanaConnectorReportsADatabaseItCannotReach()
        {
            var company = B1Connector.GetB1Connector().Company;
            string database = company.CompanyDB;
            try
            {
                // A database name that does not exist makes the refresh report a message. finally
                // puts the name back and refreshes again.
                company.CompanyDB = "DIT_NO_SUCH_DB";
                HanaConnector.HanaConn.UpdateConnectionString();
                Assert.StartsWith("Could not get or save the sql connection string", Client.App.LastMessage);
            }
            finally
            {
                company.CompanyDB = database;
                HanaConnector.HanaConn.UpdateConnectionString();
            }
        }
    }
}
