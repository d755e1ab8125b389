using System;
using System.Xml;
using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// This class provides an object-oriented representation of a user-defined datasource object in SAP.
    /// </summary>
    public class UserDatasource : Component, IUnique, IValue
    {
        /// <summary>
        /// The data types that a user datasource can hold.
        /// </summary>
        /// <remarks>
        /// No documentation available as to what each value is for, but names should be self-explanatory.
        /// <b>Be aware when using this class as documentation may be wrong!</b>
        /// </remarks>
        public enum DataType
        {
            /// <summary>
            /// No explicit values are given, so LongNumber is 0 and each member is one higher.
            /// ToXml writes these numbers, so reordering or inserting members changes what existing
            /// XML means.
            /// </summary>
            LongNumber,
            ShortNumber,
            Quantity,
            Price,
            Rate,
            Measure,
            Sum,
            Percent,
            LongText,
            ShortText,
            Data,
        }  
   
       
        /// <summary>
        /// Set once by the constructor; the SAPObject setter uses it to decide whether to restore
        /// the earlier value.
        /// </summary>
        protected bool createdFromUid;


        /// <summary>
        /// All properties read and write through this object, which the SAPObject setter replaces.
        /// </summary>
        private IUserDatasource internalDatasource;
        internal IUserDatasource InternalDatasource { get { return internalDatasource; } }

        internal UserDatasource(bool createdFromUid)
        {
            this.createdFromUid = createdFromUid;
            // Starts with the internal object the factory returns for no SAP object, so the
            // properties have a target before a SAP object is assigned.
            this.internalDatasource = Global.Factories.UserDatasource_GetInternal(null);
        }


        /// <summary>
        /// Creates a new instance that is not connected to a SAP component yet.
        /// </summary>
        /// <returns>A component that is not connected with SAP and has an uninitialized UID property.</returns>
        /// <example>
        /// The example below shows how to create a bound datasource for a textbox.
        /// <code>
        /// [B1Event(SAPbouiCOM.BoEventTypes.et_FORM_LOAD)]
        /// public void InitializeForm(Form f, ItemEvent pVal, out bool bubbleEvent)
        /// {
        ///     bubbleEvent = true;
        /// 
        ///     #region Initiate textbox
        /// 
        ///     EditText tb = EditText.CreateNew(f);
        ///     tb.Caption = "Textbox";
        /// 
        ///     tb.Left = 5;
        ///     tb.Top = 5;
        /// 
        ///     tb.UserDatasource = UserDatasource.CreateNew();
        ///     tb.UserDatasource.DataSourceType = UserDatasource.DataType.LongText;
        ///     tb.UserDatasource.Length = 1;
        /// 
        ///     tb.Create();
        /// 
        ///     #endregion
        ///    
        /// }
        /// </code>
        /// </example>
        public static UserDatasource CreateNew()
        {
            return Global.Factories.UserDatasource_CreateNew();
        }

        /// <summary>
        /// Creates a new instance that is not connected to a SAP component yet.
        /// </summary>
        /// <param name="unqiueId">The UID of the datasource</param>
        ///<returns>A component that is not connected with SAP.</returns>
        public static UserDatasource CreateNew(string unqiueId)
        {
            return Global.Factories.UserDatasource_CreateNew(unqiueId);
        }

        /// <summary>
        /// Create a new UserDatasource component that is connected to an existing object in SAP.
        /// </summary>
        /// <param name="uniqueId">The UID of the datasource to connect with.</param>
        /// <returns>A UserDatasource component that is connected to the SAP object with the specified id.</returns>
        /// <exception cref="NoSuchItemException">Thrown if an object with the specified UID doesn't exist on the provided form.</exception>
        public static UserDatasource GetFromUID(Form form, string uniqueId)
        {
            return Global.Factories.UserDatasource_GetFromUID(form, uniqueId);
        }

        internal static UserDatasource GetFromSAPObject(SAPbouiCOM.UserDataSource source)
        {
            return Global.Factories.UserDatasource_GetFromSAPObject(source);
        }

        /// <summary>
        /// The getter casts to UserDatasourceSAP, so it throws InvalidCastException whenever the
        /// internal object is of another kind.
        /// </summary>
        internal SAPbouiCOM.UserDataSource SAPObject { get { return ((UserDatasourceSAP)internalDatasource).SAPObject; } set
        {
            // Replacing the internal object is allowed only in the thick client view; any other
            // view throws.
            if (Global.View != Global.ViewState.SAP)
            {
                throw new OperationNotAllowedException("Can not set SAP object in Web mode");
            }
            // Read from the old internal object before it is replaced, since the new one may hold
            // a different value.
            string oldVal = Value;
            internalDatasource = Global.Factories.UserDatasource_GetInternal(value);
            // The old value is written back only for instances not created from a UID, and only
            // when the old value is non-empty.
            if (!createdFromUid && oldVal != "")
            {
                Value = oldVal;
            }}   
        }


        /// <summary>
        /// Represents the Data Type of the data source specified by the DST_* constant.
        /// </summary>
        public DataType DataSourceType
        {
            get
            {
                return internalDatasource.DataSourceType;
            }
            set
            { 
                internalDatasource.DataSourceType = value;
            }
        }

        /// <summary>
        /// Represents the length of data source.
        /// </summary>
        public int Length
        {
            get { return internalDatasource.Length; }
            set { internalDatasource.Length = value; }
        }

        /// <summary>
        /// Represents the unique identifier of the data source.
        /// </summary>
        public string UniqueID
        {
            get { return internalDatasource.UniqueID; }
            set { internalDatasource.UniqueID = value; }
        }

        /// <summary>
        /// Represents the value of the data source. 
        /// </summary>
        public string Value
        {
            get
            {
                return internalDatasource.Value;
            }
            set
            {
                internalDatasource.Value = value;
            }
        }

        internal override void ToXml(XmlNode parentNode, XmlDocument xdoc)
        {
            XmlNode cell = xdoc.CreateElement("datasource");
            parentNode.AppendChild(cell);

            XmlAttribute xatt = xdoc.CreateAttribute("uid");
            xatt.Value = UniqueID;
            cell.Attributes.Append(xatt);

            xatt = xdoc.CreateAttribute("type");
            // Written as the enum's number, for example 9 for ShortText; FromXml parses this
            // number back.
            xatt.Value = ((int)DataSourceType).ToString();
            cell.Attributes.Append(xatt);

            xatt = xdoc.CreateAttribute("size");
            xatt.Value = Length.ToString();
            cell.Attributes.Append(xatt);
        }

        internal override void ToFrameworkXml(XmlNode parentNode)
        {
            XmlDocument xdoc = parentNode.OwnerDocument;
            XmlNode cell = xdoc.CreateElement("userdatasource");
            parentNode.AppendChild(cell);

            XmlAttribute xatt = xdoc.CreateAttribute("uid");
            xatt.Value = UniqueID;
            cell.Attributes.Append(xatt);

            xatt = xdoc.CreateAttribute("type");
            // Written as the enum name, for example ShortText, unlike the number written by ToXml.
            xatt.Value = this.DataSourceType.ToString();
            cell.Attributes.Append(xatt);

            xatt = xdoc.CreateAttribute("size");
            xatt.Value = Length.ToString();
            cell.Attributes.Append(xatt);

            xatt = xdoc.CreateAttribute("value");
            xatt.Value = Value;
            cell.Attributes.Append(xatt);
        }

        internal void FromXml(XmlNode node)
        {

            // Each attribute is optional; a missing one leaves the current property unchanged.
            if (node.Attributes["uid"] != null)
                UniqueID = node.Attributes["uid"].Value;

            if (node.Attributes["type"] != null)
            {
                try
                {
                    // Any parsed number is cast without a range check, so a value with no named
                    // member is accepted. A name such as ShortText fails here with
                    // FormatException.
                    DataSourceType = (DataType)int.Parse(node.Attributes["type"].Value);
                }
                catch(FormatException)
                {
                    // Only FormatException is rewrapped; an out-of-range number from int.Parse
                    // still raises OverflowException.
                    throw new FormatException("The type attribute has a wrong number format");
                }
            }

            if (node.Attributes["size"] != null)
            {
                try
                {
                    Length = int.Parse(node.Attributes["size"].Value);
                }
                catch (FormatException)
                {
                    throw new FormatException("The size attribute has a wrong number format");
                }
            }
        }
    }
}
