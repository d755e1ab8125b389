/*
 * Decides whether the current user may use a licensed module and caches the yes/no per module in a
 * static dictionary for the rest of the process. IsModuleLicenced is the entry point. On a cache
 * miss, EnableModule calls ModuleExists, which loads the licence XML from the database
 * (GetLicenceFile), checks its RSA signature, finds the module's entry and reads its seat count.
 * EnableModule then calls IsUserAuthorized to compare that count with the seats marked used in the
 * licence user table. Failures are logged and returned as false instead of being thrown, and a
 * false from either check is cached like a true one.
 */
using System;
using System.IO;
using System.Data;
using System.Collections.Generic;
using System.Security.Cryptography.Xml;
using System.Xml;
using System.Security.Cryptography;
using BelreLio.Messaging;
using System.Reflection;
using System.ComponentModel;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Data.Common;

namespace BelreLio.Utils {
    /// <summary>
    /// Validates module licences against the signed licence file.
    /// </summary>
    public class LicenceManager {
        /// <summary>
        /// Per-module results. It stays null until EnableModule first creates it, and entries are
        /// never removed, so a result, including false, holds until the process ends.
        /// </summary>
        private static Dictionary<ModuleGUID, bool> moduleList = null;

        /// <summary>
        /// ModuleExists matches the licence file by this enum's member name (moduleGuid's string
        /// form), not its number, so renaming a member changes which moduleguid element it finds.
        /// </summary>
        public enum ModuleGUID
        {
            COR_CASHFLOW = 0,
            COR_BOOKING_WIZ = 1,
            COR_ENPRISE_INTEGRATION = 2,
            COR_CUSTOMIZE = 3,
            COR_COACSRV = 4
        }

        #region Helpers
        /// <summary>
        /// Returns the first DescriptionAttribute text on the enum member, or the member's name if
        /// it has none; COR_CASHFLOW, which has no attribute, yields "COR_CASHFLOW".
        /// </summary>
        private static string GetEnumDescription(Enum value) {
            FieldInfo fi = value.GetType().GetField(value.ToString());

            DescriptionAttribute[] attributes =
                (DescriptionAttribute[])fi.GetCustomAttributes(
                typeof(DescriptionAttribute), false);

            if (attributes != null && attributes.Length > 0)
                return attributes[0].Description;
            else
                return value.ToString();
        }

        /// <summary>
        /// A cached entry is returned without touching the database; otherwise the full licence
        /// check runs once for this module.
        /// </summary>
        public static bool IsModuleLicenced(ModuleGUID moduleGuid) {
            bool returnValue = false;
            if (moduleList != null) {
                if (moduleList.ContainsKey(moduleGuid)) {
                    returnValue = moduleList[moduleGuid];
                } else {
                    // The indexer read on the next line relies on EnableModule having stored an
                    // entry for this module.
                    EnableModule(moduleGuid);
                    returnValue = moduleList[moduleGuid];
                }
            } else {
                EnableModule(moduleGuid);
                returnValue = moduleList[moduleGuid];
            }

            return returnValue;
        }

        /// <summary>
        /// Only a document signed with the private key matching this embedded public key passes. A
        /// missing or duplicated Signature element raises an exception that the catch turns into
        /// false with a status bar error.
        /// </summary>
        private static bool IsLicenceSignatureOK(XmlDocument doc) {
            try {
                RSACryptoServiceProvider RSA = new RSACryptoServiceProvider();
                RSA.FromXmlString("<RSAKeyValue><Modulus>wxxYtV8oyxUU4KheQg/qAA8PGhMPNXsCkGm/+eb/76PICYlPSFD1qx9KyBMnpaklYLsBLgI3CENxBWTFJzxYGYIXNdmdDr39aa18SkJIKDAAcOxv+TgpHeA/tNAm0Kwn7XRyFNc7NcWP+F6/4bZYOVcrz5VAZEW6BrBXevsAmjU=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>");

                XmlNodeList nodeList = doc.GetElementsByTagName("Signature");

                if (nodeList.Count <= 0) throw new CryptographicException("Verification failed: No Signature was found in the document.");

                if (nodeList.Count >= 2) throw new CryptographicException("Verification failed: More that one signature was found for the document.");

                // Once the document has been loaded and the signature node retrieved
                SignedXml signedXml = new SignedXml((XmlElement)nodeList[0]);
                // The signature element supplies both the signature value and its references, and
                // CheckSignature verifies them against the key given.
                signedXml.LoadXml((XmlElement)nodeList[0]);

                // Verify the document is valid without transforming it
                return signedXml.CheckSignature(RSA);
            } catch (Exception ex) {
                Debug.WriteMessage(ex, Debug.DebugLevel.Always);
                StatusBar.WriteError("An error occurred validating the licence signature, please contact your SAP Partner");
                return false;
            }
        }

        /// <summary>
        /// Returns the licence XML stored for this installation's SAP key, or null when no row
        /// exists, the text is not well-formed XML, or the query throws. On HANA or on-demand the
        /// data come from a user table, otherwise from a fixed table in another database.
        /// </summary>
        private static XmlDocument GetLicenceFile() {
            string stmt = null;
            // An on-demand MS SQL installation uses this user-table statement but still runs it
            // through the SqlCommand branch below.
            if(Global.DbType == Global.DATABASE.HANA || Global.IsB1OnDemand) {
                stmt = "SELECT [U_Data] FROM [@SWA_LICENCES] WHERE [U_SAPKey] = @prmSAPKey";                
            } else {
                stmt = "SELECT data FROM zenterel.dbo.licences WHERE sapkey = @prmSAPKey";
            }
            //can throw an exception anywhere
            try {
                if(Global.DbType == Global.DATABASE.MS_SQL) {
                    SqlCommand sqlCmd = new SqlCommand(stmt);
                    sqlCmd.Parameters.AddWithValue("@prmSAPKey", B1Connector.GetB1Connector().SAPKey);
                    using(SqlDataReader r = B1Connector.GetB1Connector().ExecuteQuery(sqlCmd)) {
                        if(r.Read()) {
                            try {
                                var xml = new XmlDocument();
                                // With no resolver the parser does not fetch external DTDs or
                                // entities referenced by the stored text.
                                xml.XmlResolver = null;
                                xml.LoadXml(r.GetString(0));
                                return xml;
                            } catch(Exception exc) {
                                Debug.WriteMessage("Loading licensefile from database: " + exc.Message, Debug.DebugLevel.Exception);
                            }
                        }
                    }
                } else {
                    // The bracket conversion gives quoted HANA identifiers, and the named marker
                    // becomes a positional "?" because the ODBC provider binds parameters by
                    // position. The ParameterName set below is therefore not used for matching.
                    stmt = Hana.ConvertSqlQuery2HanaQuery(stmt).Replace("@prmSAPKey", "?");

                    DbCommand cmd = B1Connector.GetB1Connector().CreateCommand();
                    cmd.CommandText = stmt;
                    DbParameter prmSAPKey = cmd.CreateParameter();
                    prmSAPKey.ParameterName = "@prmSAPKey";
                    prmSAPKey.Value = B1Connector.GetB1Connector().SAPKey;
                    cmd.Parameters.Add(prmSAPKey);

                    using(DbDataReader r = B1Connector.GetB1Connector().ExecuteReader(cmd)) {
                        if(r.Read()) {
                            try {
                                var xml = new XmlDocument();
                                xml.XmlResolver = null;
                                xml.LoadXml(r.GetString(0));
                                return xml;
                            } catch(Exception exc) {
                                Debug.WriteMessage("Loading licensefile from database: " + exc.Message, Debug.DebugLevel.Exception);
                            }
                        }
                    }

                }

            } catch(Exception exc) {
                Debug.WriteMessage("An error occurred getting the licence file from database: " + exc.Message, Debug.DebugLevel.Exception);
            }
            return null;
        }

        #endregion


        #region Validation

        /// <summary>
        /// One query returns both the number of seats marked used for the module and the current
        /// user's own flag. The result is false when used seats exceed the licensed number, even if
        /// this user holds one. For example, LicenceNum 5 with 6 used gives false, and 5 used with
        /// the user flagged 'Y' gives true.
        /// </summary>
        private static Boolean IsUserAuthorized(Module oModule, int userId) {
            try {
                DbCommand sqlQuery = B1Connector.GetB1Connector().CreateCommand();
                sqlQuery.CommandText = @"SELECT COUNT(*) AS [Assigned Licences], (SELECT [U_IsLUsed] FROM [@COR_COR_LICENCE] WHERE [U_UserId] = @P1 AND [U_ModuleGuid] = @P2) AS [Licence current user]
                            FROM [@COR_COR_LICENCE]
                            WHERE [U_ModuleGuid] = @P2 AND [U_IsLUsed] = 'Y'";

                if(Global.DbType == Global.DATABASE.HANA) {
                    sqlQuery.CommandText = Hana.ConvertSqlQuery2HanaQuery(sqlQuery.CommandText);
                }

                DbParameter sqlParam = sqlQuery.CreateParameter();
                sqlParam.ParameterName = "@P1";
                sqlParam.Value = userId;
                sqlQuery.Parameters.Add(sqlParam);

                DbParameter sqlParam2 = sqlQuery.CreateParameter();
                sqlParam2.ParameterName = "@P2";
                sqlParam2.Value = oModule.Guid;
                sqlQuery.Parameters.Add(sqlParam2);

                int assignedLicences = 0;
                bool currentUserHasLicence = false;
                using(DbDataReader r = B1Connector.GetB1Connector().ExecuteReader(sqlQuery)) {
                    // COUNT(*) always yields one row. A user with no row gets DBNull from the
                    // subselect, whose string is "", so that user is treated as unlicensed.
                    r.Read();
                    assignedLicences = Convert.ToInt32(r["Assigned Licences"]);
                    currentUserHasLicence = (r["Licence current user"].ToString() == "Y");
                }

                if(assignedLicences > oModule.LicenceNum) {
                    StatusBar.WriteError("Assigned licences (" + assignedLicences + ") are more than allwed (" + oModule.LicenceNum + ")");
                    Debug.WriteMessage("Assigned licences (" + assignedLicences + ") are more than allwed (" + oModule.LicenceNum + ") for user " + userId, Debug.DebugLevel.Always);
                    return false;
                }
                if(!currentUserHasLicence) {
                    Debug.WriteMessage("User " + userId + " is not authorized to use module " + oModule.Guid, Debug.DebugLevel.Always);
                }
                return currentUserHasLicence;
            } catch(Exception exc) {
                Debug.WriteMessage("An error occurred validating the user licence: " + exc.Message, Debug.DebugLevel.Exception);
                return false;
            }

        } // IsUserAuthorized

        /// <summary>
        /// oModule is never null on return, but its properties are filled only when the result is
        /// true. The checks run in order: file loaded, signature valid, on-demand database listed,
        /// module entry present. The first one that fails returns false.
        /// </summary>
        public static bool ModuleExists(ModuleGUID moduleGuid, out Module oModule) {
            oModule = new Module();

            try {
                XmlDocument doc = GetLicenceFile();

                if (doc == null) {
                    Debug.WriteMessage("ActivateModule: Not able to load the licence file", Debug.DebugLevel.Always);
                    return false;
                }
                if (!IsLicenceSignatureOK(doc)) {
                    StatusBar.WriteError("License signature is wrong. License not installed.");
                    Debug.WriteMessage("ActivateModule: License signature is wrong", Debug.DebugLevel.Always);
                    return false;
                }
                #region DB SERVER
                // -- BEGIN FOR On-Demand Licences with several On-Demand Configurations (one per Demo DB)
                // FIRST CHECK, ON_DEMAND Zenterel File Validation
                string baseNode = "/licences/licence";
                // On-demand installations use a different root element per database type, and the
                // file must also list the current company database in an ON_DEMAND configuration,
                // or the licence is rejected.
                if (Global.IsB1OnDemand && Global.DbType == Global.DATABASE.MS_SQL) {
                    baseNode = "/licences_ONDEMAND/licence";
                    // The XPath finds the first version 1.0 ON_DEMAND configuration, steps to its
                    // parent, then selects a configuration whose database text equals the company
                    // database name. The name is pasted into the expression as text.
                    string fullpath = "/licences_ONDEMAND/configuration[@version='1.0'][1][licenceType='ON_DEMAND'][1]/../configuration[database='@@dbName'][1]/database";
                    fullpath = fullpath.Replace("@@dbName", ((SAPbobsCOM.Company)B1Connector.GetB1Connector().Company).CompanyDB);
                    XmlNode nodeOnDemand = doc.SelectSingleNode(fullpath);
                    if (nodeOnDemand == null) {
                        Debug.WriteMessage("Licensefile is not valid [CHECK 2a].", Debug.DebugLevel.Always);
                        return false;
                    }
                } else if (Global.IsB1OnDemand && Global.DbType == Global.DATABASE.HANA) {
                    baseNode = "/licences_ONDEMAND_HANA/licence";
                    string fullpath = "/licences_ONDEMAND_HANA/configuration[@version='1.0'][1][licenceType='ON_DEMAND'][1]/../configuration[database='@@dbName'][1]/database";
                    fullpath = fullpath.Replace("@@dbName", ((SAPbobsCOM.Company)B1Connector.GetB1Connector().Company).CompanyDB);
                    XmlNode nodeOnDemand = doc.SelectSingleNode(fullpath);
                    if (nodeOnDemand == null) {
                        Debug.WriteMessage("Licensefile is not valid [CHECK 2b].", Debug.DebugLevel.Always);
                        return false;
                    }
                }
                // -- END FOR On-Demand DB server
                #endregion

                XmlNode node = doc.SelectSingleNode(baseNode + "[moduleguid='" + moduleGuid + "']");

                if(node == null) {
                    Debug.WriteMessage("Licence validation: The licence file does not contain licences for module " + moduleGuid.ToString(), Debug.DebugLevel.Always);
                    return false;
                }


                // A missing child element throws a NullReferenceException, and an unparsable count
                // or date throws a FormatException. The catch below turns either into false. The
                // date is parsed with the thread's current culture.
                oModule.Name = node.SelectSingleNode("modulename").InnerText;
                oModule.Guid = node.SelectSingleNode("moduleguid").InnerText;
                oModule.LicenceNum = Convert.ToInt32(node.SelectSingleNode("noflicencedusers").InnerText);
                oModule.DueDate = Convert.ToDateTime(node.SelectSingleNode("validuntil").InnerText);
                return true;
            } catch(Exception exc) {
                StatusBar.WriteError("An error occurred validating the licence, please contact your SAP Partner");
                Debug.WriteMessage("ActivateModule: An error occured " + exc, Debug.DebugLevel.Exception);
                return false;
            }
        }

        /// <summary>
        /// Values copied from one licence entry. Guid holds the moduleguid text that
        /// IsUserAuthorized matches against U_ModuleGuid.
        /// </summary>
        public class Module {
            public string Name { get; set; }
            public string Guid { get; set; }
            public DateTime DueDate { get; set; }
            public int LicenceNum { get; set; }
        }

        /// <summary>
        /// Stores the outcome for this module whether the licence file check or the user check
        /// fails. An exception here returns false without storing an entry.
        /// </summary>
        private static Boolean EnableModule(ModuleGUID moduleGuid) {
            try {
                Module modul = null;

                if (!ModuleExists(moduleGuid, out modul)) {
                    if (moduleList == null) {
                        moduleList = new Dictionary<ModuleGUID, bool>();
                    }
                    moduleList[moduleGuid] = false;
                    return false;
                }

                // This user id is the @P1 value, which selects the user's own licence flag.
                int currentUser = B1Connector.GetB1Connector().UserId;
                bool isUserAuthorized = IsUserAuthorized(modul, currentUser);

                if (moduleList == null) {
                    moduleList = new Dictionary<ModuleGUID, bool>();
                }
                if (isUserAuthorized) {
                    moduleList[moduleGuid] = true;
                } else {
                    moduleList[moduleGuid] = false;
                }

                return isUserAuthorized;
            } catch (Exception exc) {
                StatusBar.WriteError("An error occurred validating the licence, please contact your SAP Partner");
                Debug.WriteMessage("ActivateModule: An error occured " + exc, Debug.DebugLevel.Exception);
                return false;
            }
        }
        #endregion

    }
}
