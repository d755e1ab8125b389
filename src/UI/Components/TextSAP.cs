using System;
using System.Linq;
using BelreLio.UI.Exceptions;
using BelreLio.Messaging;

namespace BelreLio.UI.Components
{
	/// <summary>
	/// This component corresponds to the SAP edit text item type.
	/// </summary>
	internal class TextSAP : ITextEdit
	{
		#region Variables

		/// <summary>
		/// Object representing this object when added to a form.
		/// </summary>
		protected SAPbouiCOM.EditText sapEditText;
		
		/// <summary>
		/// Data bind object used when binding this edit text to a data source.
		/// </summary>
		protected DataBind dataBind;
		#endregion

		/// <summary>
		/// Create new sap text edit object.
		/// </summary>
		/// <param name="sapEditText"></param>
		public TextSAP(SAPbouiCOM.EditText sapEditText)
		{
            // All properties except DataBind read and write the live client edit text directly.
            this.sapEditText = sapEditText;
        }

		#region Implementation of ITextEdit
		/// <summary>
		/// Indicates whether the item is active or not on the form.
		/// 
		/// Setting false will inactivate this item. Setting true will call SetFocus() on the form holding this item.
		/// </summary>
		public bool Active
		{
			get { return this.sapEditText.Active; }
			set { this.sapEditText.Active = value; }
		}

		/// <summary>
		/// Choose from list alias.
		/// </summary>
		public string ChooseFromListAlias
		{
			get { return this.sapEditText.ChooseFromListAlias; }
			set {
				// A client failure is logged at exception level, then rethrown as
				// NoSuchItemException with the message prefixed. The original exception is not
				// chained.
				try
				{
					this.sapEditText.ChooseFromListAlias = value;
				}
				catch (Exception ex)
				{
					Debug.WriteMessage(ex.Message, Debug.DebugLevel.Exception);
					throw new NoSuchItemException("Wrong alias. " + ex.Message);
				}
			}
		}

		/// <summary>
		/// ChooseFromList unique identifier
		/// </summary>
		public string ChooseFromListUID
		{
			get { return this.sapEditText.ChooseFromListUID; }
			set {
				try
				{
					// This is handled the same way as the alias: logged first, then rethrown as
					// NoSuchItemException.
					this.sapEditText.ChooseFromListUID = value;
				}
				catch (Exception ex)
				{
					Debug.WriteMessage(ex.Message, Debug.DebugLevel.Exception);
					throw new NoSuchItemException("Wrong unique id. " + ex.Message);
				}
			}
		}

		/// <summary>
		/// Data bind object containing data source information.
		/// </summary>
		public DataBind DataBind
		{
			get
			{
				// The wrapper is built once on first read and then reused for every later read.
				if (this.dataBind == null)
				{
					this.dataBind = DataBind.GetFromSAPObject(this.sapEditText.DataBind);
				}
				return this.dataBind;
			}
			// A loaded item keeps the binding it was created with.
			set { throw new OperationNotAllowedException("Can not set data bind if the item is already loaded in SAP."); }
		}

		/// <summary>
		/// When set, any zeros returned from data queries are shown as blank.
		/// </summary>
		public bool SuppressZeros
		{
			get { return this.sapEditText.SuppressZeros; }
		    set { this.sapEditText.SuppressZeros = value; }
		}

		/// <summary>
		/// Tab order of this item.
		/// </summary>
		public int TabOrder
		{
			get { return this.sapEditText.TabOrder; }
			set { this.sapEditText.TabOrder = value; }
		}

		/// <summary>
		/// The text typed into the text edit
		/// </summary>
		public string Value
		{
			get { return this.sapEditText.Value; }
			// Value is the raw client value. DisplayValue below is the client's formatted String.
			set { this.sapEditText.Value = value; }
		}

        /// <summary>
        /// The text typed into the text edit formatted according to the settings.
        /// </summary>
        public string DisplayValue
        {
            get { return this.sapEditText.String; }
            set { this.sapEditText.String = value; }
        }
		#endregion
	}
}
