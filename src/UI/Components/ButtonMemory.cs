namespace BelreLio.UI.Components
{
	/// <summary>
	/// Keeps the button settings in memory until the button exists in the client. The texts start
	/// as empty strings, never null.
	/// </summary>
	internal class ButtonMemory : IButton
	{
		#region Variables
		protected string image = "";
		protected string chooseFromListUID = "";
		protected string caption = "";
		protected Button.ButtonTypes buttonType;
		#endregion

		public ButtonMemory()
		{
		}

		#region Implementation of IButton
		/// <summary>
		/// Button caption.
		/// </summary>
		public string Value
		{
			get { return this.caption; }
			set { this.caption = value; }
		}

		public string ChooseFromListUID
		{
			get { return this.chooseFromListUID; }
			set { this.chooseFromListUID = value; }
		}

		public string Image
		{
			get { return this.image; }
			set { this.image = value; }
		}

		/// <summary>
		/// Caption until set.
		/// </summary>
		public Button.ButtonTypes ButtonType
		{
			get { return this.buttonType; }
			set { this.buttonType = value; }
		}
		#endregion
	}
}
