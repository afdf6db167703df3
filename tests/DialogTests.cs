/*
 * Drives the settings, language and licence dialogs of the c4 and othello games. Each modal dialog
 * is answered by a function that fills its controls and presses a toolbar button. level builds
 * such an answer for the settings dialog, and searchedDepth reads the engine's reached ply, so a
 * test can see what a changed level does to the next search. The start count lives in a usage file
 * under Harness.Home; the tests write that file directly to reach a given count or to make it
 * unreadable.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Xunit;
using albhed;
using melsatix.lic;
using melsatix.ui;

namespace tests {
	/// <summary>
	/// Settings, Language and the licence, through the dialogs as a user meets them.
	/// </summary>
	public class DialogTests {
		static int searchedDepth() {
			// ReachedPly comes from the private engine field; after a click it tells how deep the
			// computer searched for its reply.
			return (int)Harness.Field(Harness.Field(App.Game, "_engine"), "ReachedPly");
		}

		/// <summary>
		/// Sets the dialog's first NumericUpDown to value, then presses button (0 OK, 1 Cancel) and
		/// gives the dialog's result.
		/// </summary>
		static Func<Form, DialogResult> level(int value, int button) {
			return f => {
				((NumericUpDown)Harness.Find(f, typeof(NumericUpDown), null)).Value = value;
				return Harness.Press(f, button);
			};
		}

		[Fact]
		public void SettingsOkSetsTheSearchDepthAndCancelDoesNot() {
			Harness.Run(typeof(c4.App), f => {
				Harness.Answer = level(3, 0);
				Harness.Menu(f, "Settings");
				Assert.Equal(3, App.Options.Depth);
				// A click near the left edge drops in the first column, so the computer answers
				// with the depth now in force.
				Harness.Click(App.AppLogic.GamePanel, 5, 60);
				Assert.Equal(3, searchedDepth());
				// Cancel with 5 leaves depth 3, both in the options and in the next search.
				Harness.Answer = level(5, 1);
				Harness.Menu(f, "Settings");
				Assert.Equal(3, App.Options.Depth);
				Harness.Click(App.AppLogic.GamePanel, 5, 60);
				Assert.Equal(3, searchedDepth());
			});
		}

		[Fact]
		public void LanguageOkSwitchesToGermanAndARestartKeepsIt() {
			try {
				Harness.Run(typeof(c4.App), f => {
					// Checks the German radio button and confirms with OK.
					Harness.Answer = d => {
						((RadioButton)Harness.Find(d, typeof(RadioButton), "German")).Checked = true;
						return Harness.Press(d, 0);
					};
					Harness.Menu(f, "Language");
					Assert.Equal("de", loc.L.Culture.TwoLetterISOLanguageName);
					Assert.Equal("de", App.Options.Language);
				});
				// The culture is reset before the second run, so the German menu there can only
				// come from the saved options.
				loc.L.Culture = new CultureInfo("en");
				Harness.Run(typeof(c4.App), f => Assert.Equal("Spiel", f.Menu.MenuItems[0].Text));
			} finally {
				loc.L.Culture = new CultureInfo("en");
				// Deletes the options file saved by the first run so that later runs don't load
				// German.
				File.Delete(Path.Combine(Harness.Home, "config", "Brivalio 4.options"));
			}
		}

		static string usageFile {
			// The file that holds the start count, under the data folder the harness sets.
			get { return Path.Combine(Harness.Home, "data", "ce-device", "Windows", "censlco.dll"); }
		}

		[Fact]
		public void AboutShowsTheLicenceStateAndAWrongCodeSaysSo() {
			string about = null, reply = null;
			Harness.Run(typeof(othello.App), f => {
				// Answer runs for every modal dialog. Any dialog other than the About box is the
				// reply to the registration: its text is kept and it is closed with OK.
				Harness.Answer = d => {
					if (d.GetType() != typeof(AboutBox)) {
						reply = Harness.Messages[Harness.Messages.Count - 1];
						return DialogResult.OK;
					}
					// Once handled, the About box stays open (None) until the reply has come, and
					// is then closed with OK.
					if (about != null) return reply == null ? DialogResult.None : Harness.Press(d, 0);
					// Keeps the title and the version label, to be checked after the run.
					about = d.Text + "|" + Harness.Find(d, typeof(Label), "Silkothello Version " + UIApp.Version).Text;
					Assert.StartsWith("Unregistered evaluation version. Please register! You used the software", labelStartingWith(d, "Unregistered"));
					Harness.Find(d, typeof(TextBox), null).Text = "oa1234";
					// The Register click is posted, so it runs after this answer returns, inside
					// the About box's modal loop, where the error message is answered in turn.
					d.BeginInvoke(new MethodInvoker(((Button)Harness.Find(d, typeof(Button), "Register")).PerformClick));
					return DialogResult.None;
				};
				Harness.Menu(f, "About");
			});
			Assert.Equal("About Silkothello|Silkothello Version 1.0.0", about);
			Assert.Equal("Registration code error", reply);
			Assert.False(UIApp.LicInfo.IsRegistered);
			// unregistered: the About box comes again when the game closes
			Assert.Equal("About Silkothello", Harness.Messages[Harness.Messages.Count - 1]);
		}

		static string labelStartingWith(Control parent, string start) {
			// Looks only at direct children, and gives an empty string when no label starts so.
			foreach (Control c in parent.Controls) if (c is Label && c.Text.StartsWith(start)) return c.Text;
			return "";
		}

		[Fact]
		public void StartsAreCountedAndPast20TheReminderIsOnTheBoard() {
			// A first run makes sure the usage file exists and gives the count to compare with.
			Harness.Run(typeof(othello.App), f => { });
			int first = UIApp.LicInfo.UsageCout;
			Harness.Run(typeof(othello.App), f => {
				Assert.Equal(first + 1, UIApp.LicInfo.UsageCout);
				// With few starts no red reminder is drawn on the board.
				Assert.Equal(0, redPixels());
			});
			// forty starts make the reminder certain
			UIApp.LicInfo.UsageCout = 39;
			UIApp.LicInfo.save();
			Harness.Run(typeof(othello.App), f => {
				Assert.Equal(40, UIApp.LicInfo.UsageCout);
				Assert.True(redPixels() > 0);
			});
		}

		[Fact]
		public void AnUnreadableUsageFileIsDeletedAndCountsAsUsedUp() {
			Harness.Run(typeof(othello.App), f => { });
			// Cut-off text can't be read back: the next start deletes the file, says so, and takes
			// 1001 as the count.
			File.WriteAllText(usageFile, "{ UsageCout=");
			Harness.Run(typeof(othello.App), f => Assert.Equal(1001, UIApp.LicInfo.UsageCout));
			Assert.Equal("Manipulated License file deleted!", Harness.Messages[0]);
		}

		static int redPixels() {
			// Counts only pixels of exactly Color.Red in a drawing of the game panel.
			Control gp = App.AppLogic.GamePanel;
			using (Bitmap bm = new Bitmap(gp.Width, gp.Height)) {
				gp.DrawToBitmap(bm, new Rectangle(0, 0, gp.Width, gp.Height));
				int n = 0;
				for (int y = 0; y < bm.Height; y++)
					for (int x = 0; x < bm.Width; x++)
						if (bm.GetPixel(x, y).ToArgb() == Color.Red.ToArgb()) n++;
				return n;
			}
		}
	}
}
