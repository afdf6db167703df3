/*
 * Plays the c4 game through the harness, as a user does: keys and column clicks go to the game
 * panel. The board is checked through StringValue, whose columns are separated by '/', and through
 * the game's result and status line. App.Game.init sets up a position from such a string before a
 * step. The last test reaches the engine's move recorder by reflection and checks that the reply
 * is among the moves of the deepest search.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using albhed;

namespace tests {
	public class C4Tests {
		static Type Game = typeof(c4.App);

		static c4.Board board { get { return (c4.Board)App.Board; } }

		/// <summary>The balls of a column from the bottom, 1 for the human and 0 for the computer.</summary>
		static string column(int x) {
			return board.StringValue.Split('/')[x];
		}

		static int balls() {
			// Counts the characters without the separators, which gives the number of balls: 0 on
			// an empty board, plus 2 for each human drop with its reply.
			return board.StringValue.Replace("/", "").Length;
		}

		[Fact]
		public void StartsWithBoardShownAndPlaysAgainstTheComputer() {
			Harness.Run(Game, f => {
				Assert.Equal(new[] { "Game", "Extra" }, new[] { f.Menu.MenuItems[0].Text, f.Menu.MenuItems[1].Text });
				Control gp = App.AppLogic.GamePanel;
				Assert.True(gp.Visible && gp.Width > 100 && gp.Bottom <= f.ClientSize.Height);
				Assert.Equal(0, balls());
				// keys: Right Right Enter drops in the third column, Left wraps to the last, Down drops
				foreach (Keys k in new[] { Keys.Right, Keys.Right, Keys.Enter }) Harness.Key(gp, k);
				// The human's ball is at the bottom of the third column (index 2), and the
				// computer's reply makes two balls.
				Assert.StartsWith("1", column(2));
				Assert.Equal(2, balls());
				Assert.Equal("Your move!", Harness.Info(f));
				// The cursor is still on column 2: Left goes to 1, then 0, then wraps to 6, where
				// Down drops.
				foreach (Keys k in new[] { Keys.Left, Keys.Left, Keys.Left, Keys.Down }) Harness.Key(gp, k);
				Assert.Contains("1", column(6));
				Harness.Drop(3);
				Assert.Contains("1", column(3));
				// Three human drops with three replies: 6 balls.
				Assert.Equal(6, balls());
			});
		}

		[Fact]
		public void FullColumnIsIgnored() {
			Harness.Run(Game, f => {
				// "101010" fills column 0 with six balls, so the drop there adds nothing and
				// SideToMove stays 1.
				App.Game.init("101010");
				Harness.Drop(0);
				Assert.Equal(6, balls());
				Assert.Equal(1, App.Board.SideToMove);
			});
		}

		[Fact]
		public void FourInARowEndsTheGameWithTheResult() {
			Harness.Run(Game, f => {
				// Three human balls in column 0 and three computer balls in column 1; the drop on
				// column 0 makes four.
				App.Game.init("111/000");
				Harness.Drop(0);
				Assert.True(App.Game.HasEnded);
				Assert.Equal(alphabeta.GameResult.WinHuman, App.Game.Result);
				Assert.Equal("You won", Harness.Info(f));
				Assert.Contains("You won", Harness.Messages);
				// After the end a further drop is ignored: the 6 set up plus the winning drop give
				// 7.
				Harness.Drop(1);
				Assert.Equal(7, balls());
			});
		}

		[Fact]
		public void ComputerWinsWhenItCanConnectFour() {
			Harness.Run(Game, f => {
				// the computer (0) has three in column 1; the human plays elsewhere
				App.Game.init("1/000/1//1");
				Harness.Drop(6);
				Assert.Equal(alphabeta.GameResult.WinComputer, App.Game.Result);
				Assert.Equal("I won", Harness.Info(f));
				// at level 4 it fills the gap in 0 0 _ 0 rather than block the human's column
				App.Game.Depth = 4;
				// Computer balls lie at the bottom of columns 0, 1 and 3, and human balls fill
				// columns 5 (two) and 6 (one). The drop on 5 makes three human balls there, and
				// the computer's ball in column 2 completes its bottom row.
				App.Game.init("0/0//0//11/1");
				Harness.Drop(5);
				Assert.Equal(alphabeta.GameResult.WinComputer, App.Game.Result);
			});
		}

		[Fact]
		public void AtAHigherLevelTheComputerPlaysAMoveOfItsDeepestSearch() {
			Harness.Run(Game, f => {
				App.Game.Depth = 5;
				// The recorder lists what each search depth found; the depth of its first entry is
				// taken as the deepest.
				object recorder = Harness.Field(Harness.Call(App.Game, "get_engine"), "mr");
				// Ten rounds from the same position; in each one the reply must be one of the
				// moves recorded at that depth.
				for (int n = 0; n < 10; n++) {
					App.Game.init("10//////");
					Harness.Drop(2);
					Array found = (Array)Harness.Call(recorder, "getMoveList");
					int deepest = (int)Harness.Field(found.GetValue(0), "depth");
					// Moves()[0] is the human's drop and [1] the computer's reply.
					string reply = Harness.Moves()[1];
					Assert.Contains(found.Cast<object>(), r => (int)Harness.Field(r, "depth") == deepest && Harness.Field(r, "move").ToString() == reply);
				}
			});
		}
	}
}
