using System;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;

namespace melsatix.ui.dlg
{
	/// <summary>
	/// Summary for AttributedDialog.
	/// </summary>
	public class AttributedDialog
	{
		DialogForm mainForm;
		ArrayList alPages = new ArrayList();
		/// <summary>
		/// Dialogs are cached: by object type when executeDialog is given one object, and by dialog
		/// name when it is given several. The form is built once and reused on later calls.
		/// </summary>
		static Hashtable htTypes2Dialogs = new Hashtable();
		internal bool fIgnoreValidate = false;
		internal bool hasInvalidControl = false;
		/// <summary>
		/// Index of the object that prepare is describing, in the array given to executeDialog.
		/// </summary>
		int objIndex = 0;


		/// <summary>
		/// Returns the page with this name, creating it on first use. Pages keep the order of their
		/// first appearance.
		/// </summary>
		private DialogPage findPage(string name)
		{
			foreach (DialogPage page in alPages) {
				if (page.name == name)
					return page;
			}
			DialogPage dp = new DialogPage();
			dp.name = name;
			alPages.Add(dp);
			return dp;
		}
		
		

		private void initPages()
		{
			// prepared to have a TabControl 
			bool fManyPages = alPages.Count > 1;
			Control parent;
			if (fManyPages) {
				parent = new TabControl();
			} else {
				parent = new Control();
			}
			
			int maxX=0, maxY=0;
			foreach(DialogPage page in alPages) {
				page.init(fManyPages, parent);
				maxX = Math.Max(maxX, page.maxX);
				maxY = Math.Max(maxY, page.maxY);
			}
			// Extra space for the tab strip and the tab border around the pages.
			if (parent is TabControl) {
				maxX += 10;
				maxY += 24;
			}
			parent.Size = new Size(maxX, maxY);
			// Filling the form keeps the pages below the OK/Cancel toolbar where it docks at the top.
			parent.Dock = DockStyle.Fill;
			mainForm = new DialogForm(this);
			mainForm.Size = new Size(500,500);
			mainForm.Closing += new CancelEventHandler(mainForm_Closing);
			mainForm.Controls.Add(parent);
			UIHelper.addOKCancel(mainForm);
			UIHelper.setFlatStyleToSystem(mainForm);
		}

		/// <summary>
		/// Each member marked with DLayoutAttribute becomes one control. Members without a page
		/// name are placed on "_Default_".
		/// </summary>
		private void prepare(Type type, string pageName)
		{
			Cursor old = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			MemberInfo[] mis = type.GetMembers();
			foreach(MemberInfo mi in mis) {
				if (mi is FieldInfo || mi is PropertyInfo) {
					DLayoutAttribute layout = System.Attribute.GetCustomAttribute(mi, typeof(DLayoutAttribute)) as DLayoutAttribute;
					if (layout!=null) {
						if (pageName==null) {
							pageName = "_Default_";
						}
						DialogPage page = findPage(pageName);
						DialogControl ctl = new DialogControl();
						ctl.member = mi;
						ctl.layout = layout;
						ctl.dialog = this;
						ctl.objIndex = objIndex;
						page.controls.Add(ctl);
					}
				}
			}
			// Pages are built on every call. When executeDialog is given several objects, prepare
			// runs once per object.
			initPages();
			DPropertiesAttribute pro = System.Attribute.GetCustomAttribute(type, typeof(DPropertiesAttribute)) as DPropertiesAttribute;
			if (pro!=null) {
				mainForm.Text = pro.text;
			} else {
				mainForm.Text = type.Name;
			}
			Cursor.Current = old;
		}

		
		void setControlValues(object o)
		{
			// When an array is passed, each control is bound to the element it was prepared from,
			// so pages may be shared or missing.
			for (int i=0; i < alPages.Count; i++) {
				DialogPage editPage = alPages[i] as DialogPage;
				editPage.setControlValues(o);
			}
		}

		void getControlValues(object o)
		{
			for (int i=0; i < alPages.Count; i++) {
				DialogPage editPage = alPages[i] as DialogPage;
				editPage.getControlValues(o);
			}
		}

		
		DialogResult run(Form parent, object o)
		{
			setControlValues(o);
			// Validation is switched back on before the form is shown.
			fIgnoreValidate = false;
			DialogResult dr = UIHelper.showDialogFormHideParent(mainForm, parent);
			if (dr == DialogResult.OK) {
				// Values are written back only when the user presses OK. Cancel leaves the objects
				// unchanged.
				getControlValues(o);
			}
			return dr;
		}


		public static DialogResult executeDialog(object o, Form parent)
		{
			Type t = o.GetType();
			AttributedDialog ed = htTypes2Dialogs[t] as AttributedDialog;
			if (ed==null) {
				ed = new AttributedDialog();
				ed.prepare(t, null);
				htTypes2Dialogs[t] = ed;
			}
			return ed.run(parent, o);
		}

		public static DialogResult executeDialog(string dlgName, object[] al, string[] pageNames, Form parent)
		{
			AttributedDialog ed = htTypes2Dialogs[dlgName] as AttributedDialog;
			if (ed == null) {
				ed = new AttributedDialog();
				for (int i = 0; i < al.Length; i++) {
					// pageNames must have the same length as al. Objects with the same page name
					// share a single page.
					ed.objIndex = i;
					ed.prepare(al[i].GetType(), pageNames[i]);
				}
				htTypes2Dialogs[dlgName] = ed;
			}
			return ed.run(parent, al);
		}

		private void mainForm_Closing(object sender, CancelEventArgs e)
		{
			if (fIgnoreValidate)
				return;
			// Validating the fields raises their Validating events (taking the focus away does
			// not on every platform). The validator sets hasInvalidControl on failure, and that
			// keeps the form open.
			hasInvalidControl = false;
			mainForm.ValidateChildren();
			if (hasInvalidControl) {
				e.Cancel = true;
			}
		}


		
	}
}
