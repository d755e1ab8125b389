using System.Linq;
using BelreLio.UI.Exceptions;
using BelreLio.Messaging;

namespace BelreLio.UI.Components
{
	/// <summary>
	/// This component corresponds to the SAP edit text item type and is combined with the item it represents to form - ItemText.
	/// 
	/// This object is used before being loaded as part of the SAP user interface.
	/// </summary>
	internal class TextMemory : ITextEdit
	{
		#region Variables
		/// <summary>
		/// Indicates whether the item is selectable or not on the form.
		/// </summary>
		protected bool active = false;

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
		protected DataBind dataBind = null;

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
		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public TextMemory()
		{
		}
		#endregion

		#region Implementation of ITextEdit
		/// <summary>
		/// Indicates whether the item is active or not on the form.
		/// 
		/// Setting false will inactivate this item. Setting true will call SetFocus() on the form holding this item.
		/// </summary>
		public bool Active
		{
            // A plain field before loading. No focus or form is involved.
            get { return this.active;}
		    set { this.active = value; }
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
            // Null until assigned. Unlike the client and web versions, nothing creates it on
            // demand.
            get { 
                return this.dataBind;
            }
            set {
                this.dataBind = value;
            }
        }

		/// <summary>
		/// When true, any zeros returned from data queries are shown as blank.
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
			// Starts at 0 until set.
			set { this.tabOrder = value; }
		}

		/// <summary>
		/// The text typed into the text edit
		/// </summary>
		public string Value
		{
            // Stored as given, with no formatting or data source update before loading.
            get { return this.fixedFormatText; }
            set { this.fixedFormatText = value; }
        }

        /// <summary>
        /// The text typed into the text edit formatted according to the settings.
        /// </summary>
        public string DisplayValue
        {
            // There is no formatting in memory, so DisplayValue and Value share one field in both
            // directions.
            get { return this.Value; }
            set { this.Value = value; }
        }
		#endregion
	}
}
