/*
 * Holds one page's DialogControls and turns them into a TabPage, or a plain Control when the
 * dialog has one page. init stacks the controls vertically SpaceY apart and sizes the page at
 * least 240 wide. The set and get methods pass each control either the object itself or, for an
 * object array, the element at that control's objIndex.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;

namespace melsatix.ui.dlg
{
	/// <summary>
	/// Summary for DialogPage.
	/// </summary>
	class DialogPage
	{
		internal const int SpaceX = 4;
		internal const int SpaceY = 4;

		internal AttributedDialog dialog;
		internal string name;
		Control mainControl;
		

		internal ArrayList controls = new ArrayList();

		internal int maxX;
		internal int maxY;

		internal void init(bool fAsTabPage, Control ctl)
		{
			if (fAsTabPage) {
				mainControl = new TabPage();
			} else {
				mainControl = new Control();
			}
			mainControl.Text = name;
			int y = SpaceY;
			foreach(DialogControl editCtl in controls) {
				editCtl.init(y, mainControl);
				// With three controls 20 high, they sit at y 4, 28 and 52, and maxY ends at 76.
				y += editCtl.height + SpaceY;
				maxX = Math.Max(maxX, editCtl.width);
			}
			maxY = y;
			maxX = Math.Max(maxX, 240);
			mainControl.Size = new Size(maxX, maxY);
			ctl.Controls.Add(mainControl);
		}

		
		internal void setControlValues(object obj)
		{
			foreach(DialogControl editCtl in controls) {
				editCtl.setControlValue(obj is object[] ? (obj as object[])[editCtl.objIndex] : obj);
			}
		}

		internal void getControlValues(object obj)
		{
			foreach(DialogControl editCtl in controls) {
				editCtl.getControlValue(obj is object[] ? (obj as object[])[editCtl.objIndex] : obj);
			}
		}


	} // class DialogPage
	
} // ns
