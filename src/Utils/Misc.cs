using System;
using System.Text.RegularExpressions;
using BelreLio.Messaging;
using SAPbouiCOM;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Globalization;
using System.Threading;

namespace BelreLio.Utils
{
	/// <summary>
	/// Miscellaneous functions
	/// </summary>
	public class Misc {
		// #################################
		// set and read current culture

		static CultureInfo sapCulture = null;
		/// <summary>
		/// Both fields are static, so one cached SAP culture and one saved thread culture are
		/// shared by every thread of the add-on.
		/// </summary>
		static CultureInfo systemCulture = null;

		/// <summary>
		/// Get special SAP culture that includes special DecSep, DateSep, CurrencySymbol, ...
		/// </summary>
		/// <returns>The culture</returns>
		public static CultureInfo GetSAPCulture() {
			// Built once from the company settings table and then cached. Returns null when the
			// table has no row or reading fails. Null is not cached, so the next call queries
			// again.
			try {
				if(sapCulture != null)
					return sapCulture;

				string q = @"SELECT TOP 1 ""DecSep"",""ThousSep"",""SumDec"",""PriceDec"",""PercentDec"",""DateSep"",""DateFormat"", ""TimeFormat"", ""CurOnRight"", ""MainCurncy"" FROM ""OADM""";
				using(System.Data.Common.DbDataReader r = B1Connector.GetB1Connector().ExecuteReader(q)) {
					if(r.Read())
					{
						// InvariantCulture is read-only, but the clone is writable. Every setting
						// not taken from the table keeps its invariant value.
						sapCulture = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone();
						bool currOnRight = (r["CurOnRight"].ToString() == "Y");
						string mainCurncy = r["MainCurncy"].ToString();
						string dateSep     = r["DateSep"].ToString();
						sapCulture.NumberFormat.NumberDecimalDigits = Int32.Parse(r["SumDec"].ToString());
						sapCulture.NumberFormat.CurrencyDecimalDigits = Int32.Parse(r["PriceDec"].ToString());
						sapCulture.NumberFormat.CurrencySymbol = mainCurncy; // currency symbol
						sapCulture.NumberFormat.PercentDecimalDigits = Int32.Parse(r["PercentDec"].ToString());
						// Pattern 3 puts the symbol after the number ("n $") and 8 is its negative
						// form ("-n $"). Patterns 2 and 9 are the symbol-first forms ("$ n", "-$
						// n"). Money.Amount tests for pattern 3 to decide where the currency goes.
						if(currOnRight) {
							sapCulture.NumberFormat.CurrencyNegativePattern = 8; // Example: 1.000=>- S$,n.00
							sapCulture.NumberFormat.CurrencyPositivePattern = 3;	// Example: $,n.00=>S$ $,n.00
						}
						else {
							sapCulture.NumberFormat.CurrencyNegativePattern = 9; // Example: 1.000=>-$ S$,n.00
							sapCulture.NumberFormat.CurrencyPositivePattern = 2;	// Example: $,n.00=>$ S$,n.00
						}
						// Number, currency and percent share one decimal and one group separator,
						// so a value parses the same whichever style is used.
						sapCulture.NumberFormat.NumberDecimalSeparator = r["DecSep"].ToString();
						sapCulture.NumberFormat.NumberGroupSeparator = r["ThousSep"].ToString();
						sapCulture.NumberFormat.CurrencyDecimalSeparator = r["DecSep"].ToString();
						sapCulture.NumberFormat.CurrencyGroupSeparator = r["ThousSep"].ToString();
						sapCulture.NumberFormat.PercentDecimalSeparator = r["DecSep"].ToString();
						sapCulture.NumberFormat.PercentGroupSeparator = r["ThousSep"].ToString();
						sapCulture.DateTimeFormat.DateSeparator = dateSep;

						// TimeFormat 0 gives a 12-hour clock with AM/PM and 1 a 24-hour clock. Any
						// other value keeps the invariant "HH:mm".
						switch(r["TimeFormat"].ToString()) {
							case "0":
								sapCulture.DateTimeFormat.ShortTimePattern = @"h:mm tt";
								break;
							case "1":
								sapCulture.DateTimeFormat.ShortTimePattern = @"HH:mm";
								break;
						}

						// The date separator is written literally into each pattern. With DateSep
						// "/" and DateFormat 1, ShortDatePattern becomes "dd/MM/yyyy" and 9 March
						// 2008 prints as 09/03/2008. Codes other than 0 to 5 keep the invariant
						// patterns. Code 5 uses the month name in both patterns.
						switch(r["DateFormat"].ToString()) {
							case "0":
								sapCulture.DateTimeFormat.ShortDatePattern = @"dd.MM.yy".Replace(".", dateSep);
								sapCulture.DateTimeFormat.LongDatePattern = @"dd.MMMM.yy".Replace(".", dateSep);
								break;
							case "1":
								sapCulture.DateTimeFormat.ShortDatePattern = @"dd.MM.yyyy".Replace(".", dateSep);
								sapCulture.DateTimeFormat.LongDatePattern = @"dd.MMMM.yyyy".Replace(".", dateSep);
								break;
							case "2":
								sapCulture.DateTimeFormat.ShortDatePattern = @"MM.dd.yy".Replace(".", dateSep);
								sapCulture.DateTimeFormat.LongDatePattern = @"MMMM.dd.yy".Replace(".", dateSep);
								break;
							case "3":
								sapCulture.DateTimeFormat.ShortDatePattern = @"MM.dd.yyyy".Replace(".", dateSep);
								sapCulture.DateTimeFormat.LongDatePattern = @"MMMM.dd.yyyy".Replace(".", dateSep);
								break;
							case "4":
								sapCulture.DateTimeFormat.ShortDatePattern = @"yyyy.MM.dd".Replace(".", dateSep);
								sapCulture.DateTimeFormat.LongDatePattern = @"yyyy.MMMM.dd".Replace(".", dateSep);
								break;
							case "5":
								sapCulture.DateTimeFormat.ShortDatePattern = @"dd.MMMM.yyyy".Replace(".", dateSep);
								sapCulture.DateTimeFormat.LongDatePattern = @"dd.MMMM.yyyy".Replace(".", dateSep);
								break;
						}
					}
				}
			}
			catch(Exception exc) {
				Debug.WriteMessage(exc.Message, Debug.DebugLevel.Exception);
				// The culture was already assigned before the failing step, for example when
				// SumDec, PriceDec or PercentDec is not integer text. Clearing it stops a
				// half-configured culture from being cached.
				sapCulture = null;
			}
			return sapCulture;
		}

		/// <summary>
		/// Set current .NET thread culture (CultureInfo.CurrentCulture) to special SAP culture. Using this method information like DecSep, ThousandSep are taken from SAP database.
		/// </summary>
		/// <seealso cref="ResetCulture"/>
	    public static void SetSAPCultureAsDefault() {
			// Saves the culture that ResetCulture restores. Calls must alternate with
			// ResetCulture: a second call made first would save the SAP culture as the one to
			// restore. If GetSAPCulture returns null, the assignment below throws.
			systemCulture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = GetSAPCulture();
		}

		/// <summary>
		/// Reset the thread .NET culture (CultureInfo.CurrentCulture) to its original value. The add-on works possibly with the special SAP culture. To make it work again in the original state this method should be called before return the programm control to SAPs main thread.
		/// </summary>
		public static void ResetCulture() {
			// Only a culture saved by SetSAPCultureAsDefault is restored. Clearing it makes a
			// second call do nothing.
			if(systemCulture != null)
				Thread.CurrentThread.CurrentCulture = systemCulture;
			systemCulture = null;
		}

		// #################################
		// g e t   s t u f f   f o r m a t t e d

		/// <summary>
		/// Format a numeric value given in SAP culture using invariant culture. Example:
		/// <executable>
		/// Misc.NormalizeDecimalString("1.234,56"); // => 1234.56
		/// Misc.NormalizeDecimalString("01"); // => 1
		/// </executable>
		/// </summary>
		/// <param name="value">The number to convert</param>
		/// <returns>The converted number</returns>
		public static string NormalizeDecimalString(string value) {
			// Decimal keeps the scale of the input. With DecSep "," and ThousSep ".", "1.234,50"
			// gives "1234.50". Invalid text throws FormatException. A null SAP culture makes Parse
			// use the current thread culture.
			return Decimal.Parse(value, Misc.GetSAPCulture()).ToString(NumberFormatInfo.InvariantInfo);
		}

		/// <summary>
		/// Format a numeric value using the given culture. Example:
		/// <executable>
		/// Misc.NormalizeDecimalString("1.234,56"); // => 1234.56
		/// Misc.NormalizeDecimalString("01"); // => 1
		/// </executable> 
		/// </summary>
		/// <param name="value">The number to convert</param>
		/// <param name="culture">The culture of the number</param>
		/// <returns>The converted number</returns>
		public static string NormalizeDecimalString(string value, CultureInfo culture) {
			// The output uses the same culture and has no group separators. For a culture with ","
			// as decimal and "." as group separator, "1.234,56" gives "1234,56".
			return Decimal.Parse(value, culture).ToString(culture);
		}

		/// <summary>
		/// Format a date using method <see cref="Convert.ToDateTime">Convert.ToDateTime</see>. Use it only for the B1 datetype 'date'.
		/// <executable>Misc.NormalizedDateString("09.03.2008"); // => 20080309</executable>
		/// </summary>
		/// <param name="value">The date in string format, e.g. '09.03.2008'</param>
		/// <returns>The formated date</returns>
		public static string NormalizedDateString(string value) {
			// The input is parsed with the current thread culture, so "09.03.2008" means 9 March
			// only under a day-first culture. The time part is dropped. A null string gives
			// DateTime.MinValue, i.e. "00010101", and an empty one throws.
			return Convert.ToDateTime(value).ToString("yyyyMMdd");
		}

		/// <summary>
		/// Splits text into an amount and a currency. Each separator is inserted right after a
		/// backslash in both patterns, so it must be a single character that stays literal when
		/// escaped. With FORMAT.INVARIANT, "CHF 2,400.50" and "2,400.50 CHF" both give Amount
		/// 2400.50 and Currency "CHF".
		/// </summary>
		public static Money ConvertStringToMoney(String value, FORMAT valueFormat) {
			string regexPatternNumber = @"([\+\-]?\d{1,3}[\@THO_SEP\d{1,3}]+\@DEC_SEP\d{1,3})|([\+\-]?\d\@DEC_SEP\d{1,3})|([\+\-]?\d+)";
			string regexPatternCurrency = @"[^0-9\+\-\s\@THO_SEP\@DEC_SEP].*(?<![0-9\+\-\s\@THO_SEP\@DEC_SEP])";
			String DecSep = null;
			String ThoSep = null;

			if(valueFormat == FORMAT.SAP) {
				DecSep = GetSAPCulture().NumberFormat.CurrencyDecimalSeparator;
				ThoSep = GetSAPCulture().NumberFormat.CurrencyGroupSeparator;
			} else if(valueFormat == FORMAT.INVARIANT) {
				DecSep = CultureInfo.InvariantCulture.NumberFormat.CurrencyDecimalSeparator;
				ThoSep = CultureInfo.InvariantCulture.NumberFormat.CurrencyGroupSeparator;
			} else if(valueFormat == FORMAT.CURRENT) {
				DecSep = CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;
				ThoSep = CultureInfo.CurrentCulture.NumberFormat.CurrencyGroupSeparator;
			}

			// For a value outside FORMAT both separators stay null, so Replace removes the
			// placeholders and Amount stays 0.
			regexPatternNumber  = regexPatternNumber.Replace("@THO_SEP", ThoSep);
			regexPatternNumber  = regexPatternNumber.Replace("@DEC_SEP", DecSep);
			regexPatternCurrency = regexPatternCurrency.Replace("@THO_SEP", ThoSep);
			regexPatternCurrency = regexPatternCurrency.Replace("@DEC_SEP", DecSep);

			// A null value throws here.
			value = value.Trim();
			// The first number-like run is the amount. With no match its Value is empty and
			// decimal.Parse throws FormatException. Without a currency match, Currency is empty.
			Match mAmount = Regex.Match(value, regexPatternNumber);
			Match mCurrency = Regex.Match(value, regexPatternCurrency);

			Misc.Money returnValue = new Misc.Money();

			if(valueFormat == FORMAT.SAP) {
				returnValue.Amount = decimal.Parse(mAmount.Value, GetSAPCulture());
			} else if(valueFormat == FORMAT.INVARIANT) {
				returnValue.Amount = decimal.Parse(mAmount.Value, CultureInfo.InvariantCulture);
			} else if(valueFormat == FORMAT.CURRENT) {
				returnValue.Amount = decimal.Parse(mAmount.Value, CultureInfo.CurrentCulture);
			}

			returnValue.Currency = mCurrency.Value;
			// Amount's setter ran while Currency was still null. CurrencyAmount is overwritten
			// here with the trimmed input, and that is what the caller receives.
			returnValue.CurrencyAmount = value;

			return returnValue;
		}


		// #################################
		// m i s c e l l a n e o u s

		/// <summary>
		/// Returns true if a variable is empty, so it is NULL, DbNull or an empty string
		/// </summary>
		/// <param name="o">The variable or value</param>
		/// <returns>True if it empty, else false</returns>
		private static bool IsEmpty(object o) {
			// DBNull, null and anything whose string form is empty count as empty. Whitespace does
			// not.
			if(o is System.DBNull)
				return true;
			if(o == null)
				return true;
			if(String.IsNullOrEmpty(Convert.ToString(o)))
				return true;
			return false;
		}

		/// <summary>
		/// Multi-Line variables could have empty lines without any value. This method removes empty lines from multi-line text variables.
		/// Empty vars or null-vars are checked too and returned empty.
		/// </summary>
		/// <param name="multiLineText">The text to modify</param>
		/// <returns>A string with empty lines</returns>
		public static string RemoveEmptyRows(object multiLineText) {
			// The default collapses blank lines only. Rows of spaces and leading spaces are kept.
			return RemoveEmptyRows(multiLineText, ReplaceType.Breaks, false);
		}    

		/// <summary>
		/// Multi-Line variables could have empty lines without any value. This method removes empty lines from multi-line text variables.
		/// Empty vars or null-vars are checked too and returned empty.
		/// </summary>
		/// <param name="multiLineText">The text to modify</param>
		/// <param name="replaceType">If replaceType is default, breaks == #13#10 are used to find empty lines. Breaks and spaces (replaceType = BreaksAndSpaces) try to find empty lines in a text even if there are row breaks with spaces in the text.
		/// If removeLeadingSpaces is true, leading spaces were removed. This parameter works with breaks and spaces too.</param>
		/// <param name="removeLeadingSpaces">Remove leading spaces from all row, then remove empty lines</param>
		/// <returns>A string with empty lines</returns>
		public static string RemoveEmptyRows(object multiLineText, ReplaceType replaceType, bool removeLeadingSpaces) {
			if(IsEmpty(multiLineText))
				return "";

			string result = Convert.ToString(multiLineText);

			if(String.IsNullOrEmpty(result))
				return "";
      
			// Each Replace is one left-to-right pass that does not rescan its output, so runs
			// shrink in steps. Five CRLFs become two after the four-break pass and one after the
			// two-break pass. Only CRLF and bare CR breaks are handled, and LF-only text passes
			// unchanged.
			if(replaceType == ReplaceType.Breaks || replaceType == ReplaceType.BreaksAndSpaceBreaks) {
				result = result.Replace("\r\n" +    // break1
										"\r\n" +    // break2
										"\r\n" +    // break3
										"\r\n",     // break4
										"\r\n");    // break1
				result = result.Replace("\r\n" +    // break1
										"\r\n" +    // break2
										"\r\n",     // break3
										"\r\n");    // break1
				result = result.Replace("\r\n" +    // break1
										"\r\n",     // break2
										"\r\n");    // break1
				result = result.Replace("\r" +      // break1
										"\r" +      // break2
										"\r" +      // break3
										"\r",       // break4
										"\r");      // break1
				result = result.Replace("\r" +      // break1
										"\r" +      // break2
										"\r",       // break3
										"\r");      // break1
				result = result.Replace("\r" +      // break1
										"\r",       // break2
										"\r");      // break1
			}
			// A row holding one to four spaces between two breaks is dropped, so "a\r\n  \r\nb"
			// becomes "a\r\nb". A row of five or more spaces is kept.
			if(replaceType == ReplaceType.BreaksAndSpaceBreaks) {
				result = result.Replace("\r\n" +    // break1
										"    " +    // space x 4
										"\r\n",     // break2
										"\r\n");    // break1
				result = result.Replace("\r\n" +    // break1
										"   " +     // space x 3
										"\r\n",     // break2
										"\r\n");    // break1
				result = result.Replace("\r\n" +    // break1
										"  " +      // space x 2
										"\r\n",     // break2
										"\r\n");    // break1
				result = result.Replace("\r\n" +    // break1
										" " +       // space x 1
										"\r\n",     // break2
										"\r\n");    // break1
				result = result.Replace("\r" +      // break1
										"    " +    // space x 4
										"\r",       // break2
										"\r");      // break1
				result = result.Replace("\r" +      // break1
										"   " +     // space x 3
										"\r",       // break2
										"\r");      // break1
				result = result.Replace("\r" +      // break1
										"  " +      // space x 2
										"\r",       // break2
										"\r");      // break1
				result = result.Replace("\r" +      // break1
										" " +       // space x 1
										"\r",       // break2
										"\r");      // break1
			}
			// Leading spaces are stripped after blank rows are removed, so a row of five spaces
			// becomes an empty row that stays. Each pass strips its own count at most once per
			// row, so at most 4+3+2+1 = 10 spaces go. Eight spaces become four, then one, then
			// none. The first row has no break before it and keeps its spaces.
			if(!removeLeadingSpaces) {
				return result;
			}
			result = result.Replace("\r\n" +  // break1
									"    ",   // space x 4
									"\r\n");  // break1
			result = result.Replace("\r\n" +  // break1
									"   ",    // space x 3
									"\r\n");  // break1
			result = result.Replace("\r\n" +  // break1
									"  ",     // space x 2
									"\r\n");  // break1
			result = result.Replace("\r\n" +
									" ",      // space x 1
									"\r\n");  // break1
			result = result.Replace("\r" +    // break1
									"    ",   // space x 4 
									"\r");    // break1
			result = result.Replace("\r" +    // break1
									"   ",    // space x 3
									"\r");    // break1
			result = result.Replace("\r" +    // break1
									"  ",     // space x 2
									"\r");    // break1
			result = result.Replace("\r" +    // break1
									" ",      // space x 1
									"\r");    // break1
			return result;
		}

		/// <summary>
		/// Currency must be set before Amount for the setter to include it in CurrencyAmount.
		/// </summary>
		public class Money {
			decimal amount;
			string currencyAmount;

			public decimal Amount {
				get { return amount; }
				// Pattern 3 means the currency goes on the right, so Amount 2400.5 with DecSep ","
				// and Currency "CHF" gives "2400,5 CHF". The setter throws if the SAP culture
				// cannot be read.
				set {amount = value;
					if(Misc.GetSAPCulture().NumberFormat.CurrencyPositivePattern == 3)
						currencyAmount = amount.ToString(Misc.GetSAPCulture()) + " " + Currency;
					else
						currencyAmount = Currency + " " + amount.ToString(Misc.GetSAPCulture());
				}
			}

			public string Currency {
				get; set;
			}

			public string CurrencyAmount {
				get { return currencyAmount; }
				set { currencyAmount = value; }
			}
		}
		/// <summary>
		/// Specifies the format of the value
		/// </summary>
		public enum FORMAT : int {
			SAP = 0,	//  e.g. 2.400.000,00
			INVARIANT = 1, // e.g. 2,400,000.00
			CURRENT = 2 // format of current input, e.g. user typed 2.000 then value is 2000.00 etc...
		}
		/// <summary>
		/// Specifies how empty rows are detected
		/// </summary>
		public enum ReplaceType : int {
			Breaks = 0,	// Standard. replace empty rows
			BreaksAndSpaceBreaks = 1 // replace empty rows and rows containing only spaces
		}
	}
}
