using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using melsatix.ui;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests {
	/// <summary>
	/// Starts a game through its Main, as a user does, runs the steps from its message loop once
	/// the first game has started, then closes the window. Modal dialogs that come up on the way
	/// are answered by Answer (None: not yet); their texts, or titles, are kept in Messages.
	/// </summary>
	static class Harness {
		public static List<string> Messages = new List<string>();
		public static Func<Form, DialogResult> Answer;
		/// <summary>
		/// The options, the licence file and the registry of the test runs go to a folder of their
		/// own, not to the user's.
		/// </summary>
		public static readonly string Home = Path.Combine(Path.GetTempPath(), "games-tests-" + Guid.NewGuid().ToString("N"));
		static Harness() {
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Home, "config"));
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Home, "data"));
			Environment.SetEnvironmentVariable("HOME", Home);
		}
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

		public static object Field(object o, string name) {
			Type t = o as Type ?? o.GetType();
			for (; t != null; t = t.BaseType) {
				FieldInfo fi = t.GetField(name, Any | BindingFlags.DeclaredOnly);
				if (fi != null) return fi.GetValue(o is Type ? null : o);
			}
			throw new MissingFieldException(name);
		}

		public static void SetField(object o, string name, object value) {
			for (Type t = o.GetType(); t != null; t = t.BaseType) {
				FieldInfo fi = t.GetField(name, Any | BindingFlags.DeclaredOnly);
				if (fi != null) { fi.SetValue(o, value); return; }
			}
			throw new MissingFieldException(name);
		}

		public static object Call(object o, string name, params object[] args) {
			Type t = o as Type ?? o.GetType();
			for (; t != null; t = t.BaseType) {
				MethodInfo mi = t.GetMethod(name, Any | BindingFlags.DeclaredOnly);
				if (mi != null) return mi.Invoke(o is Type ? null : o, args);
			}
			throw new MissingMethodException(name);
		}

		/// <summary>The status line of the game window.</summary>
		public static string Info(Form f) {
			foreach (Control c in f.Controls) if (c is Label) return c.Text;
			return null;
		}

		/// <summary>The moves of the game so far, as they are saved.</summary>
		public static string[] Moves() {
			return albhed.App.Game.GameMovesAsString.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>A click on a column of the c4 board.</summary>
		public static void Drop(int col) {
			Control gp = albhed.App.AppLogic.GamePanel;
			int fw = Math.Min(gp.ClientSize.Width / 7, gp.ClientSize.Height / 7);
			Click(gp, col * fw + fw / 2, 3 * fw);
		}

		/// <summary>A key down as the message loop hands it to the focused control.</summary>
		public static void Key(Control c, Keys k) {
			Message m = Message.Create(c.Handle, 0x100, (IntPtr)(int)k, IntPtr.Zero);
			if (c.PreProcessControlMessage(ref m) != PreProcessControlState.MessageProcessed) Call(c, "WndProc", m);
		}

		public static void Click(Control c, int x, int y) {
			Call(c, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
		}

		/// <summary>
		/// Clicks the menu item with this text (without "...") somewhere in the main menu.
		/// </summary>
		public static void Menu(Form f, string text) {
			MenuItem mi = find(f.Menu.MenuItems, text);
			Assert.True(mi != null, "no menu item " + text);
			mi.PerformClick();
		}
		static MenuItem find(Menu.MenuItemCollection items, string text) {
			foreach (MenuItem mi in items) {
				if (mi.Text.TrimEnd('.') == text) return mi;
				MenuItem sub = find(mi.MenuItems, text);
				if (sub != null) return sub;
			}
			return null;
		}

		static DialogResult defaultAnswer(Form f) {
			return DialogResult.No;
		}

		/// <summary>
		/// Presses a button of the dialog's toolbar (0 is OK, 1 Cancel) and gives the result.
		/// </summary>
		public static DialogResult Press(Form f, int button) {
			foreach (Control c in f.Controls) {
				ToolBar tb = c as ToolBar;
				if (tb != null) Call(tb, "OnButtonClick", new ToolBarButtonClickEventArgs(tb.Buttons[button]));
			}
			return f.DialogResult;
		}

		public static Control Find(Control parent, Type type, string text) {
			foreach (Control c in parent.Controls) {
				if (type.IsInstanceOfType(c) && (text == null || c.Text == text)) return c;
				Control inner = Find(c, type, text);
				if (inner != null) return inner;
			}
			return null;
		}

		static List<Form> answering = new List<Form>();
		static Exception failure;
		/// <summary>
		/// Mono's file dialogs read their folder on a thread of their own, which fails when the
		/// dialog is gone before it ends: they are answered once they have been open a while.
		/// </summary>
		static Dictionary<Form, DateTime> fileDialogs = new Dictionary<Form, DateTime>();

		static void answerDialogs(object sender, EventArgs e) {
			List<Form> open = new List<Form>();
			foreach (Form f in Application.OpenForms) open.Add(f);
			foreach (Form f in open) {
				if (f == UIApp.MainForm || !f.Visible || !f.Modal || answering.Contains(f)) continue;
				if (f.GetType().FullName.StartsWith("System.Windows.Forms.CommonDialog")) {
					if (!fileDialogs.ContainsKey(f)) fileDialogs[f] = DateTime.Now;
					if (DateTime.Now - fileDialogs[f] < TimeSpan.FromMilliseconds(500)) continue;
					fileDialogs.Remove(f);
				}
				answering.Add(f);
				FieldInfo text = f.GetType().GetField("msgbox_text", Any);
				Messages.Add(text != null ? (string)text.GetValue(f) : f.Text);
				DialogResult r = DialogResult.Cancel;
				try {
					r = (Answer ?? defaultAnswer)(f);
				} catch (Exception ex) {
					failure = failure ?? ex;
				}
				if (r != DialogResult.None) f.DialogResult = r;
				answering.Remove(f);
			}
		}

		public static void Run(Type app, Action<albhed.ABForm> steps) {
			FormCache.clear();
			typeof(UIApp).GetField("options", Any).SetValue(null, null);
			// the first game is started by the first paint
			loop(() => app.GetMethod("Main", Any).Invoke(null, null),
				() => albhed.App.Form != null && !(bool)Field(albhed.App.Form, "fFirst"),
				() => steps(albhed.App.Form));
		}

		/// <summary>
		/// Runs form as a program's main window and the steps once it is shown.
		/// </summary>
		public static void Show(Form form, Action steps) {
			UIApp.MainForm = form;
			loop(() => Application.Run(form), () => true, steps);
		}

		static void loop(Action run, Func<bool> ready, Action steps) {
			Messages.Clear();
			Exception err = null;
			Timer closer = new Timer();
			closer.Interval = 50;
			closer.Tick += new EventHandler(answerDialogs);
			EventHandler idle = null;
			idle = delegate {
				Form form = UIApp.MainForm;
				if (form == null || !form.Visible || !ready()) return;
				Application.Idle -= idle;
				try {
					steps();
				} catch (Exception ex) {
					err = ex;
				}
				Answer = null;
				form.Close();
			};
			Application.Idle += idle;
			closer.Start();
			try {
				run();
			} finally {
				closer.Stop();
				closer.Dispose();
				Application.Idle -= idle;
				Answer = null;
			}
			err = err ?? failure;
			failure = null;
			if (err != null) throw new Exception("step failed", err);
		}
	}
}
