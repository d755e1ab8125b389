/*
 * Emulates a user datasource in memory. Values are checked or normalized by data type on
 * assignment: numeric types must match a digit pattern, dates are turned into yyyyMMdd, and other
 * types are stored as given. Each non-null assignment then raises ValueChangedEvent with the
 * stored value, which is how bound web components learn of changes. Changing the type re-assigns
 * the current value so it is checked again.
 */
using System;
using System.Text.RegularExpressions;

namespace BelreLio.UI.Components
{
    internal class UserDatasourceWeb : IUserDatasource
    {
        private UserDatasource.DataType dataType = UserDatasource.DataType.ShortText;
        private int length = 10;
        private string uniqueId = "";
        private string valueEx = "";

        /// <summary>
        /// Raised after each non-null Value assignment, including the re-assignment made by the
        /// DataSourceType setter, with the value as stored.
        /// </summary>
        public event DataBindWeb.ValueChanged ValueChangedEvent;

        public UserDatasource.DataType DataSourceType
        {
            get
            {
                return dataType;
            }
            set
            {
                // Re-assigning Value runs the checks for the new type and raises
                // ValueChangedEvent. If the checks throw, the old type is restored before the
                // exception is passed on.
                UserDatasource.DataType tempDataType = dataType;
                dataType = value;
                if (valueEx != "")
                {
                    try
                    {
                        Value = Value;
                    }
                    catch (Exception e)
                    {
                        dataType = tempDataType;
                        throw e;
                    }
                }
            }
        }

        public int Length
        {
            get
            {
                return length;
            }
            set
            {
                length = value;
            }
        }

        public string UniqueID
        {
            get
            {
                return uniqueId;
            }
            set
            {
                uniqueId = value;
            }
        }

        public string Value
        {
            get
            {
                return valueEx;
            }
            set
            {
                // Null is ignored: the value stays and no event is raised. An empty string is
                // stored without any check and does raise the event.
                if (value == null) { return; }
                if (value != "")
                {
                    // The five numeric types share one pattern check. For example, "12.5" matches
                    // and is stored unchanged, while a failed match throws ArgumentException and
                    // keeps the old value.
                    if ((DataSourceType == UserDatasource.DataType.Measure) || (DataSourceType == UserDatasource.DataType.Percent) || (DataSourceType == UserDatasource.DataType.Price) || (DataSourceType == UserDatasource.DataType.Quantity) || (DataSourceType == UserDatasource.DataType.Rate))
                    {
                        if (Regex.IsMatch(value, @"\d{1,3}\.{0,1}\d{0,3}"))
                        {
                            valueEx = value;
                        }
                        else
                        {
                            throw new ArgumentException("Data format is wrong. Check documentation for help.");
                        }
                    }
                    else if (DataSourceType == UserDatasource.DataType.Data)
                    {
                        try
                        {
                            // ':', '/' and '-' all count as '.', and empty pieces are dropped. For
                            // example, "05-03-24" and "05..03.24" both split into "05", "03",
                            // "24", read as day, month, year.
                            string[] datumTeile = value.Replace(":", ".").Replace("/", ".").Replace("-", ".").Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);

                            // A single 8-character piece is taken as already in yyyyMMdd form and
                            // stored as given.
                            if (datumTeile.Length == 1)
                            {
                                if (datumTeile[0].Length == 8)
                                {
                                    valueEx = value;
                                }
                                else if (datumTeile[0].Length <= 2)
                                {
                                    // One or two digits give a day of the current month and year.
                                    // For example, "7" becomes the 7th of this month, and a day
                                    // the month lacks throws and is reported as a format error.
                                    valueEx = new DateTime(DateTime.Now.Year, DateTime.Now.Month, int.Parse(datumTeile[0])).ToString("yyyyMMdd");
                                }
                                else
                                {
                                    // A single piece of any other length stores today's date.
                                    valueEx = DateTime.Now.ToString("yyyyMMdd");
                                }
                            }
                            // Two pieces are read as day and month in the current year. For
                            // example, "5.3" becomes the 5th of March.
                            if (datumTeile.Length == 2)
                            {
                                valueEx = new DateTime(DateTime.Now.Year, int.Parse(datumTeile[1]), int.Parse(datumTeile[0])).ToString("yyyyMMdd");
                            }
                            if (datumTeile.Length == 3)
                            {
                                // Short years are filled from the left with digits of the current
                                // year. With two digits, "24" gets the current century's first two
                                // digits. One and three digits take the first three and the first
                                // one digit.
                                string jahr = datumTeile[2];
                                if (jahr.Length == 1)
                                {
                                    jahr = DateTime.Now.ToString("yyyy").Substring(0, 3) + jahr;
                                }
                                if (jahr.Length == 2)
                                {
                                    jahr = DateTime.Now.ToString("yyyy").Substring(0, 2) + jahr;
                                }
                                if (jahr.Length == 3)
                                {
                                    jahr = DateTime.Now.ToString("yyyy").Substring(0, 1) + jahr;
                                }
                                // The value is assigned only after the DateTime is built, so a bad
                                // day, month or year leaves the previous value in place.
                                valueEx = new DateTime(int.Parse(jahr), int.Parse(datumTeile[1]), int.Parse(datumTeile[0])).ToString("yyyyMMdd");
                            }

                        }
                        catch (Exception e)
                        {
                            // Parse and range errors from the date handling surface as
                            // ArgumentException with the original message appended.
                            throw new ArgumentException("Data format is wrong. Check documentation for help. " + e.Message);
                        }
                    }
                    else
                    {
                        valueEx = value;
                    }
                }
                else
                {
                    valueEx = value;
                }
                // Fires after storing, so handlers that read Value see the normalized form, such
                // as yyyyMMdd for dates.
                if (ValueChangedEvent != null)
                {
                    ValueChangedEvent(valueEx);
                }
            }
        }
    }
}
