/*
 * Runs a Windows Forms timer that ticks every 100 ms. start returns early while a timer exists, so
 * calling it twice keeps one timer. stop unhooks the handler, disposes the timer and clears the
 * field, so start can run again.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace melsatix.drawing
{

	/// <summary>
	/// Summary for Animation.
	/// </summary>
	public class Animation
	{
		public Control Control;
		public Image Image;
		public Point[] Path;

		Timer timer;

		public void start()
		{
			if (timer!=null) return;
			timer = new Timer();
			timer.Interval = 100;
			timer.Tick += new EventHandler(timer_Tick);
			timer.Enabled = true;
		}
		public void stop()
		{
			if (timer==null) return;
			timer.Enabled = false;
			timer.Tick -= new EventHandler(timer_Tick);
			timer.Dispose();
			timer = null;
		}

		private void timer_Tick(object sender, EventArgs e)
		{
		}



	}
}
