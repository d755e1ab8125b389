using System;
using System.Windows.Forms;

using Microsoft.Win32;
using BelreLio;
using BelreLio.Messaging;
using SAPbouiCOM;

namespace BelreLio.Utils
{
	/// <summary>
	/// Class for RegistryReader
	/// </summary>
	public class RegistryReader
	{

		#region properties

		/// <summary>
		/// returns or sets the main directory (like HKEY_LOCAL_MACHINE)
		/// </summary>
		/// <value>string</value>
		#region MainKey
		private Microsoft.Win32.RegistryHive mainKey;
		/// <summary>
		/// Only the three-argument ReadKey sets this. The two-argument ReadKey always opens
		/// CurrentUser.
		/// </summary>
		public Microsoft.Win32.RegistryHive MainKey
		{
			get { return mainKey; }
			set { mainKey = value; }
		}
		#endregion

		#endregion

		#region methods

		/// <summary>return a string from the registry-HK_CURRENT_USER</summary>
		/// <param name="subKey">the folder to search in</param>
		/// <param name="KeyName">the variable name</param>
		/// <returns>returns the value from the registry</returns>
		#region ReadKey
		public string ReadKey(string subKey, string KeyName) {

			// An empty machine name opens the hive on the local machine.
			RegistryKey rk = RegistryKey.OpenRemoteBaseKey(Microsoft.Win32.RegistryHive.CurrentUser, "");
			RegistryKey rksub = rk.OpenSubKey(subKey);

			// A missing subkey or value gives null. A value that is not a string fails the cast
			// and gives "".
			if (rksub == null)
				return null;

			try {
				// The name is uppercased before lookup. Registry value names are case-insensitive,
				// so any stored casing matches.
				return (String)rksub.GetValue(KeyName.ToUpper());
			}
			catch (Exception) {
				return "";
			}

		}

		/// <summary>return a string from the registry</summary>
		/// <param name="subKey">the folder to search in</param>
		/// <param name="KeyName">the variable name</param>
		/// <returns>returns the value from the registry</returns>
		public string ReadKey(Microsoft.Win32.RegistryHive mainKey, string subKey, string KeyName) {
			// This overwrites MainKey with the hive used for this read.
			this.mainKey = mainKey;

	
			RegistryKey rk = Microsoft.Win32.RegistryKey.OpenRemoteBaseKey(mainKey, "");
			RegistryKey rksub = rk.OpenSubKey(subKey);

			if (rksub == null)
				return null;

			try {
				return (String)rksub.GetValue(KeyName.ToUpper());
			}
			catch (Exception) {
				return "";
			}

		}
		#endregion

		#endregion

	}
}
