using System.Linq;
using BelreLio.UI.Exceptions;
using BelreLio.Messaging;

namespace BelreLio.UI.Components
{
	/// <summary>
	/// This component corresponds to the SAP edit text item type.
    /// 
    /// This subclass of text edit does not contain anything that can not be added to it from the base class ITextEdit. ExtendedTextEdit is only created in addition to this for debugging reasons.
	/// </summary>
	internal class ExtendedTextSAP : TextSAP, IExtendedTextEdit
	{
		/// <summary>
		/// Create new sap text edit object.
		/// </summary>
		/// <param name="sapEditText"></param>
		public ExtendedTextSAP(SAPbouiCOM.EditText sapEditText) : base(sapEditText) { }

        #region IExtendedTextEdit implementation
		/// <summary>
		/// Scroll bars to display when active.
		/// </summary>
		public ExtendedTextEdit.ScrollBarType ScrollBars
		{
			// Reads and writes the edit text held by the base class. No scroll bar setting is kept
			// here.
			get { return (ExtendedTextEdit.ScrollBarType)this.sapEditText.ScrollBars; }
			set { this.sapEditText.ScrollBars = (SAPbouiCOM.BoScrollBars)value; }
		}
        #endregion
	}
}
