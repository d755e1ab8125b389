using BelreLio.UI.Exceptions;
using BelreLio.Messaging;

namespace BelreLio.UI.Components
{
	/// <summary>
	/// This component corresponds to the SAP option button item type and is combined with the item it represents to form - ItemOptionButton.
	/// 
	/// This object is used before being loaded as part of the SAP user interface.
	/// </summary>
	internal class OptionButtonMemory : IOptionButton
	{
		#region Variables
		/// <summary>
		/// Option button caption.
		/// <see cref="Value"/>
		/// </summary>
		protected string caption = "";

		/// <summary>
		/// The binding object for this option button
		/// </summary>
		protected DataBind dataBind = null;

		/// <summary>
		/// Selection state of the option button.
		/// <see cref="Selected"/>
		/// </summary>
		protected bool selected = false;

		/// <summary>
		/// Value in DB when the option box is not checked.
		/// <see cref="ValOff"/>
		/// </summary>
		protected string valOff = "N";

		/// <summary>
		/// Value in DB when the option box is checked.
		/// <see cref="ValOn"/>
		/// </summary>
		protected string valOn = "Y";
		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		public OptionButtonMemory()
		{
		}
		#region IOptionButton implementation
		/// <summary>
		/// Connect an option button with another button so that the two form a group.
		/// </summary>
		/// <param name="targetUID">The other option button to group with.</param>
		public void GroupWith(string targetUID)
		{
			// Grouping needs both buttons to exist in the client, so before loading this always
			// throws.
			throw new OperationNotAllowedException("Can not group an option button with another when the option button is not created in SAP.");
		}

		/// <summary>
		/// Data bind object containing data source information.
		/// </summary>
		public DataBind DataBind
		{
            // Null until assigned. No binding is created on demand.
            get { return this.dataBind; }
            set { this.dataBind = value; }
		}

		/// <summary>
		/// Indicates whether or not an option button is selected.
		/// </summary>
		public bool Selected
		{
            get { return this.selected; }
            set { this.selected = value; }
		}

		/// <summary>
		/// The value that is associated with the 'not checked' state of the option button. This value is stored in the database.
		/// </summary>
		public string ValOff
		{
            // Defaults to "N" until set.
            get { return this.valOff; }
            set { this.valOff = value; }
		}

		/// <summary>
		/// The value that is associated with the 'checked' state of the option button. This value is stored in the database.
		/// </summary>
		public string ValOn
		{
            // Defaults to "Y" until set.
            get { return this.valOn; }
            set { this.valOn = value; }
		}

		/// <summary>
		/// The option button text.
		/// </summary>
		public string Value
		{
            // The caption is stored only and is shown once the button is loaded.
            get { return this.caption; }
            set { this.caption = value; }
		}
		#endregion
	}
}
