/*
 * Builds menu entries, optionally mirrored by toolbar buttons, and a fixed color palette. CmdItem
 * keeps a MenuItem and an optional ToolBarButton in step for text, enabled and checked state, and
 * routes clicks from either one into its Clicked event. The static add overloads fill in the
 * fields and call register, which must run before any property that touches the menu item.
 */
using System;
using System.Windows.Forms;
using Bitmap=System.Drawing.Bitmap;
using Icon=System.Drawing.Icon;
using loc;

namespace melsatix.ui {
	public class ColorFactory {
		static System.Drawing.Color[] ca= { System.Drawing.Color.Red, System.Drawing.Color.Blue,
											  System.Drawing.Color.Green, System.Drawing.Color.Magenta,
											  System.Drawing.Color.Aqua, System.Drawing.Color.Yellow,
											  System.Drawing.Color.SandyBrown, 
											  System.Drawing.Color.LightGoldenrodYellow, 
											  System.Drawing.Color.Crimson, 
											  System.Drawing.Color.DarkGoldenrod, 
											  System.Drawing.Color.DarkViolet, 
											  System.Drawing.Color.ForestGreen,
											  System.Drawing.Color.DarkSlateBlue};

		/// <summary>
		/// Wraps around the palette: with 13 colors, index 14 gives 14 % 13 = 1, which is Blue.
		/// Expects a non-negative index.
		/// </summary>
		public static System.Drawing.Color getColor(int idx) {
			idx%=ca.Length;
			return ca[idx];
		}

	}

	public class CmdItem  {
		public string Text;
		internal string TooltipText=null;
		public EventHandler Handler;
		public Object Bitmap;
		MenuItem mi;
		ToolBarButton tb;
		public Menu MyMenu {
			get { return mi; }
		}
		public MenuItem MyMenuItem {
			get { return mi; }
		}

		/// <summary>
		/// Lets a CmdItem be passed where a Menu is expected, so items can be nested under it.
		/// </summary>
		public static implicit operator Menu(CmdItem ci) {
			return ci.MyMenu;
		}
		public bool Enabled {
			get { return mi.Enabled;}
			set { mi.Enabled=value; if(tb!=null) tb.Enabled=value; }
		}
		void tbButtonClick(object sender, ToolBarButtonClickEventArgs e) {
			if(tb!=e.Button)
				return;
			OnClicked();
		}
		/// <summary>
		/// Handler is attached to Clicked here, so a Handler set after register is not called.
		/// </summary>
		public void register(Menu parent, ToolBar bar) {
			mi=new MenuItem();
			mi.Text=Text;
			mi.Click+=new EventHandler(mi_Click);
			if(Handler!=null)
				Clicked+=Handler;
			parent.MenuItems.Add(mi);
			if(bar==null)
				return;
			tb=new ToolBarButton();
			tb.ToolTipText=TooltipText;
			ImageList imageList=bar.ImageList;
			// A toolbar without images gets a 16x16 list, so every button image is shown at that
			// size.
			if(imageList==null) {
				imageList=new ImageList();
				imageList.ImageSize=new System.Drawing.Size(16,16);
				bar.ImageList=imageList;
			}
			// The new image goes in at the old count, so the third image added gets index 2.
			int index=imageList.Images.Count;
			if(Bitmap is System.Drawing.Image)
				imageList.Images.Add((System.Drawing.Image)Bitmap);
			else if(Bitmap is System.Drawing.Icon)
				imageList.Images.Add((System.Drawing.Icon)Bitmap);
			tb.ImageIndex=index;
			bar.Buttons.Add(tb);
			// Every button subscribes to the toolbar-wide ButtonClick, which is why tbButtonClick
			// ignores clicks on other buttons.
			bar.ButtonClick+=new ToolBarButtonClickEventHandler(tbButtonClick);
		}
		public static CmdItem add(Menu parentMenu, string text, EventHandler evh) {
			CmdItem ci=new CmdItem();
			ci.Text=text;
			ci.Handler=evh;
			ci.register(parentMenu, null);
			return ci;
		}
		public static CmdItem add(Menu parentMenu, string text) {
			CmdItem ci=new CmdItem();
			ci.Text=text;
			ci.register(parentMenu, null);
			return ci;
		}
		public static CmdItem add(Menu parentMenu,string text,EventHandler evh, Bitmap bm, ToolBar tb) {
			CmdItem ci=new CmdItem();
			ci.Text=text;
			ci.Handler=evh;
			// Without an image the command goes into the menu only.
			if(bm==null)
				tb=null;
			ci.Bitmap=bm;
			ci.register(parentMenu,tb);
			return ci;
		}
		public static CmdItem add(Menu parentMenu,string text,EventHandler evh, Icon bm, ToolBar tb) {
			CmdItem ci=new CmdItem();
			ci.Text=text;
			ci.Handler=evh;
			if(bm==null)
				tb=null;
			ci.Bitmap=bm;
			ci.register(parentMenu,tb);
			return ci;
		}
		public static CmdItem add(Menu parentMenu,string text,string ttText,EventHandler evh, Icon bm, ToolBar tb) {
			CmdItem ci=new CmdItem();
			ci.Text=text;
			ci.Handler=evh;
			ci.TooltipText=ttText;
			if(bm==null)
				tb=null;
			ci.Bitmap=bm;
			ci.register(parentMenu,tb);
			return ci;
		}
		public static CmdItem add(Menu parentMenu,string text,string ttText,EventHandler evh, Bitmap bm, ToolBar tb) {
			CmdItem ci=new CmdItem();
			ci.Text=text;
			ci.Handler=evh;
			ci.TooltipText=ttText;
			if(bm==null)
				tb=null;
			ci.Bitmap=bm;
			ci.register(parentMenu,tb);
			return ci;
		}
		public static void addHowTo(MenuItem parentMenu, string what, string txt) {
			CmdItem ci=new CmdItem();
			ci.Text=L.format("How to §de:Hilfe zum ")+what;
			ci.Handler=new EventHandler(ci.howToClick);
			ci.register(parentMenu, null);
			// Text is overwritten after registering: the menu shows "How to " plus what, and a
			// click shows txt in a message box captioned with that menu text.
			ci.Text=txt;
		}
		void howToClick(object sender, EventArgs e) {
			MessageBox.Show(Text,mi.Text);
		}

		private void mi_Click(object sender, EventArgs e) {
			OnClicked();
		}
		public event EventHandler Clicked;
		protected void OnClicked() {
			if(Clicked==null) return;
			Clicked(this,EventArgs.Empty);
		}

		public bool RadioCheck {
			get { return tb!=null && tb.Style==ToolBarButtonStyle.ToggleButton; }
			// RadioCheck only changes the toolbar button; menu-only items ignore the setter and
			// report false.
			set { if(tb==null) return;
				  tb.Style=value?ToolBarButtonStyle.ToggleButton:ToolBarButtonStyle.PushButton;
			}
		}
		public bool Checked {
			get { return mi.Checked; }
			set { mi.Checked=value;
				if(tb==null) return;
				tb.Pushed=value;
			}
		}
		public void changeText(string newText, bool fTooltip) {
			mi.Text=newText;
		}
	}

}
