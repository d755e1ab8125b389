namespace BelreLio.UI.Components
{
	/// <summary>
	/// This component corresponds to the SAP button item type. Every property reads or writes the
	/// client button directly.
	/// </summary>
	internal class ButtonSAP : IButton
	{
		#region Variables
		SAPbouiCOM.Button sapButton;
		#endregion

		/// <summary>
		/// Create new sap button object from the object itself
		/// </summary>
		/// <param name="sapButton"></param>
		public ButtonSAP(SAPbouiCOM.Button sapButton)
		{
			this.sapButton = sapButton;
		}

		#region Implementation of IButton
		/// <summary>
		/// Button caption.
		/// </summary>
		public string Value
		{
			// The title is the client Caption.
			get { return this.sapButton.Caption; }
			set { this.sapButton.Caption = value; }
		}

		/// <summary>
		/// Gets or sets the ChooseFromList unique ID.
		/// </summary>
		public string ChooseFromListUID
		{
			get { return this.sapButton.ChooseFromListUID; }
			set { this.sapButton.ChooseFromListUID = value; }
		}

		/// <summary>
		/// Image file path.
		/// </summary>
		public string Image
		{
			get { return this.sapButton.Image; }
			set { this.sapButton.Image = value; }
		}

		/// <summary>
		/// Gets or sets the type of the button.
		/// </summary>
		public Button.ButtonTypes ButtonType
		{
			// ButtonTypes shares its numbers with BoButtonTypes.
			get { return (Button.ButtonTypes)this.sapButton.Type; }
			set { this.sapButton.Type = (SAPbouiCOM.BoButtonTypes)value; }
		}
		#endregion
	}
}
