/*
 * String-to-value converters for user-table fields, with one class each for string, double, int,
 * long and DateTime. Each static Add registers a new instance with DAOUserTable.AddConverter under
 * its target type. GetObjectFromDBString then turns the database text into a boxed value, mapping
 * empty text to zero for the numeric and date types.
 */
using System;
using BelreLio.Messaging;

namespace BelreLio.DI.UserTables
{
    public class StringConverter : IDBconverter
    {
        public static void Add()
        {
            DAOUserTable.AddConverter(typeof(string), new StringConverter());
        }

        public object  GetObjectFromDBString(string s)
        {
            return s;
        }
    }
    

    public class DoubleConverter : IDBconverter
    {
        public static void Add()
        {
            DAOUserTable.AddConverter(typeof(double), new DoubleConverter());
        }

        /// <summary>
        /// Empty text gives 0.0; double.Parse uses the current culture, so "1.5" can fail or
        /// misread where the decimal separator is a comma, and malformed or null text throws.
        /// </summary>
        public object GetObjectFromDBString(string s)
        {
            if (s != "")
            {
                return double.Parse(s);
            }
            else
            {
                return 0.0;
            }
        }
    }
    
    public class IntConverter : IDBconverter
    {
        public static void Add()
        {
            DAOUserTable.AddConverter(typeof(int), new IntConverter());
        }

        /// <summary>
        /// Empty text gives 0; text beyond int range throws OverflowException, and malformed text
        /// throws FormatException.
        /// </summary>
        public object GetObjectFromDBString(string s)
        {
            if (s != "")
            {
                return int.Parse(s);
            }
            else
            {
                return 0;
            }
        }
    }

    public class LongConverter : IDBconverter
    {
        public static void Add()
        {
            DAOUserTable.AddConverter(typeof(long), new LongConverter());
        }

        public object GetObjectFromDBString(string s)
        {
            if (s != "")
            {
                return long.Parse(s);
            }
            else
            {
                return 0;
            }
        }
    }

    public class DateTimeConverter : IDBconverter
    {
        public static void Add()
        {
            DAOUserTable.AddConverter(typeof(DateTime), new DateTimeConverter());
        }

        /// <summary>
        /// Both "" and "0" give DateTime(0), which is zero ticks. Parse failures, including null
        /// input, are logged at Exception level and also return DateTime(0).
        /// </summary>
        public object GetObjectFromDBString(string s)
        {
            try{
            if (s != "" && s != "0")
            {
                return DateTime.Parse(s);
            }
            else
            {
                return new DateTime(0);
            }
            }
            catch(Exception ex)
            {
                Debug.WriteMessage("Field converter: "+ex.ToString(),Debug.DebugLevel.Exception);
               return  new DateTime(0);
            }
            
        }
    }
}
