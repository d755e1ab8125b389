using System.Linq;
using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components
{
	/// <summary>
	/// This component corresponds to the SAP edit text item type.
	/// </summary>
	internal class TextWeb : ITextEdit
	{
        #region Variables
        /// <summary>
        /// Reference to the item this item is bound to.
        /// </summary>
        protected TextEdit textEdit;

        /// <summary>
		/// Choose from list alias.
		/// </summary>
		protected string chooseFromListAlias = "";

		/// <summary>
		/// ChooseFromList unique identifier
		/// </summary>
		protected string chooseFromListUID = "";

		/// <summary>
		/// Data bind object containing data source information.
		/// </summary>
		protected DataBind dataBind;

		/// <summary>
		/// When set, any zeros returned from data queries are shown as blank.
		/// </summary>
		protected bool suppressZeros = false;

		/// <summary>
		/// Tab order of this item.
		/// </summary>
		protected int tabOrder = 0;

		/// <summary>
		/// The text typed into the text edit
		/// </summary>
		protected string fixedFormatText = "";
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="textEdit">The text edit object all methods and getters/setters are bound to the methods of.</param>
		public TextWeb(TextEdit textEdit)
		{
			this.textEdit = textEdit;
			// This goes through the property so the setter links the bind to this item and
			// subscribes ValueChanged. textEdit has to be set first because the setter uses it.
			this.DataBind = DataBind.CreateNew();
		}

		void ValueChanged(string value)
		{
			// Data source changes update only the stored text and do not write back, so the Value
			// setter is not re-entered.
			this.fixedFormatText = value;
		}

		#region Implamentation of ITextEdit
		/// <summary>
		/// Indicates whether the item is active or not on the form.
		/// 
		/// Setting false will inactivate this item. Setting true will call SetFocus() on the form holding this item.
		/// </summary>
		public bool Active
		{
            get {
				// An item that is not on a form is never active.
				if (this.textEdit.Form == null)
				{
					return false;
				}
				if (!(this.textEdit.Form.ActiveItem == this.textEdit.UniqueID))
				{
					return false;
				}
				return true;
			}
            set {
				if (this.textEdit.Form == null)
				{
					// The active item is tracked on the form, so a form is required before
					// setting.
					throw new OperationNotAllowedException("You must add the item to a form before making it active.");
				}
				if (value == true)
				{
					this.textEdit.Form.ActiveItem = this.textEdit.UniqueID;
				}
				else
				{
					// The active item is cleared only when it is this one, so another item's focus
					// stays untouched.
					if (this.textEdit.Form.ActiveItem == this.textEdit.UniqueID)
					{
						this.textEdit.Form.ActiveItem = "";
					}
				}
			}
		}

		/// <summary>
		/// Choose from list alias.
		/// </summary>
		public string ChooseFromListAlias
		{
            get { return this.chooseFromListAlias; }
            set { this.chooseFromListAlias = value; }
		}

		/// <summary>
		/// ChooseFromList unique identifier
		/// </summary>
		public string ChooseFromListUID
		{
            get { return this.chooseFromListUID; }
            set { this.chooseFromListUID = value; }
		}

		/// <summary>
		/// Data bind object containing data source information.
		/// </summary>
        public DataBind DataBind
        {
            get
            {
                return this.dataBind;
            }
            set
            {
                // The value must be non-null and its InternalDataBind must be a DataBindWeb, or
                // the cast below throws. Each assignment subscribes ValueChanged on the new bind.
                this.dataBind = value;
                ((DataBindWeb)this.DataBind.InternalDataBind).Item = this.textEdit;
                ((DataBindWeb)this.DataBind.InternalDataBind).ValueChangedEvent += new DataBindWeb.ValueChanged(ValueChanged);
            }
        }

		/// <summary>
		/// When set, any zeros returned from data queries are shown as blank.
		/// </summary>
		public bool SuppressZeros
		{
            get { return this.suppressZeros; }
            set { this.suppressZeros = value; }
		}

		/// <summary>
		/// Tab order of this item.
		/// </summary>
		public int TabOrder
		{
            get { return this.tabOrder; }
            set { this.tabOrder = value; }
		}

		/// <summary>
		/// The text typed into the text edit
		/// </summary>
		public string Value
		{
            get { return this.fixedFormatText; }
            set {
                this.fixedFormatText = value;
				// When bound, the user data source named by Alias receives the value too. The item
				// must be on a form, and the alias must exist there.
				if (this.DataBind.DataBound)
				{
					textEdit.Form.UserDataSources[this.DataBind.Alias].Value = value;
				}
            }
        }

        /// <summary>
        /// The text typed into the text edit formatted according to the settings.
        /// </summary>
        public string DisplayValue
        {
            // No formatting in web mode, so this is the same as Value, including the data source
            // write.
            get { return this.Value; }
            set { this.Value = value; }
        }
        #endregion
	}
}
