/*
 * Builds a printable business partner address and exposes static database helpers over the shared
 * B1Connector. GetFormattedAddress first settles the address code, falling back to the partner's
 * default bill-to or ship-to code. It then reads the address row and contact fields and loads the
 * country's address format string. It applies that format's case flags to each field and walks the
 * format's $-tokens to assemble the text. CreateQuery and the HANA branch turn named parameters
 * into positional ? markers, so parameter order must follow their order in the SQL. Every SQL
 * member forwards to B1Connector.GetB1Connector() without adding logic.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SAPbobsCOM;

namespace BelreLio.Utils
{
    /// <summary>
    /// Utilities for B1 business partners
    /// </summary>
    public class BusinessPartner
    {
        
        /// <summary>
        /// Picks both the default-address column and the CRD1 AdresType filter: BillTo reads
        /// BillToDef and matches "B", and any other value reads ShipToDef and matches "S".
        /// </summary>
        public enum AddressType
        {
            BillTo,
            ShipTo
        }

        /// <summary>
        /// Shortcut for the partner's default bill-to address: it passes an empty address code, so
        /// the lookup below fills it from OCRD.BillToDef.
        /// </summary>
        public static string GetFormattedAddress(string cardCode)
        {
            // The empty string here is what triggers the default-address lookup in the overload
            // below.
            return GetFormattedAddress(cardCode, "", AddressType.BillTo);
        }

        /// <summary>
        /// Generates a formatted address
        /// </summary>
        /// <param name="cardCode">Business Partner (OCRD.CardCode)</param>
        /// <param name="addressCode">Address identifier (CRD1.Address). Pass an empty string for Default Address</param>
        /// <param name="adrType">Address type (billing or shipping)</param>
        /// <returns></returns>
        public static string GetFormattedAddress(string cardCode, string addressCode, AddressType adrType)
        {
            string strOut = "";
            // The company version chooses the query text below and whether StreetNo and the
            // contact name columns are read; both checks use the same 880000 threshold and must
            // stay in step.
            int ver = B1Connector.GetB1Connector().Company.Version;

            // A null or empty cardCode throws a plain Exception rather than returning an empty
            // string.
            if(String.IsNullOrEmpty(cardCode))
            {
                throw (new Exception("CardCode not specified. Please enter a valid OCRD.CardCode"));
            }

            // A null address code is turned into "" so that, if OCRD has no row for the partner,
            // the address query still gets a non-null value.
            if(String.IsNullOrEmpty(addressCode))
            {
                addressCode = "";

                // Only the column name differs between the two default queries; it is aliased to
                // AdrCode so the read below works for either.
                string SQL = "SELECT \"BillToDef\" AS AdrCode FROM \"OCRD\" WHERE \"CardCode\" = @cardCode";
                if(adrType != AddressType.BillTo)
                {
                    SQL = "SELECT \"ShipToDef\" AS AdrCode FROM \"OCRD\" WHERE \"CardCode\" = @cardCode";
                }
                // CreateQuery binds cardCode as a parameter; the reader is disposed at the end of
                // the block, before the address query opens its own reader.
                using(var dr = B1Connector.GetB1Connector().ExecuteReader(CreateQuery(SQL, new[] { "@cardCode" }, new[] { cardCode })))
                {

                    if(dr.Read())
                    {
                        // A NULL default column comes back as DBNull, whose ToString gives "", so
                        // the address query then runs with an empty code.
                        addressCode = dr["AdrCode"].ToString();
                    }
                }
            }

            // One command object serves both providers; on the non-HANA path it is cast to
            // SqlCommand, so the connector must hand back a SqlCommand there.
            var command = B1Connector.GetB1Connector().CreateCommand();
            SqlCommand sqlCommand = null;

            // The contact person is joined with a LEFT JOIN on OCRD.CntctPrsn matching OCPR.Name,
            // so an address without a contact still returns a row, with empty contact fields.
            string SQLstring = @"SELECT
                                ""T2"".""Street"", ""T2"".""City"",""T2"".""ZipCode"",""T2"".""County"",""T2"".""State"",""T2"".""Block"",""T2"".""Country"",""T2"".""Address2"",""T2"".""Address3"",""T2"".""StreetNo"",""T2"".""Building"",""T1"".""FirstName"",""T1"".""MiddleName"",""T1"".""LastName"",""T1"".""Position"",""T1"".""Title""
                                FROM ""CRD1"" ""T2""
                                INNER JOIN ""OCRD"" ""T3"" ON ""T2"".""CardCode"" = ""T3"".""CardCode""
                                LEFT JOIN ""OCPR"" ""T1"" ON ""T2"".""CardCode"" = ""T1"".""CardCode"" AND ""T3"".""CntctPrsn"" = ""T1"".""Name"" 
                                WHERE ""T2"".""CardCode""=@cardCode
                                AND ""T2"".""Address""=@addressCode
                                AND ""T2"".""AdresType""=@addressType";

            // For company versions below 880000 the query leaves out StreetNo, FirstName,
            // MiddleName and LastName; the reads behind the ver >= 880000 check must not run for
            // those versions, or asking for the missing columns would fail.
            if(ver < 880000)
            {
                SQLstring = @"SELECT
                                T2.Street, T2.City,T2.ZipCode,T2.County,T2.State,T2.Block,T2.Country,T2.Address2,T2.Address3,T2.Building,T1.Position,T1.Title
                                FROM CRD1 T2
                                INNER JOIN OCRD T3 ON T2.CardCode = T3.CardCode
                                LEFT JOIN OCPR T1 ON T2.CardCode = T1.CardCode AND T3.CntctPrsn = T1.Name 
                                WHERE T2.CardCode=@cardCode
                                AND T2.Address=@addressCode
                                AND T2.AdresType=@addressType";
            }

            // HANA takes positional ? markers, so the three names are replaced in place and the
            // parameters must be added in the order the markers appear in the WHERE clause:
            // cardCode, addressCode, addressType.
            if(Global.DbType == Global.DATABASE.HANA)
            {
                SQLstring = SQLstring.Replace("@cardCode", "?");
                SQLstring = SQLstring.Replace("@addressCode", "?");
                SQLstring = SQLstring.Replace("@addressType", "?");

                command.CommandText = SQLstring;
                var p1 = B1Connector.GetB1Connector().CreateParameter("@cardCode", cardCode);
                var p2 = B1Connector.GetB1Connector().CreateParameter("@addressCode", addressCode);
                // BillTo matches CRD1 rows with AdresType "B"; any other type matches "S".
                var p3 = B1Connector.GetB1Connector().CreateParameter("@addressType", adrType == AddressType.BillTo ? "B" : "S");

                command.Parameters.Add(p1);
                command.Parameters.Add(p2);
                command.Parameters.Add(p3);
            }
            else
            {
                // The SqlClient path keeps the named @ parameters, so here values bind by name
                // rather than by position.
                sqlCommand = (SqlCommand)command;
                sqlCommand.CommandText = SQLstring;
                sqlCommand.Parameters.AddWithValue("@cardCode", cardCode);
                sqlCommand.Parameters.AddWithValue("@addressCode", addressCode);
                sqlCommand.Parameters.AddWithValue("@addressType", adrType == AddressType.BillTo ? "B" : "S");
            }

            // In the non-HANA branch sqlCommand and command are the same object, and on HANA
            // sqlCommand is null, so the ternary yields the filled command in both cases.
            using(var reader = B1Connector.GetB1Connector().ExecuteReader(Global.DbType == Global.DATABASE.MS_SQL ? sqlCommand : command))
            {
                // Only the first matching address row is used; if no row matches, the method
                // returns "".
                if(reader.Read())
                {
                    string format;
                    string countryName = "";
                    string stateName = "";
                    // Each field is converted with ToString, so NULL columns become empty strings
                    // and print nothing.
                    string street = reader["Street"].ToString();
                    string city = reader["City"].ToString();
                    string zipCode = reader["ZipCode"].ToString();
                    string county = reader["County"].ToString();
                    string state = reader["State"].ToString();
                    string country = reader["Country"].ToString();
                    string block = reader["Block"].ToString();
                    string address2 = reader["Address2"].ToString();
                    string address3 = reader["Address3"].ToString();
                    // These four stay empty unless the version check below reads them, so on older
                    // versions their format tokens print only their literal text.
                    string streetNo = "";
                    string firstName = "";
                    string middleName = "";
                    string lastName = "";

                    if(ver >= 880000)
                    {
                        streetNo = reader["StreetNo"].ToString();
                        firstName = reader["FirstName"].ToString();
                        middleName = reader["MiddleName"].ToString();
                        lastName = reader["LastName"].ToString();
                    }
                    // Building, Title and Position are selected by both queries, so they are read
                    // for every version.
                    string building = reader["Building"].ToString();
                    string title = reader["Title"].ToString();
                    string position = reader["Position"].ToString();

                    // The format is found through the country's OCRY.AddrFormat; if the country
                    // has no format row, the method returns "" even though the address was found.
                    format = "SELECT \"Format\" FROM \"OADF\" \"T0\" JOIN \"OCRY\" \"T1\" ON \"T0\".\"Code\" = \"T1\".\"AddrFormat\" WHERE \"T1\".\"Code\" = @country";

                    using(var dr = B1Connector.GetB1Connector().ExecuteReader(CreateQuery(format, new[] { "@country" }, new[] { country })))
                    {
                        if(dr.Read())
                        {
                            // The variable that held the query text now holds the country's format
                            // string from the first column.
                            format = dr[0].ToString();

                            //find state name
                            if(format.Contains("$5[D") || format.Contains("$5[UD") || format.Contains("$5[OD") || format.Contains("$5[PD"))
                            {
                                // Runs only when the format asks for the state name, through a $5
                                // flag containing D; the name is read from OCST by state code and
                                // country and stays "" if none is found.
                                string SQLs = "SELECT \"Name\" FROM \"OCST\" WHERE \"Code\" = @state AND \"Country\"=@country";

                                using(var dr2 = B1Connector.GetB1Connector().ExecuteReader(CreateQuery(SQLs, new[] { "@state", "@country" }, new[] { state, country })))
                                {
                                    if(dr2.Read())
                                    {
                                        stateName = dr2["Name"].ToString();
                                    }
                                }
                            }
                            if(format.Contains("$6[D") || format.Contains("$6[UD") || format.Contains("$6[OD") || format.Contains("$6[PD"))
                            {
                                // The same rule applies to the country: only a $6 flag containing
                                // D triggers the OCRY name lookup.
                                string SQLs = "SELECT \"Name\" FROM \"OCRY\" WHERE \"Code\" = @country";

                                using(var dr2 = B1Connector.GetB1Connector().ExecuteReader(CreateQuery(SQLs, new[] { "@country" }, new[] { country })))
                                {
                                    if(dr2.Read())
                                    {
                                        countryName = dr2["Name"].ToString();
                                    }
                                }
                            }

                            // Case flags are matched anywhere in the whole format string, so one
                            // flag changes the field everywhere it is printed. The U flags run
                            // first, then O, then P, so when a format holds more than one flag for
                            // a field the later rule wins.
                            if(format.Contains("$1[U"))
                            {
                                street = street.ToUpper();
                            }

                            if(format.Contains("$2[U"))
                            {
                                city = city.ToUpper();
                            }

                            if(format.Contains("$3[U"))
                            {
                                zipCode = zipCode.ToUpper();
                            }

                            if(format.Contains("$4[U"))
                            {
                                county = county.ToUpper();
                            }

                            // The D variant is tested first so that "$5[UD" uppercases the
                            // looked-up state name; a plain "$5[U" changes only the state code.
                            if(format.Contains("$5[UD"))
                            {
                                stateName = stateName.ToUpper();
                            }
                            else if(format.Contains("$5[U"))
                            {
                                state = state.ToUpper();
                            }

                            if(format.Contains("$6[UD"))
                            {
                                countryName = countryName.ToUpper();
                            }
                            else if(format.Contains("$6[U"))
                            {
                                country = country.ToUpper();
                            }

                            if(format.Contains("$7[U"))
                            {
                                block = block.ToUpper();
                            }

                            if(format.Contains("$8[U"))
                            {
                                address2 = address2.ToUpper();
                            }

                            if(format.Contains("$9[U"))
                            {
                                address3 = address3.ToUpper();
                            }

                            if(format.Contains("$B[U"))
                            {
                                building = building.ToUpper();
                            }

                            if(format.Contains("$T[U"))
                            {
                                streetNo = streetNo.ToUpper();
                            }

                            if(format.Contains("${FN}[U"))
                            {
                                firstName = firstName.ToUpper();
                            }

                            if(format.Contains("${MN}[U"))
                            {
                                middleName = middleName.ToUpper();
                            }

                            if(format.Contains("${LN}[U"))
                            {
                                lastName = lastName.ToUpper();
                            }

                            if(format.Contains("${TITLE}[U"))
                            {
                                title = title.ToUpper();
                            }

                            if(format.Contains("${POSITION}[U"))
                            {
                                position = position.ToUpper();
                            }

                            // O flags lowercase the whole value, so "Main Street" becomes "main
                            // street".
                            if(format.Contains("$1[O"))
                            {
                                street = street.ToLower();
                            }

                            if(format.Contains("$2[O"))
                            {
                                city = city.ToLower();
                            }

                            if(format.Contains("$3[O"))
                            {
                                zipCode = zipCode.ToLower();
                            }

                            if(format.Contains("$4[O"))
                            {
                                county = county.ToLower();
                            }

                            // As with U, the D variant changes the looked-up name and the plain
                            // flag changes the stored code.
                            if(format.Contains("$5[OD"))
                            {
                                stateName = stateName.ToLower();
                            }
                            else if(format.Contains("$5[O"))
                            {
                                state = state.ToLower();
                            }

                            if(format.Contains("$6[OD"))
                            {
                                countryName = countryName.ToLower();
                            }
                            else if(format.Contains("$6[O"))
                            {
                                country = country.ToLower();
                            }

                            if(format.Contains("$7[O"))
                            {
                                block = block.ToLower();
                            }

                            if(format.Contains("$8[O"))
                            {
                                address2 = address2.ToLower();
                            }

                            if(format.Contains("$9[O"))
                            {
                                address3 = address3.ToLower();
                            }

                            if(format.Contains("$B[O"))
                            {
                                building = building.ToLower();
                            }

                            if(format.Contains("$T[O"))
                            {
                                streetNo = streetNo.ToLower();
                            }

                            if(format.Contains("${FN}[O"))
                            {
                                firstName = firstName.ToLower();
                            }

                            if(format.Contains("${MN}[O"))
                            {
                                middleName = middleName.ToLower();
                            }

                            if(format.Contains("${LN}[O"))
                            {
                                lastName = lastName.ToLower();
                            }

                            if(format.Contains("${TITLE}[O"))
                            {
                                title = title.ToLower();
                            }

                            if(format.Contains("${POSITION}[O"))
                            {
                                position = position.ToLower();
                            }

                            // P flags make the first character upper case and the rest lower case,
                            // so "NEW YORK" becomes "New york"; the length check keeps Substring
                            // from failing on an empty value.
                            if(format.Contains("$1[P"))
                            {
                                street = street.Length > 0 ? street.Substring(0, 1).ToUpper() + street.Substring(1).ToLower() : street;
                            }

                            if(format.Contains("$2[P"))
                            {
                                city = city.Length > 0 ? city.Substring(0, 1).ToUpper() + city.Substring(1).ToLower() : city;
                            }

                            if(format.Contains("$3[P"))
                            {
                                zipCode = zipCode.Length > 0 ? zipCode.Substring(0, 1).ToUpper() + zipCode.Substring(1).ToLower() : zipCode;
                            }

                            if(format.Contains("$4[P"))
                            {
                                county = county.Length > 0 ? county.Substring(0, 1).ToUpper() + county.Substring(1).ToLower() : county;
                            }

                            if(format.Contains("$5[PD"))
                            {
                                stateName = stateName.Length > 0 ? stateName.Substring(0, 1).ToUpper() + stateName.Substring(1).ToLower() : stateName;
                            }
                            else if(format.Contains("$5[P"))
                            {
                                state = state.Length > 0 ? state.Substring(0, 1).ToUpper() + state.Substring(1).ToLower() : state;
                            }

                            if(format.Contains("$6[PD"))
                            {
                                countryName = countryName.Length > 0 ? countryName.Substring(0, 1).ToUpper() + countryName.Substring(1).ToLower() : countryName;
                            }
                            else if(format.Contains("$6[P"))
                            {
                                country = country.Length > 0 ? country.Substring(0, 1).ToUpper() + country.Substring(1).ToLower() : country;
                            }

                            if(format.Contains("$7[P"))
                            {
                                block = block.Length > 0 ? block.Substring(0, 1).ToUpper() + block.Substring(1).ToLower() : block;
                            }

                            if(format.Contains("$8[P"))
                            {
                                address2 = address2.Length > 0 ? address2.Substring(0, 1).ToUpper() + address2.Substring(1).ToLower() : address2;
                            }

                            if(format.Contains("$9[P"))
                            {
                                address3 = address3.Length > 0 ? address3.Substring(0, 1).ToUpper() + address3.Substring(1).ToLower() : address3;
                            }

                            if(format.Contains("$B[P"))
                            {
                                building = building.Length > 0 ? building.Substring(0, 1).ToUpper() + building.Substring(1).ToLower() : building;
                            }

                            if(format.Contains("$T[P"))
                            {
                                streetNo = streetNo.Length > 0 ? streetNo.Substring(0, 1).ToUpper() + streetNo.Substring(1).ToLower() : streetNo;
                            }

                            if(format.Contains("${FN}[P"))
                            {
                                firstName = firstName.Length > 0 ? firstName.Substring(0, 1).ToUpper() + firstName.Substring(1).ToLower() : firstName;
                            }

                            if(format.Contains("${MN}[P"))
                            {
                                middleName = middleName.Length > 0 ? middleName.Substring(0, 1).ToUpper() + middleName.Substring(1).ToLower() : middleName;
                            }

                            if(format.Contains("${LN}[P"))
                            {
                                lastName = lastName.Length > 0 ? lastName.Substring(0, 1).ToUpper() + lastName.Substring(1).ToLower() : lastName;
                            }

                            if(format.Contains("${TITLE}[P"))
                            {
                                title = title.Length > 0 ? title.Substring(0, 1).ToUpper() + title.Substring(1).ToLower() : title;
                            }

                            if(format.Contains("${POSITION}[P"))
                            {
                                position = position.Length > 0 ? position.Substring(0, 1).ToUpper() + position.Substring(1).ToLower() : position;
                            }

                            // Splitting on '$' gives one segment per token; each segment starts
                            // with its field marker and ends with literal text to print after the
                            // field, so "2[U], " prints the city followed by ", ".
                            string[] split = format.Split('$');

                            foreach(string s in split)
                            {
                                // Each check looks only at how the segment starts; a segment that
                                // starts with none of the markers adds nothing to the output.
                                if(s.StartsWith("1"))
                                {
                                    strOut = strOut + street + GetRest(s);
                                }

                                if(s.StartsWith("2"))
                                {
                                    strOut = strOut + city + GetRest(s);
                                }

                                if(s.StartsWith("3"))
                                {
                                    strOut = strOut + zipCode + GetRest(s);
                                }

                                if(s.StartsWith("4"))
                                {
                                    strOut = strOut + county + GetRest(s);
                                }

                                // Any D in a $5 segment selects the looked-up state name;
                                // otherwise the raw state code is printed.
                                if(s.StartsWith("5") && s.Contains("D"))
                                {
                                    strOut = strOut + stateName + GetRest(s);
                                }
                                else if(s.StartsWith("5"))
                                {
                                    strOut = strOut + state + GetRest(s);
                                }

                                // Same choice for the country: a D prints the OCRY name, and
                                // otherwise the stored country code.
                                if(s.StartsWith("6") && s.Contains("D"))
                                {
                                    strOut = strOut + countryName + GetRest(s);
                                }
                                else if(s.StartsWith("6"))
                                {
                                    strOut = strOut + country + GetRest(s);
                                }

                                if(s.StartsWith("7"))
                                {
                                    strOut = strOut + block + GetRest(s);
                                }

                                if(s.StartsWith("8"))
                                {
                                    strOut = strOut + address2 + GetRest(s);
                                }

                                if(s.StartsWith("9"))
                                {
                                    strOut = strOut + address3 + GetRest(s);
                                }

                                if(s.StartsWith("B"))
                                {
                                    strOut = strOut + building + GetRest(s);
                                }

                                if(s.StartsWith("T"))
                                {
                                    strOut = strOut + streetNo + GetRest(s);
                                }

                                // Braced markers are matched by their full name, including both
                                // braces.
                                if(s.StartsWith("{FN}"))
                                {
                                    strOut = strOut + firstName + GetRest(s);
                                }

                                if(s.StartsWith("{MN}"))
                                {
                                    strOut = strOut + middleName + GetRest(s);
                                }

                                if(s.StartsWith("{LN}"))
                                {
                                    strOut = strOut + lastName + GetRest(s);
                                }

                                if(s.StartsWith("{TITLE}"))
                                {
                                    strOut = strOut + title + GetRest(s);
                                }

                                if(s.StartsWith("{POSITION}"))
                                {
                                    strOut = strOut + position + GetRest(s);
                                }

                                // N starts a new line: "\r\n" is appended before the segment's
                                // literal text.
                                if(s.StartsWith("N"))
                                {
                                    strOut = strOut + "\r\n" + GetRest(s);
                                }

                                // L prints no field, only the literal text that follows it.
                                if(s.StartsWith("L"))
                                {
                                    strOut += GetRest(s);
                                }
                            }
                        }
                    }
                }
            }

            return strOut;
        }

        /// <summary>
        /// Builds a command for either provider from named parameters. Names and values are paired
        /// by index, so values needs at least as many entries as names. On HANA each name becomes
        /// "?", so names must be listed in the order they appear in the query.
        /// </summary>
        private static System.Data.Common.DbCommand CreateQuery(string query, string[] names, string[] values)
        {
            // The command comes from the shared connector; the loop adds the parameters to it
            // before the text is set.
            var command = B1Connector.GetB1Connector().CreateCommand();

            for(int n = 0; n < names.Length; n++)
            {
                // The provider check sits inside the loop, so every parameter follows the same
                // rule.
                if(Global.DbType == Global.DATABASE.HANA)
                {
                    query = query.Replace(names[n], "?");
                    command.Parameters.Add(B1Connector.GetB1Connector().CreateParameter(names[n], values[n]));
                }
                else
                {
                    ((SqlCommand)command).Parameters.AddWithValue(names[n], values[n]);
                }
            }

            // CommandText is set only after the loop, so the HANA "?" rewrites are included.
            command.CommandText = query;
            return command;
        }

        /// <summary>
        /// Returns the literal text of one format segment, with its field marker and bracketed
        /// flags removed.
        /// </summary>
        private static string GetRest(string s)
        {
            // A segment shorter than two characters holds only a marker, so it has no literal
            // text.
            if(String.IsNullOrEmpty(s) || s.Length < 2)
            {
                return "";
            }

            int i = 0;

            // A braced marker ends after its closing brace: for "{FN}[P] ", i becomes 4, the
            // bracket skip then moves i to 7, and " " is returned.
            if(s.Substring(i, 1) == "{")
            {
                i = s.IndexOf("}", i) + 1;
            }

            // Single-character markers such as 1 or N are skipped by moving i past their one
            // character.
            if(i == 0)
            {
                i = 1;
            }

            // The i < s.Length check stops Substring from reading past the end when the segment is
            // only a braced marker; "{LN}" gives i = 4 and returns "".
            if(i < s.Length && s.Substring(i, 1) == "[")
            {
                i = s.IndexOf("]", i) + 1;
            }

            // Returns everything after the marker and flags; "N, " gives i = 1 and returns ", ".
            return s.Substring(i, s.Length - i);
        }
    }

    /// <summary>
    /// A static front over the shared connector, so callers need not fetch it themselves; every
    /// member forwards to B1Connector.GetB1Connector().
    /// </summary>
    public class SQL
    {

        /// <summary>
        /// Returns the connector's SqlDataReader without disposing it, so the caller must dispose
        /// it.
        /// </summary>
        [Obsolete("Use ExecuteReader instead")]
        public static SqlDataReader ExecuteQuery(string SQLstring)
        {
            // Passes the raw SQL text to the connector unchanged.
            return B1Connector.GetB1Connector().ExecuteQuery(SQLstring);
        }

        [Obsolete("Use ExecuteReader instead")]
        public static SqlDataReader ExecuteQuery(SqlCommand command)
        {
            return B1Connector.GetB1Connector().ExecuteQuery(command);
        }

        /// <summary>
        /// The string overload forwards to the connector's ExecuteScalar, while the SqlCommand
        /// overload below forwards to ExecuteQueryScalar.
        /// </summary>
        [Obsolete("Use ExecuteScalar instead")]
        public static object ExecuteQueryScalar(string SQLstring)
        {
            return B1Connector.GetB1Connector().ExecuteScalar(SQLstring);
        }

        [Obsolete("Use ExecuteScalar instead")]
        public static object ExecuteQueryScalar(SqlCommand command)
        {
            return B1Connector.GetB1Connector().ExecuteQueryScalar(command);
        }

        /// <summary>
        /// Read from the connector on each access; nothing is cached here.
        /// </summary>
        public static string ConnectionString
        {
            get { return B1Connector.GetB1Connector().ConnectionString; }
        }

        public static System.Data.Common.DbProviderFactory ProviderFactory
        {
            get { return B1Connector.GetB1Connector().ProviderFactory; }
        }

        /// <summary>
        /// Forwards name and value to the connector; on HANA, GetFormattedAddress pairs such
        /// parameters with "?" markers, so the order they are added matters there.
        /// </summary>
        public static System.Data.Common.DbParameter CreateParameter(string parameterName, object value)
        {
            return B1Connector.GetB1Connector().CreateParameter(parameterName, value);
        }

        public static System.Data.Common.DbCommand CreateCommand()
        {
            // Returns a fresh command from the connector with no text; the caller sets CommandText
            // and adds parameters.
            return B1Connector.GetB1Connector().CreateCommand();
        }

        public static System.Data.Common.DbCommand CreateCommand(string query)
        {
            return B1Connector.GetB1Connector().CreateCommand(query);
        }

        public static System.Data.Common.DbConnection CreateConnection()
        {
            return B1Connector.GetB1Connector().CreateConnection();
        }

        /// <summary>
        /// The returned reader is not disposed here; callers should wrap it in using, as
        /// GetFormattedAddress does.
        /// </summary>
        public static System.Data.Common.DbDataReader ExecuteReader(System.Data.Common.DbCommand cmd)
        {
            return B1Connector.GetB1Connector().ExecuteReader(cmd);
        }

        public static System.Data.Common.DbDataReader ExecuteReader(string query)
        {
            // Runs query text with no parameters; for values, use the DbCommand overload together
            // with CreateParameter.
            return B1Connector.GetB1Connector().ExecuteReader(query);
        }

        public static object ExecuteScalar(System.Data.Common.DbCommand cmd)
        {
            return B1Connector.GetB1Connector().ExecuteScalar(cmd);
        }

        public static object ExecuteScalar(string query)
        {
            return B1Connector.GetB1Connector().ExecuteScalar(query);
        }

        /// <summary>
        /// Returns the connector's result unchanged.
        /// </summary>
        public static int ExecuteNonQuery(System.Data.Common.DbCommand cmd)
        {
            return B1Connector.GetB1Connector().ExecuteNonQuery(cmd);
        }

        public static int ExecuteNonQuery(string query)
        {
            // Forwards the query text and returns the connector's count unchanged.
            return B1Connector.GetB1Connector().ExecuteNonQuery(query);
        }
    }
}
