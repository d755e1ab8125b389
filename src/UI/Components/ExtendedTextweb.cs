using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components
{
	/// <summary>
	/// This item type is an ExtendedTextEdit object when loaded as part of the web GUI.
	/// </summary>
	internal class ExtendedTextweb : IExtendedTextEdit
	{
		#region Variables
		/// <summary>
		/// Scrollbar type to be used when the text is entered.
		/// </summary>
		protected ExtendedTextEdit.ScrollBarType scrollBars = ExtendedTextEdit.ScrollBarType.Vertical;
		#endregion

		#region IExtendedTextEdit implementation
		/// <summary>
		/// Held only in memory, and defaults to vertical until set.
		/// </summary>
		public ExtendedTextEdit.ScrollBarType ScrollBars
		{
			get { return this.scrollBars; }
			set { this.scrollBars = value; }
		}
		#endregion
	}
}
