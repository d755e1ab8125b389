/*
 * Adapts a live SAPbouiCOM.UserDataSource to IUserDatasource. Type, length, ID and value are read
 * from SAP. Only the value can be changed, because the other setters throw on a loaded datasource.
 */
using System;

namespace BelreLio.UI.Components
{
    internal class UserDatasourceSAP : IUserDatasource
    {
        private SAPbouiCOM.UserDataSource sapUserDatasource;

        public UserDatasourceSAP(SAPbouiCOM.UserDataSource sapUserDatasource)
        {
            this.sapUserDatasource = sapUserDatasource;
        }

        /// <summary>
        /// Exposes the wrapped SAP datasource for callers that need the SAP object itself.
        /// </summary>
        public SAPbouiCOM.UserDataSource SAPObject
        {
            get { return sapUserDatasource; }
        }

        /// <summary>
        /// Converted by numeric value, so each UserDatasource.DataType member must have the same
        /// number as the matching SAP data type.
        /// </summary>
        public UserDatasource.DataType DataSourceType
        {
            get
            {
                return (UserDatasource.DataType)sapUserDatasource.DataType;
            }
            set
            {
                throw new Exceptions.OperationNotAllowedException("Not allowed when the datasource is already loaded in SAP.");
            }
        }

        public int Length
        {
            get
            {
                return sapUserDatasource.Length;
            }
            set
            {
                throw new Exceptions.OperationNotAllowedException("Not allowed when the datasource is already loaded in SAP.");
            }
        }

        public string UniqueID
        {
            get
            {
                return sapUserDatasource.UID;
            }
            set
            {
                throw new Exceptions.OperationNotAllowedException("Not allowed when the datasource is already loaded in SAP.");
            }
        }

        public string Value
        {
            get
            {
                return sapUserDatasource.ValueEx;
            }
            set
            {
                // Any error from SAP while setting ValueEx is rethrown as ArgumentException
                // carrying only the original message, the same type the web datasource throws for
                // a wrong format.
                try
                {
                    sapUserDatasource.ValueEx = value;
                }
                catch (Exception e)
                {
                    throw new ArgumentException(e.Message);
                }
            }
        }
    }
}
