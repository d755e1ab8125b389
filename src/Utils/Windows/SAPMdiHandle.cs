/*
 * Locates the MDI client windows of the running SAP Business One client. SAPProcessFinder picks
 * the client process: first the parent of the current process, otherwise by matching the main
 * window title against the desktop title. Search enumerates child windows under that main window,
 * or under a window found by title, and WindowEnumProc collects each child of class
 * TMMDIClientClass. GetDimensions and GetChildHandles work on the collected handles.
 */
using System;
using System.Collections.Generic;
using BelreLio.Messaging;
using SAPbouiCOM;
using System.Text;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Debug = BelreLio.Messaging.Debug;

namespace BelreLio.Utils.Windows
{
	/// <summary>
	/// Finds SAP-Handles
	/// </summary>
	public class SAPMdiHandles
	{
		/* const */		// from winuser.h
		protected const Int32  WM_SETREDRAW = 0x000B;
		protected const Int32  WM_PAINT = 0x000F;

		/// <summary>
		/// Supplies the process whose MainWindowHandle Search enumerates. It is set once by the
		/// constructor.
		/// </summary>
		SAPProcessFinder sapFinder;

		#region DLL-Imports
		[DllImport("user32.dll")]
		protected static extern Int32 EnumChildWindows(IntPtr hwnd, WindowEnumDelegate del, Int32 lParam);

		[DllImport("User32.Dll")]
		protected static extern void GetClassName( int h, System.Text.StringBuilder s, int nMaxCount); 

		protected delegate bool WindowEnumDelegate( IntPtr hwnd, Int32 lParam );
		
		[DllImport("user32.dll", EntryPoint = "GetWindowTextW", CharSet = CharSet.Unicode, SetLastError = true)]
		protected static extern Int32 GetWindowText ( IntPtr hWnd, StringBuilder lpString, Int32 nMaxCount); 
		
		[DllImport("user32.dll", EntryPoint = "GetWindowTextLengthW", CharSet = CharSet.Unicode, SetLastError = true)]
		protected static extern Int32 GetWindowTextLength ( IntPtr hWnd );

		[DllImport("user32.dll")]
		protected static extern IntPtr SendMessage( IntPtr hWnd, UInt32 Msg, UIntPtr wParam, IntPtr lParam );

		[DllImport("user32.dll")]
		protected static extern Int32 GetWindowRect( Int32 hwnd, ref Rectangle rc ); 
		#endregion
		#region methods

		#region GetWindowsList
		/// <summary>
		/// Rebuilt by each GetWindowsList call. It maps top-level window handles to titles that
		/// contain the B1 desktop title.
		/// </summary>
		private static Dictionary<System.IntPtr, string> mWindowList;

		private delegate bool EnumDelegate(IntPtr hWnd, int lParam);

		[DllImport("user32.dll", EntryPoint = "FindWindowW", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern int FindWindow(string lpClassName, string lpWindowName);
		[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern bool EnumDesktopWindows(IntPtr hDesktop, EnumDelegate lpEnumCallbackFunction, IntPtr lParam);

		protected static SAPMdiHandles windowMdiHandle = null;

		/// <summary>
		/// Builds the shared instance lazily. The process lookup and Search run only on the first
		/// access, and later calls return the handles found then.
		/// </summary>
		public static SAPMdiHandles MdiWindow {
			get {
				if (windowMdiHandle == null) {
					SAPProcessFinder pf = new SAPProcessFinder();
					windowMdiHandle = new SAPMdiHandles(pf);
					windowMdiHandle.Search();
				}

				return windowMdiHandle;
			}
		}

		/// <summary>
		/// Callback for EnumDesktopWindows, where returning true continues enumeration. The desktop
		/// title is fetched again for each window, and a window matches if its title contains that
		/// text anywhere.
		/// </summary>
		static private bool EnumWindowsProc(IntPtr hWnd, int lParam)
		{

			string title = GetText(hWnd);
			string b1Title = (B1Connector.GetB1Connector().Application).Desktop.Title;
			if (title.Contains(b1Title))
			{
				mWindowList.Add(hWnd, title);
			}

			return true;
		}

		static private void GetWindowsList()
		{
			mWindowList = new Dictionary<IntPtr, string>();

			EnumDelegate myCallBack = new EnumDelegate(EnumWindowsProc);
			IntPtr desktop = IntPtr.Zero;
			// 0 gets the entire desktop

			EnumDesktopWindows(desktop, myCallBack, IntPtr.Zero);
		}
		#endregion
	
	
		#region Search

		///<summary>
		/// Searches all Mdi-Handles
		///</summary>
		internal virtual void Search()
		{
			try
			{
				string searchString = null;
				IntPtr windowHandle = IntPtr.Zero;
				WindowEnumDelegate myCallBack = new WindowEnumDelegate(WindowEnumProc);

				// At SAPVersion 900000 or above a failure here is only logged, so the checks below
				// still run. Exceptions anywhere else reach the outer catch, which logs and
				// rethrows them.
				if (Global.SAPVersion >= 900000)
				{
					try
					{
						EnumChildWindows(sapFinder.SAPProcess.MainWindowHandle, myCallBack, 0);
					}
					catch (Exception ex)
					{
						Debug.WriteMessage("The main attempt to retrieve the window handler failed: " + ex, Debug.DebugLevel.Exception);
					}
				}
				else
					EnumChildWindows(sapFinder.SAPProcess.MainWindowHandle, myCallBack, 0);
				
				// If the main window handle is nonzero and has a title, its children are
				// enumerated and Search returns, skipping the title-based fallbacks.
				if (Global.SAPVersion >= 900000)
				{
					IntPtr mainWindowHandle = sapFinder.SAPProcess.MainWindowHandle;
					if (sapFinder.SAPProcess.MainWindowHandle != IntPtr.Zero && GetText(sapFinder.SAPProcess.MainWindowHandle) != "")
					{
						EnumChildWindows(sapFinder.SAPProcess.MainWindowHandle, myCallBack, 0);
						return;
					}
				}

				if (GetText(sapFinder.SAPProcess.MainWindowHandle) != "")
					EnumChildWindows(sapFinder.SAPProcess.MainWindowHandle, myCallBack, 0);
				else
				{
					// When the main window has no title, the top-level window whose title exactly
					// equals the desktop title is used instead.
					searchString = (B1Connector.GetB1Connector().Application).Desktop.Title;
					windowHandle = (IntPtr)FindWindow(null, searchString); 

					if (windowHandle != IntPtr.Zero)
					{
						EnumChildWindows(windowHandle, myCallBack, 0);
						Debug.WriteMessage("Framework detected a wrong window handler. The new windows handler is: " + windowHandle.ToString(), Debug.DebugLevel.Always);
					}
					else
					{
						GetWindowsList();
						if (mWindowList.Count == 0)
						{
							Debug.WriteMessage("Framework was not able to detect any SAP form", Debug.DebugLevel.Exception);
						}
						else
						{
							// Only the first entry in dictionary order is enumerated, because the
							// loop returns after one pass.
							foreach (KeyValuePair<IntPtr, string> window in mWindowList)
							{
								windowHandle = window.Key;
								Debug.WriteMessage("Framework detected a zero window handler. The new windows handler is: " + windowHandle.ToString(), Debug.DebugLevel.Always);
								EnumChildWindows(windowHandle, myCallBack, 0);
								return;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Debug.WriteMessage("Framework SAPMdiHandler.Search exception: " + ex.ToString(), Debug.DebugLevel.Exception);
				throw ex;
			}
		}

		/// <summary>
		/// delegate
		/// </summary>
		/// <param name="hwnd">handle</param>
		/// <param name="lParam">0</param>
		/// <returns>bool</returns>
		protected virtual bool WindowEnumProc( IntPtr hwnd, Int32 lParam ) {
			// Reads the class name into a 50-character buffer. A child is appended to mdiHandles
			// only when its class is exactly TMMDIClientClass.
			StringBuilder className = new StringBuilder(50);
			GetClassName(hwnd.ToInt32(), className, className.Capacity);
			
			if (className.ToString() == "TMMDIClientClass")
				mdiHandles.Add(hwnd);
			
			return true;
		}
		#endregion
				
		#region Constructor
		/// <summary>
		/// WindowEnumProc appends to this list and nothing clears it, so every enumeration during
		/// Search adds to the same list. Hwnds hands out this same list.
		/// </summary>
		List<IntPtr> mdiHandles = new List<IntPtr>();	
		System.Drawing.Rectangle mdiRect = new System.Drawing.Rectangle();
		
		internal SAPMdiHandles( SAPProcessFinder sapFinder )
		{
			this.sapFinder = sapFinder;
		}
		#endregion
		#endregion

		#region properties
		/// <summary>
		/// Returns the Window-Handles
		/// </summary>
		public virtual List<IntPtr> Hwnds {
			get { return this.mdiHandles; }
		}
		#endregion

		#region methods
		/// <summary>
		/// returns the heigths and witdhs in a Rectangle
		/// </summary>
		/// <param name="hwnd"></param>
		/// <returns>System.Drawing.Rectangle</returns>
		public virtual System.Drawing.Rectangle GetDimensions( IntPtr hwnd ) {
			// GetWindowRect writes left, top, right and bottom into X, Y, Width and Height, and
			// the next two lines turn edges into sizes: left 100 and right 900 give a Width of
			// 800. The returned struct is a copy of the reused mdiRect field.
			SAPMdiHandles.GetWindowRect( hwnd.ToInt32(), ref mdiRect ); 
			mdiRect.Width -= mdiRect.X;
			mdiRect.Height -= mdiRect.Y;
			return mdiRect;
		}

		/// <summary>
		/// Retrieves all Child-Handles
		/// </summary>
		public virtual Dictionary<IntPtr, string> GetChildHandles() {
			WindowEnumDelegate myCB = null;
			Dictionary<IntPtr, string> childs = new Dictionary<IntPtr, string>();

			// Children of all MDI handles go into one dictionary through one shared callback. A
			// handle seen twice keeps the last title read, because the indexer overwrites instead
			// of throwing.
			foreach (IntPtr hwnd in mdiHandles) {
				WindowEnumDelegate myCallBack = new WindowEnumDelegate( WindowEnumProc );
				if (myCB == null)
					myCB = new WindowEnumDelegate(delegate(IntPtr hwnd2, Int32 lParam) {
								childs[hwnd2] = GetText(hwnd2);
								return true;
							});

				EnumChildWindows( hwnd, myCB, 0);
			}

			return childs;
		}

		/// <summary>
		/// Retrieves all Child-Handles from an Handle
		/// </summary>
		public virtual Dictionary<IntPtr, string> GetChildHandles(IntPtr _hwnd)
		{
			Dictionary<IntPtr, string> childs = new Dictionary<IntPtr, string>();

			WindowEnumDelegate myCallBack = new WindowEnumDelegate(WindowEnumProc);
			EnumChildWindows(_hwnd, delegate(IntPtr hwnd2, Int32 lParam) {
				childs[hwnd2] = GetText(hwnd2);
				return true;
			}, 0);

			return childs;
		}

		#region GetText
		/// <summary>
		/// get the text from a windows handle
		/// </summary>
		/// <param name="hWnd">handle</param>
		/// <returns>string</returns>
		protected static String GetText ( IntPtr hWnd)
		{
			// A zero length returns "" without reading. The buffer gets one extra slot because the
			// count passed to GetWindowText includes the terminating null.
			int length = GetWindowTextLength( hWnd );
			if (length == 0)
				return "";

			StringBuilder sb = new StringBuilder( length + 1 );
			GetWindowText( hWnd, sb, sb.Capacity );
			return sb.ToString();
		}
		#endregion

		#endregion
	}

	#region ProcessFinder

	/// <summary>
	/// Chooses the SAP client process once, in its constructor. SAPProcess holds whatever
	/// SearchProcess chose and can be null.
	/// </summary>
	internal class SAPProcessFinder
	{
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct ProcessEntry32
		{
			public UInt32 dwSize;
			public UInt32 cntUsage;
			public UInt32 th32ProcessID;
			public IntPtr th32DefaultHeapID;
			public UInt32 th32ModuleID;
			public UInt32 cntThreads;
			public UInt32 th32ParentProcessID;
			public Int32 pcPriClassBase;
			public UInt32 dwFlags;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
			public String szExeFile;
		}
		[DllImport("KERNEL32.dll")]
		public static extern Int32 CreateToolhelp32Snapshot(uint flags, uint processid);

		[DllImport("KERNEL32.DLL")]
		public static extern int CloseHandle(int handle);
		[DllImport("KERNEL32.DLL")]
		public static extern int Process32Next(int handle, ref ProcessEntry32 pe);

		public SAPProcessFinder()
		{
			SearchProcess();
		}

		public bool SearchProcess()
		{
			// The process list is taken before the parent lookup. When FindParentProcess returns
			// without throwing, its result is used as is and the method returns true. The title
			// scan runs only after a logged exception.
			Process[] processlist = Process.GetProcesses();
			Process parentProcess = null;
			process = null;

			try
			{
				parentProcess = FindParentProcess();
				process = parentProcess;
				return true;
			}
			catch (Exception ex)
			{
				Debug.WriteMessage("Find parent process: " + ex.Message, Debug.DebugLevel.Exception);
			}


			// Fallback: takes the first process whose MainWindowTitle exactly equals the desktop
			// title. The return value reports whether one was found.
			string b1Title = (B1Connector.GetB1Connector().Application).Desktop.Title;
			foreach (Process process in processlist)
			{
				if (process.MainWindowTitle == b1Title)
				{
					if (parentProcess == null || process.Id == parentProcess.Id)
					{
						this.process = process;
						break;
					}
				}
			}

			return (this.process != null);
		}

		private Process process;
		public Process SAPProcess {
			get { return this.process; }
		}

		private Process FindParentProcess(){
		    
		    // Walks a process snapshot for the current process's entry and returns the process
		    // with its parent ID, or null if no entry matches. Failures are rethrown with a
		    // FindParentProcess prefix, and the handle is closed in every case.
		    Int32 hSnap = CreateToolhelp32Snapshot( 0x00000002, 0 ) ;

		    try{

		        SAPProcessFinder.ProcessEntry32 pe = new SAPProcessFinder.ProcessEntry32();

				// dwSize must match the marshalled struct: 296 with 4-byte pointers and 304 with
				// 8-byte pointers at SAPVersion 900000 or above, otherwise 296. Any other pointer
				// size only logs and leaves dwSize at 0.
				if (BelreLio.Global.SAPVersion >= 900000)
				{
					if (IntPtr.Size == 4)
						pe.dwSize = 296; //Windows 32-Bit
					else if (IntPtr.Size == 8)
						pe.dwSize = 304; //Windows 64-Bit
					else
						Debug.WriteMessage("The IntPtr has a non supported size. Please check pe32.dwSize", Debug.DebugLevel.Exception);
				}
				else
					pe.dwSize = 296; //Windows 32-Bit
		        
		        Int32 pid = System.Diagnostics.Process.GetCurrentProcess().Id;
		        
		        while( 0 != Process32Next( hSnap, ref pe )){
		        	string name2 = pe.szExeFile.ToString();
		            
                    if (pid == pe.th32ProcessID)
					{
						// Process.GetProcessById throws if the parent is no longer running, and
						// the catch below wraps that exception.
						return Process.GetProcessById(Convert.ToInt32(pe.th32ParentProcessID));
					}
		        }
		    }
		    catch( Exception ex ){ 
		        throw new Exception("FindParentProcess: " + ex.Message); 
		    }
		    finally {
		        CloseHandle( hSnap );
		    }
		    
		    return null;
		}
	}

	#endregion

}
