/*
 * Plays Halma by clicking the centres of holes, found with the panel's getBallRect. The checks
 * read the board cells, the saved moves and the progress counters valHu and valCo by reflection.
 * position clears every valid hole of the 21 by 21 board and places pieces from x,y pairs (1
 * human, -1 computer). It also sets both counters to what the pieces' rows imply, so a test can
 * start from any layout; a side has won when its counter reaches DestVal.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;
using albhed;

namespace tests {
	public class HalmaTests {
		static Type Game = typeof(halma.App);

		static halma.Board board { get { return (halma.Board)App.Board; } }

		static int[,] cells { get { return (int[,])Harness.Field(board, "board"); } }

		/// <summary>
		/// The progress value the tests expect for a side with all its pieces home.
		/// </summary>
		const int DestVal = 120;

		static int progress(string side) {
			return (int)Harness.Field(board, side);
		}

		static void click(int x, int y) {
			Control gp = App.AppLogic.GamePanel;
			Rectangle r = (Rectangle)Harness.Call(gp, "getBallRect", x, y);
			Harness.Click(gp, r.X + r.Width / 2, r.Y + r.Height / 2);
		}

		/// <summary>
		/// Empties the holes and puts the pieces; the progress of each side is what its moves from
		/// the start rows would have made (ten pieces: rows 15-18 for the human, 2-5 for the computer).
		/// </summary>
		static void position(int[] human, int[] computer) {
			int[,] b = cells;
			for (int y = 0; y < 21; y++) for (int x = 0; x < 21; x++) if (b[y, x] != halma.Board.InvalidValue) b[y, x] = 0;
			int rowsHu = 0, rowsCo = 0;
			// Pairs are x then y, while cells are indexed [y, x].
			for (int i = 0; i < human.Length; i += 2) { b[human[i + 1], human[i]] = 1; rowsHu += human[i + 1]; }
			for (int i = 0; i < computer.Length; i += 2) { b[computer[i + 1], computer[i]] = -1; rowsCo += computer[i + 1]; }
			// Human start rows add up to 160 (18, 17 twice, 16 three times, 15 four times), and
			// the counter grows as rows shrink. Computer start rows add up to 40. Ten human pieces
			// in rows 2 to 5 give 160 - 40 = 120.
			Harness.SetField(board, "valHu", 160 - rowsHu);
			Harness.SetField(board, "valCo", rowsCo - 40);
		}

		/// <summary>
		/// One piece in row 2, two in row 3, three in row 4, four in row 5.
		/// </summary>
		static readonly int[] computerStart = { 10, 2, 9, 3, 11, 3, 8, 4, 10, 4, 12, 4, 7, 5, 9, 5, 11, 5, 13, 5 };

		[Fact]
		public void SelectAPieceThenStepAndTheComputerAnswers() {
			Harness.Run(Game, f => {
				Assert.Equal("Your move! Progress You: 0% I: 0%", Harness.Info(f));
				// None of the first four clicks makes a move: an empty hole, then the piece at
				// 9,15, a computer piece and a hole it can't reach.
				click(8, 14);
				click(9, 15);
				click(10, 4);
				click(9, 11);
				Assert.Empty(Harness.Moves());
				click(7, 15);
				click(8, 14);
				// The human step and the computer's reply.
				Assert.Equal(2, Harness.Moves().Length);
				Assert.Equal("7,15;8,14", Harness.Moves()[0]);
				Assert.Equal(0, cells[15, 7]);
				Assert.Equal(1, cells[14, 8]);
				// One row gained, 15 to 14, gives valHu 1, which the status line still shows as
				// 0%.
				Assert.Equal(1, progress("valHu"));
				Assert.True(progress("valCo") > 0);
				Assert.Matches(@"^Your move! Progress You: 0% I: \d+%$", Harness.Info(f));
			});
		}

		[Fact]
		public void AChainOfJumpsIsOneMove() {
			Harness.Run(Game, f => {
				// The piece at 10,14 jumps over 11,13 to 12,12, then over 13,11 to 14,10.
				position(new[] { 10, 14, 11, 13, 13, 11, 10, 18, 9, 17, 11, 17, 8, 16, 10, 16, 12, 16, 7, 15 }, computerStart);
				click(10, 14);
				click(14, 10);
				Assert.Equal("10,14;14,10", Harness.Moves()[0]);
				// cells[10, 14] is row 10, column 14.
				Assert.Equal(1, cells[10, 14]);
				Assert.Equal(0, cells[14, 10]);
				Assert.Equal(2, Harness.Moves().Length);
			});
		}

		[Fact]
		public void AllPiecesInTheFarCornerEndTheGame() {
			Harness.Run(Game, f => {
				// Nine human pieces already fill the far corner except 7,5, and the tenth, at 6,6,
				// steps in. Rows 2+3+3+4+4+4+5+5+5+6 = 41 give 119, and the step makes 120.
				position(new[] { 10, 2, 9, 3, 11, 3, 8, 4, 10, 4, 12, 4, 9, 5, 11, 5, 13, 5, 6, 6 },
					new[] { 2, 10, 4, 10, 6, 10, 8, 10, 10, 10, 12, 10, 14, 10, 16, 10, 18, 10, 3, 11 });
				click(6, 6);
				click(7, 5);
				Assert.Equal(DestVal, progress("valHu"));
				Assert.True(App.Game.HasEnded);
				Assert.Equal(alphabeta.GameResult.WinHuman, App.Game.Result);
				Assert.Equal("You won", Harness.Info(f));
				// The game ends with the human move, so no reply is recorded.
				Assert.Single(Harness.Moves());
			});
		}

		[Fact]
		public void TheComputerWinsWhenItsLastPieceArrives() {
			Harness.Run(Game, f => {
				// the computer's last piece at 11,13 steps to 12,14 in the human's start corner
				position(new[] { 2, 10, 4, 10, 6, 10, 8, 10, 10, 10, 12, 10, 14, 10, 16, 10, 18, 10, 3, 11 },
					new[] { 10, 18, 9, 17, 11, 17, 8, 16, 10, 16, 12, 16, 7, 15, 9, 15, 13, 15, 11, 13 });
				// The human's step is an ordinary one; the win comes from the computer's reply,
				// which brings valCo to DestVal.
				click(2, 10);
				click(3, 9);
				Assert.Equal(DestVal, progress("valCo"));
				Assert.Equal(alphabeta.GameResult.WinComputer, App.Game.Result);
				Assert.Equal("I won", Harness.Info(f));
			});
		}
	}
}
