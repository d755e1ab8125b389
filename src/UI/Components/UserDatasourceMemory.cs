/*
 * Holds user datasource settings in fields before the datasource exists in SAP, starting as
 * ShortText with length 10 and an empty ID and value. Changing the data type re-assigns the
 * current value so it is checked against the new type, and the old type is restored if that fails.
 */
using System;

namespace BelreLio.UI.Components
{
    internal class UserDatasourceMemory : IUserDatasource
    {
        private UserDatasource.DataType dataType = UserDatasource.DataType.ShortText;
        private int length = 10;
        private string uniqueId = "";
        private string valueEx = "";

        public UserDatasource.DataType DataSourceType
        {
            get
            {
                return dataType;
            }
            set
            {
                // The previous type is saved first so it can be put back if re-assigning the value
                // throws. The check runs only for a non-empty value.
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
                valueEx = value;
            }
        }
    }
}
