/*
 * Scales SAP form layouts to the client's font size. ResizeFactor and FontHeight pick a source by
 * Global.SAPVersion: the application's FontHeight at 880000 or above, and the registry FontSize
 * value below that or whenever the first read throws. Both sources divide by a base of 10, and
 * ResizeForm multiplies sizes and positions in form XML by the result.
 */
using System;
using System.Xml;
using BelreLio.Messaging;
using SAPbouiCOM;

namespace BelreLio.Utils
{
	/// <summary>
	/// Summary description for UIScaling.
	/// </summary>
	public class UIScaling
	{
		private static double NormalFontsize = 10;
		/// <summary>
		/// Last factor computed from the registry. It starts at 1 and is left unchanged when the
		/// FontSize value is missing or empty.
		/// </summary>
		static double factor = 1;

		public static double ResizeFactor {
			get {
				try {		
					if (Global.SAPVersion >= 880000)
						return UIScaling881.Scaling;
					else 
						return UIScaling2007.Scaling;
				}
				catch (Exception) {
					return UIScaling2007.Scaling;
				}
			}
		}

		public static int FontHeight {
			get {
				try {
					if (Global.SAPVersion >= 880000)
						return UIScaling881.FontHeight;
					else
						return UIScaling2007.FontHeight;
				}
				catch (Exception) {
					return UIScaling2007.FontHeight;
				}
			}
		}
	
		#region ResizeForm

		/// <summary>
		/// Edits the given XML in place and returns the same node. Every width, height, titleHeight
		/// and cellHeight attribute is scaled and truncated, as are top and left on item elements:
		/// with factor 1.2, width 333 becomes (int)399.6 = 399. Each value must parse as an
		/// integer, or Int32.Parse throws.
		/// </summary>
		public static XmlNode ResizeForm(XmlNode xmlNode) {
			double factor = ResizeFactor;
			Debug.WriteMessage("resize factor" + factor, Debug.DebugLevel.Userdefined);


			foreach (System.Xml.XmlNode n in xmlNode.SelectNodes("//@width"))
			{
				n.Value = ((int)(Int32.Parse(n.Value) * factor)).ToString();
			}

			foreach (System.Xml.XmlNode n in xmlNode.SelectNodes("//@height"))
			{
				n.Value = ((int)(Int32.Parse(n.Value) * factor)).ToString();
			}

			foreach (System.Xml.XmlNode n in xmlNode.SelectNodes("//item/@top"))
			{
				n.Value = ((int)(Int32.Parse(n.Value) * factor)).ToString();
			}

			foreach (System.Xml.XmlNode n in xmlNode.SelectNodes("//@titleHeight"))
			{
				n.Value = ((int)(Int32.Parse(n.Value) * factor)).ToString();
			}

			foreach (System.Xml.XmlNode n in xmlNode.SelectNodes("//@cellHeight"))
			{
				n.Value = ((int)(Int32.Parse(n.Value) * factor)).ToString();
			}

			foreach (System.Xml.XmlNode n in xmlNode.SelectNodes("//item/@left"))
			{
				n.Value = ((int)(Int32.Parse(n.Value) * factor)).ToString();
			}

			return xmlNode;

		}

		#endregion

		#region get current Scaling

		class UIScaling881 
		{
			internal static double Scaling {
				get {
					// Example: a FontHeight of 12 gives 12 / 10 = 1.2.
					return Convert.ToDouble( (B1Connector.GetB1Connector().Application).FontHeight ) / NormalFontsize;		
				}
			}

			internal static int FontHeight {
				get { 
					return (B1Connector.GetB1Connector().Application).FontHeight;			
				}
			}
		}

		class UIScaling2007 {
			internal static double Scaling {
				get {
					RegistryReader rr = new RegistryReader();
					rr.MainKey = Microsoft.Win32.RegistryHive.CurrentUser;
					string sValue = rr.ReadKey( @"Software\SAP\SAP Manage\SAP Business One", "FontSize" );
					if (sValue != "" && sValue != null)
						factor = Double.Parse( sValue ) / NormalFontsize;	
				
					return factor;
				}
			}
			internal static int FontHeight {
				get {
					RegistryReader rr = new RegistryReader();
					rr.MainKey = Microsoft.Win32.RegistryHive.CurrentUser;
					string sValue = rr.ReadKey( @"Software\SAP\SAP Manage\SAP Business One", "FontSize" );
										
					// Returns -1 when FontSize is absent or empty, whereas Scaling falls back to
					// the cached factor.
					if( string.IsNullOrEmpty(sValue) )
						return -1;
					else
						return Int32.Parse( sValue );
				}
			
			}
		}

		#endregion
	}
}
