using System.Linq;
using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components
{
	/// <summary>
	/// This component corresponds to the SAP button item type.
	/// </summary>
	internal class ButtonWeb : IButton
	{
		#region Variables
		/// <summary>
		/// The button image file path.
		/// </summary>
		protected string image = "";

		/// <summary>
		/// Choose from list unique id.
		/// </summary>
		protected string chooseFromListUID = "";

		/// <summary>
		/// Button caption.
		/// </summary>
		protected string caption = "";
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public ButtonWeb()
		{
		}

		#region Implementation of IButton
		/// <summary>
		/// Button caption.
		/// </summary>
		public string Value
		{
            // Stored only. Nothing is rendered from here.
            get { return this.caption; }
            set { this.caption = value; }
		}

		/// <summary>
		/// Gets or sets the ChooseFromList unique ID.
		/// </summary>
		public string ChooseFromListUID
		{
			get { return this.chooseFromListUID; }
			set { this.chooseFromListUID = value; }
		}

		/// <summary>
		/// Image file path.
		/// </summary>
		public string Image
		{
            // Only the path is stored. The file is not checked or read here.
            get { return this.image; }
            set { this.image = value; }
		}

		/// <summary>
		/// Button type. In web mode the button type is always flat. In SAP mode the user interface usually reflects the nature of the item that the button is linked to, such as the Account, Date, or Quantity fields.
		/// </summary>
		protected Button.ButtonTypes buttonType;
		/// <summary>
		/// Gets or sets the type of the button.
		/// </summary>
		public Button.ButtonTypes ButtonType
		{
			// Holds the enum's default value (zero) until set. The value is stored only and does
			// not change how anything here behaves.
			get { return this.buttonType; }
			set { this.buttonType = value; }
		}

		#endregion
	}
}
