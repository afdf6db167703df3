/*
 * Collects Windows Forms helpers for centring and bordering controls, running modal dialogs while
 * managing the parent form and the foreground window through CeAPI, and adding OK, Cancel and Help
 * toolbar buttons that set a form's DialogResult. The small classes beside it wrap menus and
 * control lists for AddRange, cache one form instance per type, and lay controls out in a single
 * scaled row. FormCache.runDialog joins two of these parts: it takes the cached form for a type
 * and shows it with showDialogFormHideParent, so the same instance, with its state, is shown on
 * every run.
 */
using System;
using Graphics=System.Drawing.Graphics;
using Pens=System.Drawing.Pens;
using Drawing=System.Drawing;
using Forms=System.Windows.Forms;
using solritec.ui;
using melsatix.ce;

namespace melsatix.ui
{
		/// <summary>
		/// Hilfsfunktionen fuer UI auf Win32
		/// </summary>
		public class UIHelper
		{
        							/// <summary>
        							/// Falls back to the form's own Parent when no parent is
        							/// passed, and returns without moving the form when neither
        							/// exists. The location uses the parent's Bounds; a 240x320
        							/// parent at 0,0 and a 200x100 form give 20,110.
        							/// </summary>
        							public static void centerParent(System.Windows.Forms.Form f, System.Windows.Forms.Control parent)
							{	
				if (parent==null && f.Parent==null)
				{
					return;
				}
				if (parent==null)
					parent = f.Parent;
                Drawing.Rectangle rparent = parent.Bounds;
                Drawing.Size size = f.Size;
                f.Location = new Drawing.Point(rparent.Left + (rparent.Width - size.Width) / 2,
                    rparent.Top + (rparent.Height - size.Height) / 2);
							}
        /// <summary>
        /// Sets only Left, to half the space left over in the rectangle's width, measured from 0
        /// rather than from rparent.Left; a width of 240 and a control 100 wide give 70. Top is
        /// unchanged.
        /// </summary>
        public static void vertCenter(Forms.Control ctl, Drawing.Rectangle rparent)
        {
            ctl.Left = (rparent.Right - rparent.Left - ctl.Width) / 2;
        }
        public static void paintBlackBorder(Forms.Control c, Graphics gr)
        {
            Drawing.Rectangle r = c.ClientRectangle;
            // DrawRectangle paints an outline one pixel wider and taller than the given size, so
            // the rectangle is shrunk by one to keep the right and bottom edges inside the client
            // area.
            r.Width -= 1;
            r.Height -= 1;
            gr.DrawRectangle(Pens.Black, r);
        }

        /// <summary>
        /// Runs one modal dialog and hides its parent while the dialog is up. The parent is hidden
        /// the first time the dialog paints or gets focus; on close it is shown again and the
        /// previously foreground window is brought back.
        /// </summary>
        private class DialogEx
        {
            internal Forms.Form parent;
            internal Forms.Form dlg;
            private bool fFirst;
            private IntPtr hw;

            internal Forms.DialogResult run()
            {
                // Taken before the dialog opens, so dlg_Closed can return the foreground to the
                // window that had it.
                hw = CeAPI.GetForegroundWindow();
                dlg.Paint += new Forms.PaintEventHandler(dlg_Paint);
                dlg.Closed += new EventHandler(dlg_Closed);
                dlg.GotFocus += new EventHandler(dlg_GotFocus);
                fFirst = true;
                // The handlers are removed after ShowDialog returns, so a dialog shown again, such
                // as a cached FormCache form, does not gather duplicates; removal works because a
                // new delegate for the same method and target compares equal.
                Forms.DialogResult ret = dlg.ShowDialog();
                dlg.Paint -= new Forms.PaintEventHandler(dlg_Paint);
                dlg.Closed -= new EventHandler(dlg_Closed);
                dlg.GotFocus -= new EventHandler(dlg_GotFocus);
                return ret;
            }
            private void hideParent()
            {
                // fFirst limits the hiding to the first paint or focus event of a run; DoEvents
                // lets the hide be processed before the dialog goes on.
                if (fFirst)
                {
                    parent.Visible = false;
                    fFirst = false;
                    Forms.Application.DoEvents();
                }
            }
            private void dlg_Paint(object sender, Forms.PaintEventArgs e)
            {
                hideParent();
            }

            private void dlg_Closed(object sender, EventArgs e)
            {
                parent.Visible = true;
                Forms.Application.DoEvents();
                CeAPI.SetForegroundWindow(hw);
            }

            private void dlg_GotFocus(object sender, EventArgs e)
            {
                hideParent();
            }
        }
        public static Forms.DialogResult showDialogFormHideParent(Forms.Form dlg, Forms.Form parent)
        {
            DialogEx ex = new DialogEx();
            ex.dlg = dlg;
            ex.parent = parent;
            return ex.run();
        }

        /// <summary>
        /// Keeps the dialog in front while its parent stays visible. The first paint records the
        /// foreground window as the dialog's handle, and each time the parent gains focus that
        /// window is made foreground again.
        /// </summary>
        private class ParentWatcher
        {
            internal IntPtr hwDlg;
            internal Forms.Form dlg;

            internal void gotFocus(object sender, EventArgs e)
            {
                CeAPI.SetForegroundWindow(hwDlg);
            }

            internal void dlg_Paint(object sender, Forms.PaintEventArgs e)
            {
                if (hwDlg == IntPtr.Zero)
                    hwDlg = CeAPI.GetForegroundWindow();
            }

        }
       

        public static Forms.DialogResult showDialog(Forms.Form dlg, Forms.Form parent)
        {
            ParentWatcher w = new ParentWatcher();
            w.dlg = dlg;
            dlg.Paint += new Forms.PaintEventHandler(w.dlg_Paint);
            parent.GotFocus += new EventHandler(w.gotFocus);
            Forms.DialogResult ret = dlg.ShowDialog();
            // Detached as soon as the dialog returns, so focus on the parent no longer pushes the
            // finished dialog forward.
            parent.GotFocus -= new EventHandler(w.gotFocus);
            dlg.Paint -= new Forms.PaintEventHandler(w.dlg_Paint);
            return ret;
        }

        [Obsolete]
        public static void addCmdItem_Exit(Forms.MenuItem parentMenu)
        {
            UIApp.addCmdItem_Exit(parentMenu);
        }
        /// <summary>
        /// Each form gets its own instance, kept alive by the toolbar's ButtonClick handler. hasOK
        /// and hasCancel must be set before init, because init adds the buttons.
        /// </summary>
        private class OKCancel
        {
            private Forms.Form form;
            private Forms.ToolBar toolBar;
            private Forms.ToolBarButton tbbOk;
            private Forms.ToolBarButton tbbCancel;
            private Forms.ToolBarButton tbbHelp;
            private CheckControlsDelegate ccd;
            private string helpId;

            private Forms.ToolBarButton addButton(string resName, Forms.ImageList il)
            {
                System.IO.Stream str = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(
                    resName);
                Drawing.Icon ico = new Drawing.Icon(str);
                str.Close();

                // The index is the image count before the icon is added, so the button points at
                // the image just appended.
                int imgIdx = il.Images.Count;
                il.Images.Add(ico);
                Forms.ToolBarButton tbb = new Forms.ToolBarButton();
                tbb.ImageIndex = imgIdx;
                toolBar.Buttons.Add(tbb);
                return tbb;
            }

            private void addToolbarButtons()
            {
                // The first ToolBar among the form's controls is reused, and a new one is added
                // only if none exists; an existing ImageList is extended, otherwise a 16x16 list
                // is created. Buttons are appended in the order OK, Cancel, Help, with Help added
                // only when a help id is given.
                if (toolBar==null)
                {
                    foreach (Forms.Control c in form.Controls)
                    {
                        if (c is Forms.ToolBar)
                        {
                            toolBar = c as Forms.ToolBar;
                            break;
                        }
                    }
                }
                if (toolBar==null)
                {
                    toolBar = new Forms.ToolBar();
                    form.Controls.Add(toolBar);
                }
                {
                    Forms.ImageList il = toolBar.ImageList;
                    if (il==null)
                    {
                        il = new Forms.ImageList();
                        il.ImageSize = new Drawing.Size(16,16);
                        toolBar.ImageList = il;
                    }
                    if (hasOK)
                        tbbOk = addButton("melsatix.res.Ok.ico", il);
                    if (hasCancel)
                        tbbCancel = addButton("melsatix.res.Cancel.ico", il);
                    if (helpId!=null)
                        tbbHelp = addButton("melsatix.res.Help.ico", il);

                    toolBar.ButtonClick += new Forms.ToolBarButtonClickEventHandler(toolBar_ButtonClick);
                }
            }

            private void toolBar_ButtonClick(object sender, Forms.ToolBarButtonClickEventArgs e)
            {
                if (e.Button == tbbCancel)
                {
                    // A form that implements IValidateIgnorer is told to skip validation before
                    // the Cancel result is set.
                    dlg.IValidateIgnorer ii = form as dlg.IValidateIgnorer;
                    if (ii!=null)
                        ii.IgnoreValidate = true;
                    form.DialogResult = Forms.DialogResult.Cancel;
                }
                Forms.Control errCtl=null;
                string errMsg = null;
                if (e.Button == tbbOk)
                {
                    if (ccd!=null)
                    {
                        // When the check delegate returns false, no result is set and the dialog
                        // stays open.
                        if (!ccd(ref errCtl, ref errMsg))
                        {
                            return;
                        }
                    }
                    form.DialogResult = Forms.DialogResult.OK;
                }
                if (e.Button == tbbHelp)
                    btHelp_Click(null,null);
            }

            internal void init(Forms.Form f, CheckControlsDelegate ccd, string helpId)
            {
                this.form = f;
                this.ccd = ccd;
                form.DialogResult = Forms.DialogResult.OK;
                this.helpId = helpId;
                addToolbarButtons();
            }


            private void btHelp_Click(object sender, System.EventArgs e)
            {
                UIAppBase.showHelp(helpId);
            }

            internal bool hasOK=true;
            internal bool hasCancel=true;
        }

        public static void addOKCancel(Forms.Form form)
        {
            addOKCancel(form, (string)null);
        }
        public static void addOKCancel(Forms.Form form, string helpId)
        {
            OKCancel okc = new OKCancel();
            okc.init(form, null, helpId);
        }

        /// <summary>
        /// Returns true when the form's input is acceptable; errCtl and errMsg are passed by ref
        /// for the delegate to fill.
        /// </summary>
        public delegate bool CheckControlsDelegate(ref Forms.Control errCtl, ref string errMsg);

        public static void addOKCancel(Forms.Form form, string helpId,
            CheckControlsDelegate ccd)
        {
            OKCancel okc = new OKCancel();
            okc.init(form, ccd, helpId);
        }

        /// <summary>
        /// Adds only an OK button, since hasCancel is cleared and no help id is given.
        /// </summary>
        public static void addOK(Forms.Form form, CheckControlsDelegate ccd)
        {
            OKCancel okc = new OKCancel();
            okc.hasCancel = false;
            okc.init(form, ccd, null);
        }

        [Obsolete]
        public static void addOKCancel(Forms.Form form, CheckControlsDelegate ccd)
        {
            OKCancel okc = new OKCancel();
            okc.init(form, ccd, null);
        }
        public static void initForm(System.Windows.Forms.Form form, ref solritec.ui.PersistentWindowState state)
				{
            initForm(form,ref state,null);
				}
        public static void initForm(System.Windows.Forms.Form form, ref solritec.ui.PersistentWindowState state, System.Windows.Forms.ToolBar tbMain)
        {
            form.Text = UIAppBase.Name;
            form.MinimizeBox=false;
            form.ControlBox=true;
            form.MaximizeBox=true;
            state=null;
        }
        public static void setFlatStyleToSystem(Forms.Control ctl)
        {
        }
        public static void moveControlsForToolbar(System.Windows.Forms.Control ctl, System.Windows.Forms.ToolBar tb)
        {
        }
        public static void addSipWatcher(System.Windows.Forms.Control ctl)
        {
            melsatix.ce.SipWatcher.add(ctl);
        }
        public static Drawing.Color chooseColorDialog(Drawing.Color col)
        {
            return melsatix.ce.CeUtil.chooseColorDialog(col);
        }
	}
    /// <summary>
    /// Adds each item to the wrapped menu in array order; the constructor is internal, so instances
    /// are created only inside this assembly.
    /// </summary>
    public class MenuItemCollection
    {
        private System.Windows.Forms.Menu m;
        internal MenuItemCollection(System.Windows.Forms.Menu men)
        {
            m=men;
        }
        public void AddRange(System.Windows.Forms.MenuItem[] items)
        {
            for (int i=0; i<items.Length;i++)
                m.MenuItems.Add(items[i]);
        }
    }
    public class ControlCollection
    {
        private System.Windows.Forms.Control f;
        internal ControlCollection(System.Windows.Forms.Control f)
        {
            this.f=f;
        }
        public void AddRange(System.Windows.Forms.Control[] items)
        {
            for (int i=0; i<items.Length; i++)
                f.Controls.Add(items[i]);
        }
    }
    /// <summary>
    /// Holds at most one form per type. It is created on the first request and returned on every
    /// later request until clear disposes all forms and drops the table.
    /// </summary>
    public class FormCache
    {
        private static System.Collections.Hashtable htForms;

        public static System.Windows.Forms.Form getForm(Type type)
        {
            if (htForms==null)
                htForms = new System.Collections.Hashtable();
            Object o = htForms[type];
            if (o==null)
            {
                Forms.Cursor oldCur = Forms.Cursor.Current;
                Forms.Cursor.Current = Forms.Cursors.WaitCursor;
                // Activator.CreateInstance needs a public parameterless constructor; the wait
                // cursor shows only while the instance is built.
                o = Activator.CreateInstance(type);
                htForms[type]=o;
                Forms.Cursor.Current = oldCur;
            }
            // The object is cached even when it is not a Form, and in that case as yields null.
            return o as Forms.Form;
        }

        public static Forms.DialogResult runDialog(Forms.Form parent, Type type)
        {
            Forms.Form f = getForm(type);
            return UIHelper.showDialogFormHideParent(f, parent);
        }
        public static void clear()
        {
            if (htForms==null)
                return;
            foreach (Forms.Form f in htForms.Values)
                f.Dispose();
            htForms=null;
        }
    }
    /// <summary>
    /// Places added controls side by side in one strip and rescales their preferred widths to the
    /// container's client width on each resize; the strip starts at Top and is as tall as the
    /// tallest control added.
    /// </summary>
    public class ControlLineLayouter
    {

        private System.Windows.Forms.Control container;
        public int Top = 0;
        private int LineHeight;
        public int Border = 4;
        private ControlEntry[] entries = new ControlEntry[0];

        public ControlLineLayouter(System.Windows.Forms.Control container)
        {
            this.container = container;
            container.Resize += new EventHandler(container_Resize);
            if (container is Forms.Form)
                (container as Forms.Form).Closing += new System.ComponentModel.CancelEventHandler(f_Closing);
        }

        private class ControlEntry
        {
            internal Forms.Control ctl;
            internal int minWidth;
            internal int prefWidth;
            internal int calcWidth;
        }

        public void add(Forms.Control ctl, int minWidth, int prefWidth)
        {
            ControlEntry e = new ControlEntry();
            e.ctl = ctl;
            // LineHeight only grows, so it tracks the tallest control added.
            LineHeight = System.Math.Max(ctl.Height, LineHeight);
            e.minWidth = minWidth;
            e.prefWidth = prefWidth;
            System.Collections.ArrayList al = new System.Collections.ArrayList(entries);
            al.Add(e);
            // The array is rebuilt with the new entry at the end, so layout places the controls in
            // the order they were added.
            entries = al.ToArray(typeof(ControlEntry)) as ControlEntry[];
        }
        public void layout(Drawing.Rectangle rect)
        {

            int totalWidth = Border;
            int i;
            ControlEntry ce;
            for (i=0; i<entries.Length; i++)
            {
                ce = entries[i];
                totalWidth += ce.prefWidth + Border;
            }
            // Borders are counted in the total but are not scaled; preferred widths 100 and 100
            // with border 4 make 212, so a width of 112 gives 0.5 and each control gets 50.
            int borders = Border * (entries.Length + 1);
            double scale = (double)(rect.Width - borders) / (totalWidth - borders);
            for (i=0; i<entries.Length; i++)
            {
                ce = entries[i];
                // The cast truncates, so the widths can fall a few pixels short of filling the
                // rectangle.
                ce.calcWidth = (int)(ce.prefWidth*scale);
            }

            int height = rect.Height;
            totalWidth = Border;
            for (i=0; i<entries.Length; i++)
            {
                ce = entries[i];
                // Each control starts Border pixels after the previous one ends; with the widths
                // of 50 above, the controls start at 4 and 58.
                ce.ctl.Location = new Drawing.Point(totalWidth,rect.Top);
                totalWidth += Border + ce.calcWidth;
                ce.ctl.Size = new Drawing.Size(ce.calcWidth, height);
            }




        }

        private void container_Resize(object sender, EventArgs e)
        {
            Drawing.Rectangle rect = new Drawing.Rectangle(0,Top,container.ClientSize.Width,LineHeight);
            layout(rect);
        }

        private void container_Disposed(object sender, EventArgs e)
        {
        }

        private void f_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Detaching on Closing stops later resizes of the form from laying out the controls
            // again; the new delegate compares equal to the one added in the constructor.
            container.Resize -= new EventHandler(container_Resize);
        }
    }
}
