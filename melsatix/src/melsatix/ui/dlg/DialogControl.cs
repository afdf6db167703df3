/*
 * Binds one field or property, found by reflection, to a Windows Forms control. init builds either
 * a check box for bool, or a label plus text box for int and string, at the given y. It lays them
 * out, adds them to the parent and hooks validation; other member types get no control.
 * setControlValue copies the member's value into the control and remembers the object so
 * validators can see it. getControlValue writes the edited value back.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Drawing;

namespace melsatix.ui.dlg
{
	/// <summary>
	/// Summary for DialogControl.
	/// </summary>
	class DialogControl
	{

		/// <summary>
		/// Pixels per character times 100, so each character is 6 pixels wide.
		/// </summary>
		const int LayoutFactor = 600;
	
		internal AttributedDialog dialog;
		internal DLayoutAttribute layout;
		internal MemberInfo member;
		/// <summary>
		/// Which object of an array given to executeDialog holds the member.
		/// </summary>
		internal int objIndex;
		internal Control ctl;
		internal Control labelCtl;
		internal int width;
		internal int height;
		internal IDlgElemValidator[] validators;
		object outerObject;

		/// <summary>
		/// Rebuilds the array with the new validator at the end. Validators run in the order added:
		/// integer check, then range attribute, then the layout's own validator.
		/// </summary>
		private void addValidator(IDlgElemValidator vali)
		{
			ArrayList a = (validators == null) ? new ArrayList() : new ArrayList(validators);
			a.Add(vali);
			validators = a.ToArray(typeof(IDlgElemValidator)) as IDlgElemValidator[];
		}

		private Type FieldType {
			get {
				FieldInfo f = member as FieldInfo;
				if (f!=null)
					return f.FieldType;
				PropertyInfo p = member as PropertyInfo;
				if (p!=null)
					return p.PropertyType;
				return null;
			}
		}

		private void initBool(int y)
		{
			CheckBox c = new CheckBox();
			c.Location = new Point(4, y);
			c.Text = layout.text;
			// The extra 30 pixels leave room for the check mark. For example, "Enabled" gives 7*6
			// + 30 = 72.
			c.Width = (layout.text.Length * LayoutFactor / 100) + 30;
			ctl = c;
		}

		private int nChars2Width(int nChars)
		{
			return nChars * LayoutFactor / 100;
		}
		
		private TextBox initTextBoxBase(int y)
		{
			Label l = new Label();
			l.Text = layout.text;
			l.Location = new Point(4, y);
			l.Width = (layout.text.Length * LayoutFactor / 100);
			labelCtl = l;
			TextBox tb = new TextBox();
			// Shifts the label 2 pixels below the text box top after the box is placed. Both then
			// get the larger of the two heights.
			l.Top += 2;
			tb.Location = new Point(l.Right + 4, y);
			tb.Width = 100;
			UIHelper.addSipWatcher(tb);
			ctl = tb;
			int h = Math.Max(l.Height, tb.Height);
			l.Height = tb.Height = h;
			return tb;
		}

		private void initInt(int y)
		{
			TextBox tb = initTextBoxBase(y);
			tb.Width = nChars2Width(6);
			addValidator(new IntStringValidator());
			DIntValueRangeAttribute range = System.Attribute.GetCustomAttribute(member, typeof(DIntValueRangeAttribute)) as DIntValueRangeAttribute;
			if (range!=null) {
				addValidator(range);
			}
		}

		private void initString(int y)
		{
			TextBox tb = initTextBoxBase(y);
			tb.Width = nChars2Width(layout.CharWidth);
		}

		/// <summary>
		/// width and height grow to cover every control added, and DialogPage uses them to stack
		/// and size the page.
		/// </summary>
		internal void init(int y, Control parent)
		{
			Type t = FieldType;
			if (t==typeof(bool)) {
				initBool(y);
			} else if (t==typeof(int)) {
				initInt(y);
			} else if (t==typeof(string)) {
				initString(y);
			}
			if (labelCtl!=null && ctl!=null) {
				ControlLineLayouter cll = new ControlLineLayouter(parent);
				cll.Top = ctl.Top;
				cll.Border = DialogPage.SpaceX;
				cll.add(labelCtl, labelCtl.Width, labelCtl.Width);
				cll.add(ctl, ctl.Width, ctl.Width);
			}
			if (labelCtl !=null) {
				height = Math.Max(height, labelCtl.Height);
				width = Math.Max(width, labelCtl.Right);
				parent.Controls.Add(labelCtl);
			}
			if (ctl!=null) {
				height = Math.Max(height, ctl.Height);
				width = Math.Max(width, ctl.Right);
				if (layout.validator!=null) {
					addValidator(layout.validator);
				}
				// The Validating handler is only hooked when at least one validator was collected,
				// so an unvalidated control never triggers the error path.
				if (validators!=null) {
					ctl.Validating += new CancelEventHandler(validator_Validating);
				}
				parent.Controls.Add(ctl);
			}
		}
		
		object rGetValue(object obj)
		{
			FieldInfo f = member as FieldInfo;
			if (f!=null)
				return f.GetValue(obj);
			PropertyInfo p = member as PropertyInfo;
			if (p!=null)
				return p.GetValue(obj, null);
			return null;
		}

		void rSetValue(object obj, object val)
		{
			FieldInfo f = member as FieldInfo;
			if (f!=null) {
				f.SetValue(obj, val);
				return;
			}
			PropertyInfo p = member as PropertyInfo;
			if (p!=null) {
				p.SetValue(obj, val, null);
			}
		}

		internal void setControlValue(object obj)
		{
			// Kept so validator_Validating can pass the edited object to each validator.
			outerObject = obj;
			Type t = FieldType;
			if (t==typeof(bool)) {
				CheckBox c = ctl as CheckBox;
				bool b = (bool) rGetValue(obj);
				c.Checked = b;
				return;
			}
			if (t==typeof(int)) {
				ctl.Text = rGetValue(obj).ToString();
				return;
			}
			if (t == typeof(string)) {
				object o = rGetValue(obj);
				if (o == null) {
					// A null string member shows as an empty box, and on OK it is written back as
					// the box's text rather than null.
					ctl.Text = null;
				} else {
					ctl.Text = o.ToString();
				}
				return;
			}
		}

		internal void getControlValue(object obj)
		{
			Type t = FieldType;
			if (t==typeof(bool)) {
				CheckBox c = ctl as CheckBox;
				rSetValue(obj, c.Checked);
				return;
			}
			if (t==typeof(int)) {
				// Surrounding spaces are trimmed before conversion. Text that is not an integer
				// makes Convert.ToInt32 throw here, so this relies on validation having passed.
				rSetValue(obj, System.Convert.ToInt32(ctl.Text.Trim()));
				return;
			}
			if (t==typeof(string)) {
				rSetValue(obj, ctl.Text);
			}
		}


		
		// validation //////////////////////////////
		private void provideErrorInfo(string msg)
		{
			string s = string.Format("{0} {1}", layout.text, msg);
			// Setting hasInvalidControl is what makes AttributedDialog's closing check cancel the
			// close.
			dialog.hasInvalidControl = true;
			MessageBox.Show(s, "Dialog Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
		}

		void int_Validating(object sender, CancelEventArgs e)
		{
			if (dialog.fIgnoreValidate || e.Cancel)
				return;
			Control ctl = sender as Control;
			string str = ctl.Text;
			try {
				System.Convert.ToInt32(str);
			} catch (Exception) {
				e.Cancel = true;
			}
			if (e.Cancel) {
				provideErrorInfo("must be an integer number");
				ctl.Focus();
			}
		}

		/// <summary>
		/// Stops at the first validator that fails and shows its message. That way a later
		/// validator only sees text that every earlier one accepted.
		/// </summary>
		void validator_Validating(object sender, CancelEventArgs e)
		{
			// Returns early if an earlier handler already cancelled or the dialog is skipping
			// validation, so only one message box appears.
			if (dialog.fIgnoreValidate || e.Cancel)
				return;
			Control ctl = sender as Control;
			string str = ctl.Text;
			string errMsg = string.Empty;
			for (int i=0; i < validators.Length; i++) {
				bool fValid = validators[i].isValid(str, outerObject, ref errMsg);
				if (!fValid) {
					e.Cancel = true;
					break;
				}
			}
			if (e.Cancel) {
				provideErrorInfo(errMsg);
				ctl.Focus();
			}
		}

	} // class DialogControl
} // ns
