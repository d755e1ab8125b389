using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components
{
	/// <summary>
	/// This component corresponds to the SAP static text item type.
	/// </summary>
	internal class LabelWeb : ILabel
	{
		#region Variables
		/// <summary>
		/// Displayed text in the webmode label.
		/// </summary>
		protected string caption = "";
		#endregion

		#region ILabel implementation
		/// <summary>
		/// Text for the label.
		/// </summary>
		public string Value
		{
            // Stored only. Nothing is rendered from here.
            get { return this.caption; }
            set { this.caption = value; }
		}
		#endregion
	}
}
