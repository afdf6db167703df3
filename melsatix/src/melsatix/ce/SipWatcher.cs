/*
 * Moves a focused control up out of the SIP rectangle and puts it back when focus leaves. ctlMoved
 * and orgY are shared static state: they hold the one control currently moved and its original
 * Top.
 */
namespace melsatix.ce
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using melsatix.ce;

	/// <summary>
	/// Summary description for SipWatcher.
	/// </summary>
	public class SipWatcher
	{
		public static Control ctlMoved=null;
		public static int orgY=0;
		public static void add(Control ctl)
		{
			ctl.GotFocus+=new EventHandler(gotFocus);
			ctl.LostFocus+=new EventHandler(lostFocus);
		}
		static void restoreOld()
		{
			if (ctlMoved==null)
			{
				return;
			}
			ctlMoved.Top=orgY;
			ctlMoved=null;
		}
		static void gotFocus(object sender, EventArgs e) 
		{
			Control c;
			
			// Restores any earlier move first, so only one control is ever displaced.
			restoreOld();
			Rectangle sipRectScreen=CeUtil.getSipRect();
			
			c=sender as Control;

			
			// The SIP rectangle comes in screen coordinates and is converted into the parent's
			// client space to compare with Bounds.
			Rectangle sipRect=c.Parent.RectangleToClient(sipRectScreen);
			
			if (sipRect.IntersectsWith(c.Bounds))
			{
				if (ctlMoved==null)
				{
					ctlMoved=c;				
					// This puts the control's bottom 5 pixels above the SIP. For example, a SIP
					// top of 200 and a height of 20 give a Top of 175.
					int delta= sipRect.Top-c.Height-5;
					orgY=c.Top;			
					c.Top=delta;
				}				
			}
			CeUtil.showSip(true);
				
		}
		static void lostFocus(object sender, EventArgs e) 
		{
			CeUtil.showSip(false);
			restoreOld();
		}
	}
}
