using System;
using System.Windows.Forms;
using melsatix.ui;
using melsatix.ui.dlg;

namespace example {
	/// <summary>
	/// An object whose attributes describe its dialog.
	/// </summary>
	[DProperties("Player")]
	public class Player {
		[DLayout("Name")]
		public string Name = "Ann";
		[DLayout("Level"), DIntValueRange(1, 10)]
		public int Level = 3;
		[DLayout("Sound")]
		public bool Sound = true;

		public Player copy() {
			return (Player)MemberwiseClone();
		}

		public override string ToString() {
			return string.Format("{0}, level {1}, sound {2}", Name, Level, Sound ? "on" : "off");
		}
	}

	/// <summary>
	/// Edit > Player... opens the dialog on a copy of the player; each OK becomes an action that
	/// Undo takes back and Redo makes again.
	/// </summary>
	public class ExampleForm : Form {
		Player player = new Player();
		Label info = new Label();
		UndoRedoHandler undoRedo = new UndoRedoHandler();

		public ExampleForm() {
			Text = "melsatix example";
			MainMenu menu = new MainMenu();
			MenuItem edit = new MenuItem("Edit");
			menu.MenuItems.Add(edit);
			Menu = menu;
			ToolBar tb = new ToolBar();
			Controls.Add(tb);
			CmdItem.add(edit, "Player...", new EventHandler(editClick));
			undoRedo.init(edit, tb);
			info.Dock = DockStyle.Bottom;
			Controls.Add(info);
			showPlayer();
		}

		void editClick(object sender, EventArgs e) {
			Player edited = player.copy();
			if (AttributedDialog.executeDialog(edited, this) != DialogResult.OK)
				return;
			undoRedo.doAction("Player", true, new UndoRedoHandler.ActionDelegate(apply), new object[] { player.copy(), edited });
		}

		void apply(bool fDo, object[] args) {
			player = ((Player)args[fDo ? 1 : 0]).copy();
			showPlayer();
		}

		void showPlayer() {
			info.Text = player.ToString();
		}

		[STAThread]
		static void Main() {
			Application.Run(new ExampleForm());
		}
	}
}
