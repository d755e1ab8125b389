using System;
using System.Data.Odbc;
using SAPbobsCOM;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Common;


namespace BelreLio.Utils {
    /// <summary>
    /// A collection of method to easaly dealing with the differences between hana and mssql databases.
    /// </summary>
    public static class Hana {
        /// <summary>
        /// converts an mssql query to a hana query
        /// </summary>
        /// <param name="mssqlQuery"> the query to transform </param>
        /// <returns> the hana database compatible query </returns>
        public static string ConvertSqlQuery2HanaQuery(string mssqlQuery) { 
            return ConvertSqlQuery2HanaQuery(mssqlQuery, Global.DbType); 
        }
        
        /// <summary>
        /// Generates a hana query base on mssql one
        /// </summary>
        /// <param name="mssqlQuery"> the original mssql query </param>
        /// <param name="dbType"> the target hana database type </param>
        /// <returns> the hana database compatible query </returns>
        public static string ConvertSqlQuery2HanaQuery(string mssqlQuery, Global.DATABASE dbType) {
            bool isHanaDb = (dbType == Global.DATABASE.HANA);
            if (string.IsNullOrEmpty(mssqlQuery) || !isHanaDb) {
                return mssqlQuery;
            }
            
            // Every rewrite below is a plain text replacement over the whole query, so it also
            // changes matching text inside string literals and identifiers.
            StringBuilder q = new StringBuilder(mssqlQuery);
            
            //attribute other brackets to double quotes
            q.Replace('[', '"', 1, q.Length - 1);
            // The bracket pass above starts at index 1, so a leading '[' survives while every ']'
            // becomes a quote. The check near the end gives that '[' a closing ']'.
            q.Replace(']', '"');

            //concatenation
            q.Replace("/**/+", "||");
            
            RegexReplace(q,  @"/\*\s*FROM\s+DUMMY\s*\*/", "FROM DUMMY");  
            
            //null replacement
            RegexReplace(q,  "ISNULL\\(", "IFNULL(");
            
            //calculate string length
            RegexReplace(q,  "LEN\\(", "LENGTH(");

            //insert a number space chars
            RegexReplace(q,  "SPACE\\(", "LPAD(\' \',");
            
            //current timestamp
            RegexReplace(q,  @"GETDATE\(\)", "CURRENT_TIMESTAMP");

            // The query cannot be empty here, because empty input returned early, so q[0] cannot
            // go out of range.
            if(q[0] == '[') {
                if(q.ToString().EndsWith("\"\""))
                    q[q.Length - 1] = ']';
                else
                    q.Append("]");
            }

            RemoveTransactionIsolationLevelReadUncommited(q);
            
            return q.ToString();
            
        }

        private static void RemoveTransactionIsolationLevelReadUncommited(StringBuilder stringBuilder) {
            // HANA encounters syntax error on the following statement, removing it from the query string
            stringBuilder.Replace("SET TRANSACTION ISOLATION LEVEL READ UNCOMMITTED", "");
        }

        /// <summary>
        /// Patterns are matched case-insensitively on a snapshot of the query. Each match's exact
        /// text is then replaced everywhere, so a repeated match finds nothing left to replace.
        /// </summary>
        private static void RegexReplace(StringBuilder q, string findPattern, string replacement) {
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(findPattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            foreach(System.Text.RegularExpressions.Match m in re.Matches(q.ToString())) {
                q.Replace(m.Value, replacement);
            }
        }

        /// <summary>
        /// creates an new DBCommand for the origin server.
        /// </summary>
        /// <returns> the DBCommand for the origin server. </returns>
        public static DbCommand GetNewDbCommand() {
            // Returns a command on a new, unopened ODBC connection with no connection string. The
            // caller must set the connection string and open the connection, and the caller owns
            // its disposal.
            string factoryName = "System.Data.Odbc";
            var f = System.Data.Common.DbProviderFactories.GetFactory(factoryName);
            var c = f.CreateConnection();
            return c.CreateCommand();
        }

        /// <summary>
        /// Splits a string ignoring line breaks
        /// </summary>
        /// <param name="str"> the string which should be 'linewrapped'. </param>
        /// <param name="maxLength"> the maximum number of chars per line. </param>
        /// <returns> An IEnumerable of the string split in maximum 'maxLength' sized substrings </returns>
        public static IEnumerable<string> SplitByLength(this string str, int maxLength) {
            // Runs lazily, so nothing, not even a null check, happens until enumeration. Line
            // breaks count as ordinary characters: "abcdefg" with 3 gives "abc", "def", "g".
            // maxLength must be positive; with 0 the loop yields empty strings without end.
            int index = 0;
            while(index < str.Length) {
                yield return str.Substring(index, Math.Min(maxLength, str.Length - index));
                index += maxLength;
            }
        }
    }
} // Namespace
