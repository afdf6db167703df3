namespace melsatix.ce
{
	using System;
	using System.Runtime.InteropServices;
	using System.Resources;

	/// <summary>
	/// dient als Zugriff auf die API der CE4-Plattform. neu 2005: und auf regulren PocketPC
	/// </summary>
	internal class CeAPI
	{		
		/// <summary>
		/// The layout matches the native RECT: four 32-bit ints in left, top, right, bottom order.
		/// The field order must not change.
		/// </summary>
		private struct CeRect
		{	
			//
			// Summary:
			//     Indicates the x-coordinate of the upper-left corner of the rectangle.
			public Int32 left;
			//
			// Summary:
			//     Indicates the y-coordinate of the upper-left corner of the rectangle.
			public Int32 top;
			//
			// Summary:
			//     Indicates the x-coordinate of the lower-right corner of the rectangle.
			public Int32 right;
			//
			// Summary:
			//     Indicates the y-coordinate of the lower-right corner of the rectangle.
			public Int32 bottom;
		}

		/// <summary>
		/// These predefined root keys are passed as uint values where the registry API expects a
		/// key handle.
		/// </summary>
		internal const uint HKEY_CLASSES_ROOT   =0x80000000;
		internal const uint HKEY_CURRENT_USER   =0x80000001;
		internal const uint HKEY_LOCAL_MACHINE  =0x80000002;
		internal const uint HKEY_USERS          =0x80000003;

		internal const uint REG_BINARY    =3;
		private const uint REG_DWORD      =4;
		/// <summary>
		/// The little-endian type equals REG_DWORD, as in the Win32 headers.
		/// </summary>
		private const uint REG_DWORD_LITTLE_ENDIAN =4;
		private const uint REG_DWORD_BIG_ENDIAN    =5;
		private const uint REG_LINK       =6;
		private const uint REG_MULTI_SZ   =7;
		private const uint REG_RESOURCE_LIST =8;
		private const uint REG_FULL_RESOURCE_DESCRIPTOR =9;
		private const uint REG_RESOURCE_REQUIREMENTS_LIST =10;


		[DllImport("coredll.dll", EntryPoint="SipShowIM")] internal static extern int SipShowIM(int flag);
		[DllImport("coredll.dll", EntryPoint="SipGetInfo")] internal static extern bool SipGetInfo(ref SipInfo pSipInfo);
		/// <summary>
		/// A nonzero return means success. CeUtil callers pass null for the startup-info array.
		/// </summary>
		[DllImport("CoreDll.DLL", SetLastError=true)] internal static extern int CreateProcess( string imageName, string cmdLine, IntPtr lpProcessAttributes,IntPtr lpThreadAttributes,Int32 boolInheritHandles,Int32 dwCreationFlags,IntPtr lpEnvironment,IntPtr lpszCurrentDir,byte[] si, ref PROCESS_INFORMATION pi);
		/// <summary>
		/// Closes the process and thread handles that CreateProcess hands back.
		/// </summary>
		[DllImport("Coredll")]     internal static extern bool CloseHandle(int hObject);
		[DllImport("coredll.dll")] public static extern int GetModuleFileName(int hModule,byte[] lpFilename,int nSize);
		[DllImport("CoreDll.dll")] internal static extern int GetLastError();
		/// <summary>
		/// A zero return is treated as failure by getID2002.
		/// </summary>
		[DllImport("Coredll")]     internal static extern uint KernelIoControl(uint dwIoControlCode, IntPtr lpInBuf,uint nInBufSize,byte[] buf,uint nOutBufSize, [In,Out] uint lpBytesReturned); //OutBuf
		[DllImport("Coredll")]     public static extern IntPtr GetForegroundWindow();
		[DllImport("Coredll", PreserveSig=true)] public static extern bool SetForegroundWindow(IntPtr hWnd);
		[DllImport("Coredll", EntryPoint="DrawFocusRect")]     internal static extern bool DrawFocusRectCE(IntPtr hDC, IntPtr lprc);
		[DllImport("Coredll")]     public static extern IntPtr GetDC(IntPtr hWnd);
		[DllImport("Coredll")]     public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
		[DllImport("Coredll")]     public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);
		[DllImport("Commdlg")]     internal static extern bool ChooseColor(ref CHOOSECOLOR lpcc);
		[DllImport("Coredll")] internal static extern int  RegCloseKey(uint hKey);
		[DllImport("Coredll")] internal static extern int  RegCreateKeyEx(uint hKey,string lpSubKey,uint Reserved,string lpClass,uint dwOptions,int samDesired,IntPtr lpSecurityAttributes,ref uint phkResult,ref uint lpdwDisposition);
		/// <summary>
		/// lpcbData is in bytes in both directions: the buffer capacity on entry and the written
		/// size on return. Unicode, as on the device, so that the value comes back in lpData.
		/// </summary>
		[DllImport("Coredll", CharSet=CharSet.Unicode)] internal static extern int  RegQueryValueEx(uint hKey, string lpValueName, int lpReserved,ref uint lpType, char[] lpData, ref uint lpcbData);
		/// <summary>
		/// Draws the focus rectangle r, given as left, top, right, bottom in a CeRect.
		/// </summary>
		internal static unsafe bool DrawFocusRect(IntPtr hDC, System.Drawing.Rectangle r)
		{
			CeRect rc;
			rc.left=r.Left;
			rc.top=r.Top;
			rc.right=r.Right;
			rc.bottom=r.Bottom;
			return DrawFocusRectCE(hDC, new IntPtr(&rc));
		}
		/// <summary>
		/// Gets the error code for the last P/Invoke call made in the current 
		/// thread.
		/// </summary>
		/// <returns>Error code for the last P/Invoke call.</returns>
		public Int32 GetPInvokeError()
		{
			return GetLastError();
		}

	}
}
