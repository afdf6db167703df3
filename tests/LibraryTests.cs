/*
 * Tests the shared libraries directly: the attribute-driven dialog, undo/redo and history lists,
 * the text serializer, the cache, utility and date helpers, byte conversion, drawing, fonts,
 * background work, window-state watchers, and the device and dialog helpers. Forms that need a
 * message loop run under Harness.Show, with their modal dialogs answered through Harness.Answer;
 * the other tests call the library with no window. The types at the top are test data: Record
 * holds each kind of value the serializer writes, Person and Address carry the dialog attributes,
 * and Item is a plain object.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Win32;
using Xunit;
using melsatix;
using melsatix.ce;
using melsatix.drawing;
using GraphicsHelper = melsatix.drawing.GraphicsHelper;
using melsatix.ui;
using melsatix.ui.controls;
using melsatix.ui.dlg;
using solritec;
using solritec.async;
using synovik;

namespace tests {
	public enum Colour { Red, Green }

	public class Item {
		public string Name;
		public int Count;
	}

	public class Record {
		public int Number;
		public double Ratio;
		public bool Flag;
		public string Text;
		public string Missing;
		public Colour Colour;
		public DateTime When;
		public int[] Values;
		public string[] Words;
		/// <summary>
		/// Gives the element type of the untyped list, so its entries come back as Item and a
		/// non-Item entry can't be written.
		/// </summary>
		[XmlElement(Type = typeof(Item))]
		public ArrayList Items = new ArrayList();
		public Item Single;
		public long Big;
		public float Share;
		public short Small;
		public decimal Price;
		/// <summary>
		/// The test checks that this name doesn't appear in the serialized text.
		/// </summary>
		[XmlIgnore]
		public int Ignored;
		/// <summary>
		/// An auto-property, expected back like the fields.
		/// </summary>
		public string Property { get; set; }
	}

	/// <summary>
	/// DProperties sets the dialog title, which the dialog test matches with f.Text == "Person".
	/// </summary>
	[DProperties("Person")]
	public class Person {
		[DLayout("Name")]
		public string Name = "Ann";
		/// <summary>
		/// DIntValueRange gives the range for Age; the test types 200 and then cancels.
		/// </summary>
		[DLayout("Age"), DIntValueRange(0, 150)]
		public int Age = 30;
		[DLayout("Member")]
		public bool Member { get; set; }
	}

	/// <summary>
	/// Has a DLayout field but no DProperties; the tests show it only together with other objects.
	/// </summary>
	public class Address {
		[DLayout("Town")]
		public string Town = "Bonn";
	}

	public class LibraryTests {
		/// <summary>
		/// The first visible modal form, or null when there is none.
		/// </summary>
		static Form dialog() {
			foreach (Form f in Application.OpenForms) if (f.Modal && f.Visible) return f;
			return null;
		}

		/// <summary>
		/// Types into the text box that follows the label, as a user does, leaving the focus there.
		/// </summary>
		static void text(Form f, string label, string value) {
			Label l = (Label)Harness.Find(f, typeof(Label), label);
			// The text box is taken to be the control right after the label in its parent's
			// Controls; it gets the focus before its text is set, as when a user types.
			Control box = l.Parent.Controls[l.Parent.Controls.IndexOf(l) + 1];
			box.Focus();
			box.Text = value;
		}

		[Fact]
		public void AttributedDialogWritesBackOnOkOnlyAndValidatorsRefuseBadInput() {
			Person p = new Person();
			Address a = new Address();
			Form main = new Form();
			Harness.Show(main, () => {
				// Cancel after typing 200 gives Cancel and leaves Age at 30: nothing is written
				// back without OK.
				Harness.Answer = f => { text(f, "Age", "200"); return Harness.Press(f, 1); };
				Assert.Equal(DialogResult.Cancel, AttributedDialog.executeDialog(p, main));
				Assert.Equal(30, p.Age);
				int step = 0;
				Harness.Answer = f => {
					// Other dialogs, such as the message about the refused Age, are closed with
					// OK.
					if (f.Text != "Person") return DialogResult.OK;
					step++;
					if (step == 1) {
						Assert.Equal("Ann", ((TextBox)Harness.Find(f, typeof(TextBox), "Ann")).Text);
						text(f, "Name", "Bob");
						// "x" isn't an integer. The OK is posted, so it runs from the dialog's
						// loop, and the validator's message comes up while the dialog stays open.
						text(f, "Age", "x");
						((CheckBox)Harness.Find(f, typeof(CheckBox), "Member")).Checked = true;
						f.BeginInvoke(new MethodInvoker(() => Harness.Press(f, 0)));
						return DialogResult.None;
					}
					// the refused field keeps the dialog open
					if (!Harness.Messages.Contains("Age must be an integer number")) return DialogResult.None;
					// With a valid Age the OK goes through, and the name, age and checkbox are all
					// written back to p.
					text(f, "Age", "41");
					return Harness.Press(f, 0);
				};
				Assert.Equal(DialogResult.OK, AttributedDialog.executeDialog(p, main));
				Assert.Contains("Age must be an integer number", Harness.Messages);
				Assert.Equal("Bob", p.Name);
				Assert.Equal(41, p.Age);
				Assert.True(p.Member);
				Harness.Answer = f => { text(f, "Town", "Köln"); return Harness.Press(f, 0); };
				// Two objects under the page names P and A; only the second object's Town is
				// changed.
				AttributedDialog.executeDialog("both", new object[] { new Person(), a }, new[] { "P", "A" }, main);
				Assert.Equal("Köln", a.Town);
				// an object with nothing to show, then two objects on one page
				Address b = new Address();
				Harness.Answer = f => { text(f, "Town", "Ulm"); text(f, "Name", "Eve"); return Harness.Press(f, 0); };
				// p and b are both given the page name "S", so text finds both labels in one
				// dialog.
				AttributedDialog.executeDialog("shared", new object[] { new Item(), p, b }, new[] { "I", "S", "S" }, main);
				Assert.Equal("Eve", p.Name);
				Assert.Equal("Ulm", b.Town);
			});
		}

		[Fact]
		public void UndoRedoHandlerUndoesAndRedoesActionsWithItsMenuAndToolbar() {
			Form main = new Form();
			MainMenu menu = new MainMenu();
			MenuItem edit = new MenuItem("Edit");
			menu.MenuItems.Add(edit);
			ToolBar tb = new ToolBar();
			UndoRedoHandler urh = new UndoRedoHandler();
			// init adds Undo and Redo items to the Edit menu and two toolbar buttons; before any
			// action, Undo is disabled.
			urh.init(edit, tb);
			ArrayList list = new ArrayList();
			// fDo is true to do the action and false to take it back, with the args given to
			// doAction.
			UndoRedoHandler.ActionDelegate add = (fDo, args) => { if (fDo) list.Add(args[0]); else list.Remove(args[0]); };
			Assert.False(edit.MenuItems[0].Enabled);
			// doAction with true runs the action at once, so after these two calls the list holds
			// 1 and 2.
			urh.doAction("add 1", true, add, new object[] { 1 });
			urh.doAction("add 2", true, add, new object[] { 2 });
			Assert.Equal("Undo: add 2", edit.MenuItems[0].Text);
			Assert.Equal(2, tb.Buttons.Count);
			edit.MenuItems[0].PerformClick();
			Assert.Equal(new object[] { 1 }, list.ToArray());
			Assert.True(tb.Buttons[1].Enabled);
			Assert.Equal("Redo: add 2", edit.MenuItems[1].Text);
			// redo gives true while there is something to redo and false once there isn't.
			Assert.True(urh.redo());
			Assert.False(urh.redo());
			Assert.Equal(new object[] { 1, 2 }, list.ToArray());
			urh.undo();
			// A new action after an undo drops what was left to redo, so Redo is disabled.
			urh.doAction("add 3", true, add, new object[] { 3 });
			Assert.False(edit.MenuItems[1].Enabled);
			// After clear there is nothing to undo, and the Undo button is off.
			urh.clear();
			Assert.False(urh.undo());
			Assert.False(tb.Buttons[0].Enabled);
		}

		[Fact]
		public void HistoryListMovesBackAndForwardWithItsCommands() {
			MenuItem m = new MenuItem();
			HistoryList h = new HistoryList();
			h.BackCmd = CmdItem.add(m, "Back");
			h.ForwardCmd = CmdItem.add(m, "Forward");
			object state = null;
			h.StateChanged += (s, e) => state = e.State;
			h.record("a");
			h.record("b");
			// Recording "b" twice in a row keeps one entry, so the history is a, b, c.
			h.record("b");
			h.record("c");
			Assert.True(h.BackCmd.Enabled);
			Assert.False(h.ForwardCmd.Enabled);
			// The first item added to m is Back; it goes to b and raises StateChanged.
			m.MenuItems[0].PerformClick();
			Assert.Equal("b", state);
			Assert.Equal("a", h.moveBack());
			Assert.False(h.BackCmd.Enabled);
			Assert.True(h.ForwardCmd.Enabled);
			Assert.Equal("b", h.moveForward());
			// Recording after a move back drops what lay ahead: from b, "d" replaces c.
			h.record("d");
			Assert.False(h.CanMoveForward);
			Assert.Equal("b", h.moveBack());
			// recording the state that is shown keeps the way forward
			h.record("b");
			Assert.True(h.ForwardCmd.Enabled);
			Assert.Equal("d", h.moveForward());
		}

		[Fact]
		public void SynovikSerializerReadsBackWhatItWrites() {
			Record r = new Record();
			r.Number = -7;
			r.Ratio = 2.5;
			r.Flag = true;
			// Quotes, a semicolon and braces must survive the round trip.
			r.Text = "say \"hi\"; {ok}";
			r.Colour = Colour.Green;
			r.When = new DateTime(2004, 2, 29, 13, 5, 6);
			r.Values = new[] { 3, 1, 2 };
			// A null inside a string array is kept.
			r.Words = new[] { "x", null };
			Item item = new Item();
			item.Name = "nut";
			item.Count = 3;
			r.Items.Add(item);
			r.Single = new Item();
			r.Ignored = 5;
			r.Property = "p";
			r.Big = 1L << 40;
			r.Share = 0.25f;
			r.Small = -3;
			r.Price = 9.95m;
			StringWriter sw = new StringWriter();
			// numbers are written the same under a German culture
			System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try {
				// Written under de-DE, where the decimal separator is a comma, and read back under
				// the original culture.
				new SynovikSerializer().Serialize(sw, r);
			} finally {
				Thread.CurrentThread.CurrentCulture = culture;
			}
			Assert.DoesNotContain("Ignored", sw.ToString());
			Record back = (Record)new SynovikSerializer().Deserialize(new StringReader(sw.ToString()), typeof(Record));
			Assert.Equal(-7, back.Number);
			Assert.Equal(2.5, back.Ratio);
			Assert.True(back.Flag);
			Assert.Equal(r.Text, back.Text);
			// Missing was never set and comes back null.
			Assert.Null(back.Missing);
			Assert.Equal(Colour.Green, back.Colour);
			Assert.Equal(r.When, back.When);
			Assert.Equal(new[] { 3, 1, 2 }, back.Values);
			Assert.Equal(new[] { "x", null }, back.Words);
			Assert.Equal("nut", ((Item)back.Items[0]).Name);
			Assert.Equal(3, ((Item)back.Items[0]).Count);
			Assert.NotNull(back.Single);
			Assert.Equal("p", back.Property);
			// The values are compared boxed, so each must come back as its own type: long, float,
			// short and decimal.
			Assert.Equal(new object[] { 1L << 40, 0.25f, (short)-3, 9.95m }, new object[] { back.Big, back.Share, back.Small, back.Price });
			MemoryStream ms = new MemoryStream();
			// Streams work as well as text writers and readers.
			new SynovikSerializer().Serialize(ms, item);
			ms.Position = 0;
			Assert.Equal("nut", ((Item)new SynovikSerializer().Deserialize(ms, typeof(Item))).Name);
			SynovikSerializerException ex = Assert.Throws<SynovikSerializerException>(
				() => new SynovikSerializer().Deserialize(new StringReader("{\n Number 3;\n}"), typeof(Record)));
			Assert.StartsWith("Deserialization error: = expected at line 2", ex.Message);
			Record bad = new Record();
			// A string in the Item list doesn't match the declared element type, so writing
			// throws.
			bad.Items.Add("not an item");
			Assert.Throws<SynovikSerializerException>(() => new SynovikSerializer().Serialize(new StringWriter(), bad));
		}

		[Fact]
		public void CacheDropsTheLeastRecentlyUsedEntry() {
			Cache c = new Cache();
			c.MaxEntries = 2;
			ArrayList moved = new ArrayList();
			c.EntryMovedOut += (k, v) => moved.Add(k + "=" + v);
			c.store("a", 1);
			c.store("b", 2);
			// With MaxEntries 2, reading a leaves b as the least recently used, so storing c moves
			// b out.
			Assert.Equal(1, c.lookup("a"));
			c.store("c", 3);
			Assert.Equal(new object[] { "b=2" }, moved.ToArray());
			Assert.Null(c.lookup("b"));
			// Storing a again replaces its value and marks it as used, so d moves c out.
			c.store("a", 4);
			c.store("d", 5);
			Assert.Equal(new object[] { "b=2", "c=3" }, moved.ToArray());
			Assert.Equal(4, c.lookup("a"));
			Assert.Equal(5, c.lookup("d"));
		}

		[Fact]
		public void Utilities() {
			Assert.IsType<Item>(melsatix.Util.createObject("tests.Item, tests"));
			// An unknown type name gives null, not an exception.
			Assert.Null(melsatix.Util.createObject("no.Such"));
			Assert.Equal("1.0.0", melsatix.Util.getAssVersion(typeof(Cache).Assembly));
			Assert.Equal(20, melsatix.Util.roundTic(100, 7));
			Assert.Equal(new[] { "a", "b", "c" }, melsatix.Util.trimAndSplit("  a,,b,c ", ','));
			Assert.Equal(Colour.Green, melsatix.Util.parseEnum(typeof(Colour), "Green"));
			// An unknown name gives Red, the value 0.
			Assert.Equal(Colour.Red, melsatix.Util.parseEnum(typeof(Colour), "Blue"));
			string baseFile = Path.Combine(Harness.Home, "quick");
			Directory.CreateDirectory(Harness.Home);
			melsatix.Util.quickSer(new Item(), baseFile);
			// quickSer writes to the base name plus ".txt", as text containing "Count=0;".
			Assert.Contains("Count=0;", File.ReadAllText(baseFile + ".txt"));

			Assert.IsType<Item>(solritec.Util.createObject("tests.Item, tests"));
			// runApp gives back an ApplicationException for an unknown type instead of throwing
			// one.
			Assert.IsType<ApplicationException>(solritec.Util.runApp("no.Such", new string[0]));
			Assert.Equal("1.5", solritec.Util.double2String(1.5));
			// Characters above ASCII, including one above U+00FF, survive the trip to bytes and
			// back.
			string s = "A\u00e9\u20ac\u00ff";
			Assert.Equal(s, solritec.Util.byteArray2string(solritec.Util.string2byteArray(s)));
			Assert.Equal("1.5 x", solritec.Util.neutralFormat("{0} {1}", 1.5, "x"));
			Assert.Equal("1.0.0.0", solritec.Util.getAssVersion(typeof(Cache).Assembly));
			Assert.Equal(new[] { "a", "b" }, solritec.Util.trimAndSplit(",a,,b,", ','));
			// Rounds toward minus infinity: -2.5 gives -3, and 2.5 gives 2.
			Assert.Equal(-3, solritec.Util.roundItDown(-2.5));
			Assert.Equal(2, solritec.Util.roundItDown(2.5));
			solritec.Util.NullProgressNotification("x", 1);

			ArrayList l = new ArrayList(new[] { "10", "9", "b", "a" });
			// Numbers sort by value and before words: 9 before 10, then a and b.
			l.Sort(new StringNumberComparer());
			Assert.Equal(new object[] { "9", "10", "a", "b" }, l.ToArray());
			// A date becomes the int yyyymmdd and back; 0 is no valid date and throws.
			Assert.Equal(20040229, DateTimeHelper.dateTime2IntDate(new DateTime(2004, 2, 29)));
			Assert.Equal(new DateTime(2004, 2, 29), DateTimeHelper.intDate2DateTime(20040229));
			Assert.Throws<ArgumentOutOfRangeException>(() => DateTimeHelper.intDate2DateTime(0));
			Assert.Equal(Color.Red, ColorFactory.getColor(13));
			Assert.Equal(Color.Blue, ColorFactory.getColor(1));
		}

		[Fact]
		public void ByteArrayConverterReadsAndWritesInBothByteOrders() {
			byte[] b = new byte[8];
			// Without fReverse the low byte comes first: 0x1234 at offset 1 gives 0x34 then 0x12.
			ByteArrayConverter.setUShort(b, 1, 0x1234);
			Assert.Equal(new byte[] { 0, 0x34, 0x12, 0 }, new[] { b[0], b[1], b[2], b[3] });
			// Reversed, the high byte 0x12 comes first at offset 4.
			ByteArrayConverter.setUShort(b, 4, 0x1234, true);
			Assert.Equal(0x12, b[4]);
			Assert.Equal(0x1234, ByteArrayConverter.getUShort(b, 1));
			Assert.Equal(0x1234, ByteArrayConverter.getUShort(b, 4, true));
			// The bytes 00 34 12 00 read low byte first give 0x00123400; read reversed they give
			// 0x00341200.
			Assert.Equal(0x00123400, ByteArrayConverter.getInt(b, 0));
			Assert.Equal(0x00341200, ByteArrayConverter.getInt(b, 0, true));
			byte[] d = BitConverter.GetBytes(-1.25);
			Assert.Equal(-1.25, ByteArrayConverter.getDouble(d, 0));
			// The bytes of the double are reversed, and reading them with fReverse gives the same
			// value.
			Array.Reverse(d);
			Assert.Equal(-1.25, ByteArrayConverter.getDouble(d, 0, true));
		}

		[Fact]
		public void Drawing() {
			Bitmap ball = (Bitmap)GraphicsHelper.createBallImage(20, Color.Blue, Color.White);
			// The corner of a 20-pixel ball is the white background; the middle is mostly blue.
			Assert.Equal(Color.White.ToArgb(), ball.GetPixel(0, 0).ToArgb());
			Assert.True(ball.GetPixel(10, 10).B > 200 && ball.GetPixel(10, 10).R < 50);
			// The shaded rectangle has a white top edge, black bottom and right edges, and gray
			// inside.
			Bitmap shaded = (Bitmap)GraphicsHelper.createShadedRect(new Size(20, 10), Color.Gray, 3);
			Assert.Equal(Color.White.ToArgb(), shaded.GetPixel(10, 0).ToArgb());
			Assert.Equal(Color.Black.ToArgb(), shaded.GetPixel(10, 9).ToArgb());
			Assert.Equal(Color.Black.ToArgb(), shaded.GetPixel(19, 5).ToArgb());
			Assert.Equal(Color.Gray.ToArgb(), shaded.GetPixel(10, 5).ToArgb());
			Bitmap ellipse = (Bitmap)GraphicsHelper.createEllipse(new Size(20, 20), Color.Red, Color.Yellow);
			Assert.Equal(Color.Red.ToArgb(), ellipse.GetPixel(10, 10).ToArgb());
			Bitmap target = new Bitmap(10, 10);
			using (Graphics g = Graphics.FromImage(target)) {
				g.Clear(Color.Green);
				Bitmap src = new Bitmap(10, 10);
				src.SetPixel(1, 1, Color.Red);
				// Pixels in the colour of src's (0,0) are left out, so only the red pixel covers
				// the green.
				GraphicsHelper.drawImageTransparent(g, src, src.GetPixel(0, 0), 0, 0);
				GraphicsHelper.drawStringCentered(g, "x", new Rectangle(0, 0, 10, 10), SystemFonts.DefaultFont, Brushes.Black);
			}
			Assert.Equal(Color.Green.ToArgb(), target.GetPixel(0, 0).ToArgb());
			Assert.Equal(Color.Red.ToArgb(), target.GetPixel(1, 1).ToArgb());
			// Two opposite corners in any order: x from 2 to 7 and y from 3 to 7 give width 5 and
			// height 4.
			Assert.Equal(new Rectangle(2, 3, 5, 4), GraphicsHelper.createRectangleFromTwoPoints(new Point(7, 3), new Point(2, 7)));
			// Millimetres to pixels at 96 dots per inch: 96 / 25.4, about 3.78.
			Assert.Equal(96 / 25.4f, GraphicsHelper.FaktorMmToScreen);

			Form main = new Form();
			Rectangle selected = Rectangle.Empty;
			SelectionDrawer sd = new SelectionDrawer(main);
			sd.RectSelected += (s, r) => selected = r;
			ImageButton ib = new ImageButton();
			ib.Image = ball;
			main.Controls.Add(ib);
			Harness.Show(main, () => {
				// Dragging from (30,40) to (10,60) gives the rectangle at (10,40), 20 by 20,
				// reported through RectSelected.
				Harness.Call(main, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 30, 40, 0));
				Harness.Call(main, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 20, 50, 0));
				Harness.Call(main, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 10, 60, 0));
				using (Bitmap bm = new Bitmap(ib.Width, ib.Height)) {
					ib.DrawToBitmap(bm, new Rectangle(0, 0, ib.Width, ib.Height));
					Assert.Equal(ball.GetPixel(10, 10).ToArgb(), bm.GetPixel(10, 10).ToArgb());
					Assert.Equal(ib.BackColor.ToArgb(), bm.GetPixel(2, 2).ToArgb());
					// Disabled, the button is drawn differently, so the pixel at (2,2) no longer
					// matches the background.
					ib.Enabled = false;
					ib.DrawToBitmap(bm, new Rectangle(0, 0, ib.Width, ib.Height));
					Assert.NotEqual(ib.BackColor.ToArgb(), bm.GetPixel(2, 2).ToArgb());
				}
			});
			Assert.Equal(new Rectangle(10, 40, 20, 20), selected);
		}

		[Fact]
		public void PrivateFontLoadsAFontFileAndFontExMakesAFont() {
			// Takes DejaVuSans.ttf from the system font folder; the copy's file name differs, but
			// the family name inside the file is what the font reports.
			string[] found = Directory.GetFiles("/usr/share/fonts", "DejaVuSans.ttf", SearchOption.AllDirectories);
			Directory.CreateDirectory(Harness.Home);
			string file = Path.Combine(Harness.Home, "DejaVu Sans.ttf");
			File.Copy(found[0], file, true);
			using (Font f = PrivateFont.create(file, 12, FontStyle.Bold)) {
				Assert.Equal("DejaVu Sans", f.Name);
				Assert.True(f.Bold);
			}
			// A missing font file throws FileNotFoundException.
			Assert.Throws<FileNotFoundException>(() => PrivateFont.create(Path.Combine(Harness.Home, "none"), 12, FontStyle.Regular));
			using (FontEx fe = FontEx.createClearTypeFont("Tahoma", 9)) {
				Assert.Equal(9, fe.Size);
				// The native handle, read by reflection, must be set once the font is made.
				IntPtr handle = (IntPtr)Harness.Field(fe, "handle");
				Assert.NotEqual(IntPtr.Zero, handle);
				// the face name goes to the device as UTF-16, after the 28 bytes of fields
				Assert.Equal("Ta", "" + (char)System.Runtime.InteropServices.Marshal.ReadInt16(handle, 4 + 28) + (char)System.Runtime.InteropServices.Marshal.ReadInt16(handle, 4 + 30));
			}
		}

		class Work : BaseAsynOp {
			public int result;
			public object[] done;
			public override void func(object[] args) {
				result = (int)args[0] * 2;
			}
			public override void finished(object[] args) {
				done = args;
			}
		}

		[Fact]
		public void AsyncWorkFinishesThroughCheckOperations() {
			Work w = new Work();
			// The first array goes to func and the second to finished. The result is picked up
			// only through AsyncManager.checkOperations, which is polled every 10 ms for up to 2
			// seconds.
			w.call(new object[] { 21 }, new object[] { "ready" });
			for (int i = 0; i < 200 && w.done == null; i++) {
				Thread.Sleep(10);
				AsyncManager.checkOperations();
			}
			Assert.Equal(42, w.result);
			Assert.Equal(new object[] { "ready" }, w.done);
		}

		[Fact]
		public void PersistentWindowStateWatchersRestoreAndSaveThePlaceAndSize() {
			solritec.ui.PersistentWindowState ws = null;
			Form first = new Form();
			// The watcher creates the state when ws is null and keeps the form's place and size in
			// it.
			new solritec.ui.PersistentWindowStateWatcher(ref ws, first);
			Assert.NotNull(ws);
			bool saved = false;
			Harness.Show(first, () => {
				first.Location = new Point(50, 60);
				first.Size = new Size(320, 240);
			});
			Assert.Equal(new Point(50, 60), ws.Position);
			Assert.Equal(new Size(320, 240), ws.Size);
			Form second = new Form();
			// A second form with the same ws gets the first form's place and size, and closing it
			// raises SaveStateEvent.
			solritec.ui.PersistentWindowStateWatcher w = new solritec.ui.PersistentWindowStateWatcher(ref ws, second);
			w.SaveStateEvent += (s, k) => saved = true;
			Harness.Show(second, () => {
				Assert.Equal(new Point(50, 60), second.Location);
				Assert.Equal(new Size(320, 240), second.Size);
			});
			Assert.True(saved);

			Form third = new Form();
			melsatix.ui.PersistentWindowState mws = new melsatix.ui.PersistentWindowState(third);
			mws.Position = new Point(70, 80);
			mws.Size = new Size(300, 200);
			// This watcher applies the given state when the form is shown and takes the changed
			// place and size back into it.
			new melsatix.ui.PersistentWindowStateWatcher(mws, third);
			Harness.Show(third, () => {
				Assert.Equal(new Point(70, 80), third.Location);
				third.Location = new Point(90, 100);
				third.Size = new Size(330, 210);
			});
			Assert.Equal(new Point(90, 100), mws.Position);
			Assert.Equal(new Size(330, 210), mws.Size);
		}

		class Pick : Form {
			public Pick() {
				// The check refuses the first OK and accepts from the second on; checks counts
				// each call.
				UIHelper.addOKCancel(this, "pick", (ref Control c, ref string m) => ++checks > 1);
			}
			public int checks;
		}

		[Fact]
		public void DeviceAndDialogHelpers() {
			Assert.Equal(Rectangle.Empty, CeUtil.getSipRect());
			Assert.True(File.Exists(CeUtil.getModuleFileName(0)));
			Assert.Equal(CeUtil.getModuleFileName(0), UIAppBase.AppFileName);
			// The device's Windows folder lies under the data folder that the harness sets as
			// XDG_DATA_HOME.
			Assert.Equal(Path.Combine(Harness.Home, "data", "ce-device", "Windows"), CeUtil.WindowsFolderPath);
			Assert.True(Directory.Exists(CeUtil.getSpecialFolderPath(CeUtil.SpecialFolderEnum.PERSONAL)));
			Assert.Equal(Environment.UserName, CeUtil.Owner);
			string touched = Path.Combine(Harness.Home, "touched");
			// touch runs as a separate process; the loop waits up to 2 seconds for its file.
			Assert.True(CeUtil.processExecute("touch", touched));
			for (int i = 0; i < 100 && !File.Exists(touched); i++) Thread.Sleep(20);
			Assert.True(File.Exists(touched));
			// A program that can't be started gives false.
			Assert.False(CeUtil.processExecute("no-such-program", null));
			Assert.Equal(Color.Teal.ToArgb(), UIHelper.chooseColorDialog(Color.Teal).ToArgb());
			Assert.Equal(Path.GetDirectoryName(typeof(UIAppBase).Assembly.Location), UIAppBase.AppPath);
			UIAppBase.Name = "Lib Test";
			UIAppBase.registerExtensions("ltx");
			// The extension is registered in upper case as ".LTX".
			Assert.Equal("libxtestfile", Registry.ClassesRoot.OpenSubKey(".LTX").GetValue(null));

			Form main = new Form();
			main.Bounds = new Rectangle(10, 10, 400, 300);
			TextBox tb = new TextBox();
			main.Controls.Add(tb);
			SipWatcher.add(tb);
			Label l1 = new Label(), l2 = new Label();
			main.Controls.Add(l1);
			main.Controls.Add(l2);
			ControlLineLayouter cll = new ControlLineLayouter(main);
			cll.add(l1, 10, 100);
			cll.add(l2, 10, 300);
			MainMenu menu = new MainMenu();
			MenuItem file = new MenuItem("File");
			menu.MenuItems.Add(file);
			main.Menu = menu;
			OpenSaveHandler osh = new OpenSaveHandler();
			osh.Parent = file;
			osh.RecentList = new ArrayList();
			osh.CallBack = new Document();
			osh.init();
			Harness.Show(main, () => {
				tb.Focus();
				Application.DoEvents();
				Form dlg = new Form();
				dlg.Size = new Size(100, 50);
				UIHelper.centerParent(dlg, main);
				// centerParent puts dlg in the middle of main's bounds, with the halves rounded
				// down by integer division.
				Assert.Equal(new Point(main.Left + (main.Width - dlg.Width) / 2, main.Top + (main.Height - dlg.Height) / 2), dlg.Location);
				UIHelper.vertCenter(tb, new Rectangle(0, 0, 200, 10));
				Assert.Equal((200 - tb.Width) / 2, tb.Left);
				main.ClientSize = new Size(412, 200);
				// 4 + 100 + 4 = 108 and 108 + 300 + 4 = 412: the two labels fill the client width
				// with 4-pixel gaps.
				Assert.Equal(new Rectangle(4, 0, 100, l1.Height), l1.Bounds);
				Assert.Equal(new Rectangle(108, 0, 300, l2.Height), l2.Bounds);

				Harness.Answer = f => DialogResult.OK;
				Assert.Equal(DialogResult.OK, UIHelper.showDialog(new Form(), main));
				// the check refuses the first OK; Help looks for the help file
				Pick pick = new Pick();
				int stage = 0;
				Harness.Answer = f => {
					if (!(f is Pick)) return DialogResult.OK;
					// First time: OK is refused by the check and the dialog stays visible. Button
					// 2 is then posted, and a message about missing help comes up.
					if (stage++ == 0) {
						Harness.Press(f, 0);
						Assert.True(f.Visible);
						f.BeginInvoke(new MethodInvoker(() => Harness.Press(f, 2)));
					}
					// Once that message has been seen, the second OK passes the check, so checks
					// ends at 2.
					return Harness.Messages.Contains("No help available") ? Harness.Press(f, 0) : DialogResult.None;
				};
				UIAppBase.HelpFile = "lib";
				Assert.Equal(DialogResult.OK, FormCache.runDialog(main, typeof(Pick)));
				Assert.Contains("No help available", Harness.Messages);
				Assert.Equal(2, ((Pick)FormCache.getForm(typeof(Pick))).checks);
				Form okOnly = new Form();
				UIHelper.addOK(okOnly, null);
				Harness.Answer = f => Harness.Press(f, 0);
				// main is visible again once the dialog is closed.
				Assert.Equal(DialogResult.OK, UIHelper.showDialogFormHideParent(okOnly, main));
				Assert.True(main.Visible);

				using (Bitmap bm = new Bitmap(20, 20))
				using (Graphics g = Graphics.FromImage(bm)) {
					Label box = new Label();
					box.Size = new Size(20, 20);
					// The border reaches the bottom-right pixel.
					UIHelper.paintBlackBorder(box, g);
					Assert.Equal(Color.Black.ToArgb(), bm.GetPixel(19, 19).ToArgb());
				}

				string doc = Path.Combine(Harness.Home, "doc.txt");
				File.WriteAllText(doc, "x");
				// Opening a file puts it in the recent list and in the submenu at index 4 of File.
				osh.open(doc);
				MenuItem recent = file.MenuItems[4];
				Assert.Equal(doc, recent.MenuItems[0].Text);
				Assert.Equal(new object[] { doc }, osh.RecentList.ToArray());
				// With EnableSave false, items 2 and 3 are disabled and item 1 stays on.
				osh.EnableSave = false;
				Assert.False(file.MenuItems[2].Enabled || file.MenuItems[3].Enabled);
				Assert.True(file.MenuItems[1].Enabled);
			});

			// Settings made on the command show on its menu item: RadioCheck and Checked are taken
			// over, and Enabled false disables it.
			CmdItem ci = CmdItem.add(file, "Mode", (s, e) => { }, new Bitmap(16, 16), new ToolBar());
			ci.RadioCheck = true;
			ci.Checked = true;
			ci.Enabled = false;
			Assert.True(ci.RadioCheck && ci.Checked && ci.MyMenuItem.Checked);
			Assert.False(ci.MyMenuItem.Enabled);
		}

		/// <summary>
		/// A callback with no document: it is never changed, and new, open and save do nothing, so
		/// osh.open only updates the recent list.
		/// </summary>
		class Document : IOpenSaveCallback {
			public bool HasChanged { get { return false; } }
			public void handleNew() { }
			public void handleOpen(string fileName) { }
			public void handleSave(string fileName) { }
		}
	}
}
