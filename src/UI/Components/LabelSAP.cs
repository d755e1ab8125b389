using System.Linq;
using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components
{
	/// <summary>
	/// This component corresponds to the SAP static text item type.
	/// </summary>
	internal class LabelSAP : ILabel
	{
		#region Variables
		SAPbouiCOM.StaticText sapLabel;
		#endregion

		/// <summary>
		/// Create new sap label object from the ojbect itself
		/// </summary>
		/// <param name="sapLabel"></param>
		public LabelSAP(SAPbouiCOM.StaticText sapLabel)
		{
            this.sapLabel = sapLabel;
        }

		#region Implementation of ILabel
		/// <summary>
		/// The text displayed in the static text label.
		/// </summary>
		public string Value
		{
			// The label text is the client Caption, read and written live.
			get { return this.sapLabel.Caption; }
			set { this.sapLabel.Caption = value; }
		}
		#endregion
	}
}
