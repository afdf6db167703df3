/*
 * Declares structures laid out in field order for exchange with native Windows calls. They cover
 * the parameter block of the color chooser dialog with its flag constants, the handles and ids
 * returned when a process is created, and the input panel's visible-desktop and panel rectangles.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace melsatix.ce {
	#region ChooseColor

	[StructLayout(LayoutKind.Sequential)]
		internal struct CHOOSECOLOR 
	{
		/// <summary>
		/// The native side reads this as the structure's size, so the caller sets it before each
		/// call.
		/// </summary>
		public uint						lStructSize;
		public int						hwndOwner;
		int								hInstance;
		public int						rgbResult ;
		/// <summary>
		/// Holds the address of the custom color array as an int, like the other handle and pointer
		/// fields here.
		/// </summary>
		public int						lpCustColors;
		public uint						Flags;
		int								lCustData;
		int								lpfnHook;
		int								lpTemplateName;
		/// <summary>
		/// Bit flags to OR into Flags.
		/// </summary>
		public const uint				CC_RGBINIT			= 0x00000001;
		public const uint				CC_FULLOPEN			= 0x00000002;
		public const uint				CC_PREVENTFULLOPEN	= 0x00000004;
		public const uint				CC_ENABLEHOOK		= 0x00000010;
		public const uint				CC_ENABLETEMPLATE	= 0x00000020;
		public const uint				CC_ENABLETEMPLATEHANDLE	= 0x00000040;
		public const uint				CC_SOLIDCOLOR		= 0x00000080;
		public const uint				CC_ANYCOLOR			= 0x00000100;
		
		#endregion
	}
	

	
	
	
	
	[StructLayout(LayoutKind.Sequential)]
		internal struct PROCESS_INFORMATION {
		internal int hProcess;
		internal int hThread;
		uint dwProcessId;
		uint dwThreadId;
		
	}
	


		[StructLayout(LayoutKind.Sequential,CharSet=CharSet.Unicode)]
		internal struct SipInfo {
		public uint cbSize;
		uint fdwFlags;
		
		public Rectangle rcVisibleDesktop;
		public Rectangle rcSipRect;
		
		uint dwImDataSize;
		int pvImData;
	} // SipInfo

} // ce
