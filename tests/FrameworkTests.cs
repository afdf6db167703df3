/*
 * Exercises New, Open, Save, Undo, Redo, How to play and Exit in the c4 game. The open/save
 * handler osh is called by reflection with a file name, where a file dialog would otherwise come
 * up. A saved game has one move per line, so lines drops blank lines before it is compared with
 * Harness.Moves. tempFile gives a new .s4 file under Harness.Home, with content, or for null only
 * a name.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;
using albhed;

namespace tests {
	/// <summary>
	/// The framework's commands, run in c4.
	/// </summary>
	public class FrameworkTests {
		static Type Game = typeof(c4.App);

		static string[] lines(string file) {
			return Array.FindAll(File.ReadAllLines(file), l => l.Length > 0);
		}

		static string tempFile(string content) {
			// The "N" format gives 32 hex digits without dashes, so each call gets a new name.
			string file = Path.Combine(Harness.Home, Guid.NewGuid().ToString("N") + ".s4");
			Directory.CreateDirectory(Harness.Home);
			if (content != null) File.WriteAllText(file, content);
			return file;
		}

		[Fact]
		public void NewOffersToSaveAChangedGameThenStartsOver() {
			Harness.Run(Game, f => {
				Harness.Drop(3);
				Assert.True(f.HasChanged);
				Harness.Menu(f, "New");
				// A Save As dialog comes up on the way; after it the game is empty and unchanged.
				Assert.Contains("Save As", Harness.Messages);
				Assert.Empty(Harness.Moves());
				Assert.False(f.HasChanged);
			});
		}

		[Fact]
		public void SaveWritesTheMovesAndSaveReusesTheName() {
			string file = tempFile(null);
			Harness.Run(Game, f => {
				Harness.Drop(3);
				Harness.Call(Harness.Field(f, "osh"), "save", file);
				Assert.Equal(Harness.Moves(), lines(file));
				// A drop in column 3 is saved as "3,5".
				Assert.Equal("3,5", lines(file)[0]);
				Harness.Drop(2);
				Harness.Menu(f, "Save");
				// Two drops with two replies make four lines, written again to the same file
				// without a dialog.
				Assert.Equal(4, lines(file).Length);
				Assert.Equal(Harness.Moves(), lines(file));
				// a save that fails keeps the game
				Harness.Call(Harness.Field(f, "osh"), "save", Path.Combine(file + ".none", "x.s4"));
				Assert.StartsWith("Can't save", Harness.Messages[0]);
				Assert.Equal(4, Harness.Moves().Length);
			});
		}

		[Fact]
		public void OpenReplaysAFileAndTheComputerReplies() {
			// One saved human move: opening replays it and the computer replies, giving two moves
			// with SideToMove 1.
			string file = tempFile("3,5\n");
			Harness.Run(Game, f => {
				Harness.Call(Harness.Field(f, "osh"), "open", file);
				Assert.Equal(2, Harness.Moves().Length);
				Assert.Equal("3,5", Harness.Moves()[0]);
				Assert.Equal(1, App.Board.SideToMove);
				Assert.False(f.HasChanged);
			});
		}

		[Fact]
		public void OpenOfABadFileSaysSoAndStartsANewGame() {
			// The same move twice can't be replayed, so the open fails.
			string file = tempFile("3,5\n3,5\n");
			Harness.Run(Game, f => {
				Harness.Drop(1);
				// Cleared so that open has no changed game to ask about.
				f.HasChanged = false;
				Harness.Call(Harness.Field(f, "osh"), "open", file);
				Assert.StartsWith("Can't open <" + file + ">", Harness.Messages[0]);
				Assert.Empty(Harness.Moves());
			});
		}

		[Fact]
		public void UndoStepsBackBothMovesAndRedoReplaysThem() {
			Harness.Run(Game, f => {
				Harness.Drop(3);
				Harness.Drop(3);
				string[] all = Harness.Moves();
				// One Undo takes back the computer's reply and the human's move: four moves become
				// two.
				Harness.Menu(f, "Undo");
				Assert.Equal(2, Harness.Moves().Length);
				Assert.Equal(1, App.Board.SideToMove);
				Harness.Menu(f, "Redo");
				Assert.Equal(all, Harness.Moves());
			});
		}

		[Fact]
		public void HowToPlayShowsTheGamesText() {
			Harness.Run(Game, f => {
				Harness.Menu(f, "How to play");
				Assert.Equal(new[] { App.HowToString }, Harness.Messages.ToArray());
			});
		}

		[Fact]
		public void ExitAsksToSaveAChangedGameAndKeepsTheOptions() {
			Harness.Run(Game, f => {
				App.Options.Depth = 4;
				Harness.Drop(3);
				Harness.Menu(f, "Exit");
				// Exit passes the save question and closes the window.
				Assert.False(f.Visible);
				Assert.Equal("Do you want to save the game?", Harness.Messages[0]);
			});
			// A second run loads the options the first one saved at exit.
			Harness.Run(Game, f => Assert.Equal(4, App.Options.Depth));
		}
	}
}
