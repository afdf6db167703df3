namespace melsatix.ce
{
	using System;
	using System.Drawing;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using System.IO;


	using System.Resources;

	/// <summary>
	/// Summary description for CeUtil.
	/// gespiegelt zweischen verschiedenen ux scheibchen
	/// </summary>
	public class CeUtil
	{	
		/// <summary>
		/// These values are CSIDL numbers passed straight to SHGetSpecialFolderPath, so they must
		/// keep exactly these values.
		/// </summary>
		public enum SpecialFolderEnum
		{
			DESKTOP         =0x0000,
			PROGRAMS        =0x0002,
			PERSONAL        =0x0005,
			FAVORITES_GRYPHON =0x0006,
			STARTUP         =0x0007,
			STARTMENU       =0x000b,
			FONTS           =0x0014,
			FAVORITES       =0x0016,
		}
		[DllImport("coredll.dll")]
		private static extern bool SHGetSpecialFolderPath(int hwndOwner, System.Text.StringBuilder lpszPath,SpecialFolderEnum nFolder,bool fCreate);
		
		private static int[] customColors;


	
		/// <summary>
		/// get rid of small keyboard
		/// </summary>
		/// <param name="fShow"></param>
		public static void showSip(bool fShow) 
		{	
			CeAPI.SipShowIM(fShow?1:0);
		}
		
		private static SipInfo getSipInfo()
		{
			SipInfo info=new SipInfo();
			// cbSize must hold the structure size before SipGetInfo is called. The result is not
			// checked, so on failure the other fields keep their default values.
			info.cbSize=(uint)Marshal.SizeOf(typeof(SipInfo));
			CeAPI.SipGetInfo(ref info);		
			return info;
		}
		/// <summary>
		/// get rectangle of keyboard
		/// </summary>
		/// <returns></returns>
		public static Rectangle getSipRect()
		{		
			return getSipInfo().rcSipRect;
		}		
		public static string getModuleFileName(int hModule)
		{			
			
			// The 1000 bytes are decoded as UTF-16, which gives up to 500 characters. Nulls left
			// in the unused space are trimmed.
			byte[] barr=new byte[1000];	
			CeAPI.GetModuleFileName(hModule,barr,1000);
			string str=System.Text.Encoding.Unicode.GetString(barr,0,1000);
			return str.TrimEnd('\0');
		}
		
		/// <summary>
		/// versuche gerätid mit sehr systemspezifischen kram zu ermitteln
		/// </summary>
		/// <returns></returns>
		private static string getID2002()
		{
			// All offsets read below come from the returned buffer itself: the id sits at idOffset
			// and a run of size bytes sits at classOffset.
			uint outBuflen=256;
			uint lpBytesReturned=0;
			byte[] outBuf=new byte[outBuflen];
			outBuf[0]=0; outBuf[1]=1;
			try
			{
				uint dwError = CeAPI.KernelIoControl(0x01010054, System.IntPtr.Zero, 0,outBuf, outBuflen, lpBytesReturned);
				// A zero result from KernelIoControl means no id is available.
				if (dwError == 0)
				{
					return null;
				}
				int idOffset      = BitConverter.ToInt32(outBuf,4);
				int classOffset   = BitConverter.ToInt32(outBuf,12);
				int size          = BitConverter.ToInt32(outBuf,16);
					
				System.Text.StringBuilder sb=new System.Text.StringBuilder();
				// For example, the values 42, 1, 2, 3 followed by the bytes AB CD give
				// "0000002A-0001-0002-0003-ABCD".
				sb.Append(String.Format("{0:X8}-{1:X4}-{2:X4}-{3:X4}-",
					BitConverter.ToInt32(outBuf,idOffset),
					BitConverter.ToInt16(outBuf,idOffset+4),
					BitConverter.ToInt16(outBuf,idOffset+6),
					BitConverter.ToInt16(outBuf,idOffset+8)));
				for (int i=classOffset;i<classOffset+size;i++)
				{
					sb.Append(String.Format("{0:X2}",outBuf[i]));
				}
				return sb.ToString();

			}
			catch (Exception)
			{
			}
			// This is reached after any exception, for instance an offset pointing outside the
			// 256-byte buffer.
			return null;
		}
		private static string getIDCompaq()
		{
			FileStream f=null;
			try
			{
				// When the data file is missing, a program is started to create it. The call does
				// not wait, so the open below may still throw and the method then returns null.
				if (!File.Exists("\\Windows\\cpqAssetData.dat"))
				{
					PROCESS_INFORMATION pi=new PROCESS_INFORMATION();
					if (CeAPI.CreateProcess("\\Windows\\CreateAssetFile.exe",null,IntPtr.Zero,IntPtr.Zero,0,0,IntPtr.Zero,IntPtr.Zero,null,ref pi)!=0)
					{
						CeAPI.CloseHandle(pi.hProcess);
						CeAPI.CloseHandle(pi.hThread);
					}
				}
				f=new FileStream("\\Windows\\cpqAssetData.dat",FileMode.Open);
				byte[] barr=new byte[5216];
				f.Read(barr,0,barr.GetUpperBound(0));
				// This reads 12 UTF-16 characters starting at byte 10, which covers bytes 10 to
				// 33.
				return System.Text.Encoding.Unicode.GetString(barr,10,24);				
			}
			catch (ArgumentException )
			{
			}
			catch (Exception )
			{
			}
			finally
			{
				// The stream is closed on every path, including the null returns from both
				// catches.
				if (f!=null)
				{
					f.Close();
				}
				f=null;
			}
			return null;
		}
		/// <summary>
		/// versucht Namen des Benutzers zu ermitteln
		/// </summary>
		public static string Owner
		{
			get
			{
				try
				{
					uint dwDisposition = 0;
					uint hKey = 0;
					int nRet;
					uint dwType, dwcbData;
			
					// The key is opened or created. Any nonzero status returns "Unknown Owner".
					nRet = CeAPI.RegCreateKeyEx(CeAPI.HKEY_CURRENT_USER,"\\ControlPanel\\Owner",0,
						null,0,0,IntPtr.Zero,ref hKey,ref dwDisposition);
					if(nRet != 0)
					{						
						return "Unknown Owner";
					}
					dwType	= CeAPI.REG_BINARY;
					// 0x300 bytes is 768, so buf holds 384 chars. dwcbData receives the byte count
					// actually written.
					dwcbData= 0x300;
					char[] buf=new char[dwcbData/2];    

					nRet = CeAPI.RegQueryValueEx(hKey, "Owner", 0, ref dwType, buf, ref dwcbData);
					CeAPI.RegCloseKey(hKey);
					if (nRet != 0)
					{
						return "Unknown Owner";
					}
					string str = new string(buf);
					// With no null present, IndexOf gives -1, Substring throws, and the catch
					// returns "Unknown Owner".
					int p=str.IndexOf('\0');
					return str.Substring(0,p);
				}
				catch (Exception)
				{
					return "Unknown Owner";
				}
			}
		}
	
		/// <summary>
		/// ermitteln verschiedener Ordner
		/// </summary>
		/// <param name="nCSIDL"></param>
		/// <returns></returns>
		public static string getSpecialFolderPath(SpecialFolderEnum nCSIDL)
		{
			// The path comes back in this buffer; a string buffer would only be a copy.
			System.Text.StringBuilder sb=new System.Text.StringBuilder(1000);
			SHGetSpecialFolderPath(0,sb,nCSIDL,true);
			string ret=sb.ToString();
			int i=ret.IndexOf('\0');
			if (i>0)
			{
				ret=ret.Substring(0,i);
			}
			return ret;
		}
		/// <summary>
		/// ermitteln des Windowsverzeichnisses
		/// </summary>
		public static string WindowsFolderPath
		{
			get
			{
				// The Windows folder is taken as the parent of the Fonts folder, so
				// "\Windows\Fonts" gives "\Windows". A path without a separator gives "\".
				string str=getSpecialFolderPath(SpecialFolderEnum.FONTS);
				int p=str.LastIndexOf(Path.DirectorySeparatorChar);
				if (p<0)
				{
					return "\\";
				}
				return str.Substring(0,p);
			}
		}
		
		/// <summary>
		/// variiert einen RGB-Wert etwas um vorzugeben, dass ich keinen zufälligen Wert, ider die helligkeit vergleichbar halten will
		/// </summary>
		/// <param name="val"></param>
		/// <param name="diff"></param>
		/// <param name="rand"></param>
		/// <returns></returns>
		private static int varyComponent(int val,int diff,Random rand)
		{
			int a,b;
			int ret;
			a=val-diff/2;
			if (a<0)
			{
				a=0;
			}
			b=a+diff;
			if (b>255)
			{
				b=255;
			}
			ret=val;
			while (Math.Abs(ret-val)<diff/3)
			{
				ret=rand.Next(b-a+1)+a;
			}
			return ret;

		}
		/// <summary>
		/// The three low bytes are varied independently. Bits above 23 are dropped.
		/// </summary>
		private static int randomRGB(int val,int diff,Random rand)
		{
			int ret;
			ret=(varyComponent((val>>0) & 0xff,diff,rand)<<0) |
				(varyComponent((val>>8) & 0xff,diff,rand)<<8) |
				(varyComponent((val>>16) &0xff,diff,rand)<<16);
			return ret;
		}

		/// <summary>
		/// Farbauswahl; the custom colours are kept for the next call. Cancel gives col back.
		/// </summary>
		public static Color chooseColorDialog(Color col)
		{
			if (customColors==null)
			{
				customColors=new int[16];
			}
			CHOOSECOLOR cc=new CHOOSECOLOR();
			cc.lStructSize=(uint)Marshal.SizeOf(typeof(CHOOSECOLOR));
			cc.rgbResult=ColorTranslator.ToWin32(col);
			cc.Flags=CHOOSECOLOR.CC_RGBINIT|CHOOSECOLOR.CC_ANYCOLOR;
			GCHandle h=GCHandle.Alloc(customColors,GCHandleType.Pinned);
			try
			{
				// The field is 32 bits wide, as on the device.
				cc.lpCustColors=(int)h.AddrOfPinnedObject().ToInt64();
				if (!CeAPI.ChooseColor(ref cc))
				{
					return col;
				}
			}
			finally
			{
				h.Free();
			}
			return ColorTranslator.FromWin32(cc.rgbResult);
		}

		/// <summary>
		/// starte irgendein ex
		/// </summary>
		/// <param name="exe"></param>
		/// <param name="args"></param>
		/// <returns></returns>
		public static bool processExecute(string exe, string args) 
		{
			PROCESS_INFORMATION pi=new PROCESS_INFORMATION();
			// Success is a nonzero return. The started process is not waited for.
			int i=CeAPI.CreateProcess(exe,args,IntPtr.Zero,IntPtr.Zero,0,0,IntPtr.Zero,IntPtr.Zero,null,ref pi);
			if (i!=0)
			{
				CeAPI.CloseHandle(pi.hProcess);
				CeAPI.CloseHandle(pi.hThread);
			}
			return (i!=0);
		}
	}
}
