/*
 * Drives the Othello application through a test harness: each test runs the game form, clicks
 * board cells on the game panel, and checks the recorded moves and the info text. Recorded games
 * are loaded by writing move lines to a .sot file and calling open on the form's osh field, so
 * play resumes from a known position.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;
using albhed;

namespace tests {
	public class OthelloTests {
		static Type Game = typeof(othello.App);
		// Two recorded games: after the first the human (blue) has no square to move to; after the
		// second the human's move 0,2 ends the game.
		const string BeforeHumanPass = "4,2\n5,2\n6,2\n2,3\n2,4\n6,1\n2,2\n7,2\n7,0\n5,0\n";
		const string BeforeLastMove = "2,4\n4,5\n5,3\n2,2\n4,6\n3,5\n1,1\n1,4\n0,4\n1,3\n";

		/// <summary>
		/// Cell width is gp.Width / 8, and the 2-pixel offset lands inside the cell; for example,
		/// width 400 and x = 4 give pixel 202.
		/// </summary>
		static void click(int x, int y) {
			Control gp = App.AppLogic.GamePanel;
			Harness.Click(gp, x * gp.Width / 8 + 2, y * gp.Height / 8 + 2);
		}

		static void open(Form f, string content) {
			// A fresh GUID name keeps each loaded game in its own file.
			string file = Path.Combine(Harness.Home, Guid.NewGuid().ToString("N") + ".sot");
			Directory.CreateDirectory(Harness.Home);
			File.WriteAllText(file, content);
			Harness.Call(Harness.Field(f, "osh"), "open", file);
		}

		[Fact]
		public void ALegalClickTurnsCoinsAndTheComputerAnswers() {
			Harness.Run(Game, f => {
				Assert.Equal("Your move! You: 2 Me: 2", Harness.Info(f));
				click(0, 0);
				Assert.Empty(Harness.Moves());
				click(4, 2);
				// One move is the human's, the other the computer's answer.
				Assert.Equal(2, Harness.Moves().Length);
				Assert.Equal("4,2", Harness.Moves()[0]);
				Assert.Equal("Your move! You: 3 Me: 3", Harness.Info(f));
			});
		}

		[Fact]
		public void AClickWithoutALegalMovePassesAndTheComputerMoves() {
			string saved = Path.Combine(Harness.Home, "pass.sot");
			Harness.Run(Game, f => {
				open(f, BeforeHumanPass);
				Assert.Equal(10, Harness.Moves().Length);
				Assert.Equal("Your move! You: 10 Me: 4", Harness.Info(f));
				click(0, 7);
				Assert.Equal(12, Harness.Moves().Length);
				// The human's pass is stored as -1,-1, followed by the computer's move.
				Assert.Equal("-1,-1", Harness.Moves()[10]);
				Harness.Call(Harness.Field(f, "osh"), "save", saved);
				string[] all = Harness.Moves();
				Harness.Call(Harness.Field(f, "osh"), "open", saved);
				Assert.Equal(all, Harness.Moves());
			});
		}

		[Fact]
		public void TheGameEndsWhenNeitherSideCanMoveAndTheResultNamesTheWinner() {
			Harness.Run(Game, f => {
				open(f, BeforeLastMove);
				Assert.False(App.Game.HasEnded);
				click(0, 2);
				Assert.True(App.Game.HasEnded);
				Assert.Equal(alphabeta.GameResult.WinHuman, App.Game.Result);
				Assert.Equal("You won", Harness.Info(f));
				Assert.Contains("You won", Harness.Messages);
				click(7, 7);
				// Ten loaded moves plus 0,2; the click after the game has ended adds none.
				Assert.Equal(11, Harness.Moves().Length);
			});
		}
	}
}
