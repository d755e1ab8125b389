/*
 * A licence is stored in the SWA_LICENCES user table with a signature that does not verify.
 * LicenceManager must then leave the module unlicensed and report it on the status bar. The table
 * is removed before and after, so the outcome does not depend on what is installed.
 * ExecuteRefcountSafe must retry an action once after a RefCountExeption, on a new company
 * connection, and pass a second failure on. The constructors touch Client.App so the client exists
 * before any test runs.
 */
using System;
using BelreLio.DI;
using BelreLio.DI.UserTables;
using BelreLio.Utils;
using Xunit;

namespace BelreLio.Tests
{
    /// <summary>
    /// Maps the licence user table: the licence XML goes in a memo field, and the installation key
    /// in a 50-character field.
    /// </summary>
    [Tablename("SWA_LICENCES")]
    public class DitLicence : DTOUserTable
    {
        [ToPersist, FieldType(FieldTypes.Memo)]
        public string Data { get; set; }

        [ToPersist, Size(50)]
        public string SAPKey { get; set; }
    }

    public class SecurityTests
    {
        public SecurityTests()
        {
            Assert.NotNull(Client.App);
        }

        [Fact]
        public void ModulesStayUnlicencedWithoutAValidlySignedLicence()
        {
            var dao = (DAOUserTable)new DitLicence().DAO;
            // With the table removed there is no licence at all, so the first check is false.
            dao.RemoveTable();
            Assert.False(LicenceManager.IsModuleLicenced(LicenceManager.ModuleGUID.COR_CASHFLOW));

            // An enveloped XML signature whose digest and signature values do not match the
            // licence data.
            string signature = "<Signature xmlns=\"http://www.w3.org/2000/09/xmldsig#\"><SignedInfo>"
                + "<CanonicalizationMethod Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n-20010315\" />"
                + "<SignatureMethod Algorithm=\"http://www.w3.org/2000/09/xmldsig#rsa-sha1\" />"
                + "<Reference URI=\"\"><Transforms><Transform Algorithm=\"http://www.w3.org/2000/09/xmldsig#enveloped-signature\" /></Transforms>"
                + "<DigestMethod Algorithm=\"http://www.w3.org/2000/09/xmldsig#sha1\" /><DigestValue>" + Convert.ToBase64String(new byte[20]) + "</DigestValue></Reference>"
                + "</SignedInfo><SignatureValue>" + Convert.ToBase64String(new byte[128]) + "</SignatureValue></Signature>";
            new DitLicence
            {
                // The key comes from the live connector, so the licence is bound to this
                // installation.
                SAPKey = B1Connector.GetB1Connector().SAPKey,
                Data = "<licences><licence><modulename>Customize</modulename><moduleguid>COR_CUSTOMIZE</moduleguid>"
                    + "<noflicencedusers>5</noflicencedusers><validuntil>2099-12-31</validuntil></licence>" + signature + "</licences>"
            }.Save();
            try
            {
                Assert.False(LicenceManager.IsModuleLicenced(LicenceManager.ModuleGUID.COR_CUSTOMIZE));
                // The refusal is shown on the client's status bar.
                Assert.Equal("License signature is wrong. License not installed.", Client.App.StatusBar.Text);
            }
            finally
            {
                dao.RemoveTable();
            }
        }

        [Fact]
        public void RefCountErrorReleasesTheCompanyAndRetriesOnce()
        {
            var connector = B1Connector.GetB1Connector();
            var company = connector.Company;
            int calls = 0;
            try
            {
                // The first call throws and the second succeeds, so the action runs twice. The old
                // company is disconnected and replaced by a new connected one.
                Security.ExecuteRefcountSafe(() => { if (++calls == 1) throw new RefCountExeption("Ref count for this object is higher than 0"); });
                Assert.Equal(2, calls);
                Assert.NotSame(company, connector.Company);
                Assert.False(company.Connected);
                Assert.Equal("Belrelio Demo AG", connector.Company.CompanyName);

                calls = 0;
                // If the retry throws as well, the exception propagates after exactly two calls.
                Assert.Throws<RefCountExeption>(() => Security.ExecuteRefcountSafe(() => { calls++; throw new RefCountExeption("Ref count for this object is higher than 0"); }));
                Assert.Equal(2, calls);
            }
            finally
            {
                // the client's UI keeps working on the company it handed to the add-on
                company.Connect();
            }
        }
    }
}
