/*
 * Builds the main window of the game: a menu, a toolbar, a status label pinned to the bottom, and
 * the board panel taken from App.AppLogic, sized to fill the space between them. The constructor
 * wires the menus and the toolbar. The Load handler does the first layout and the first Paint
 * starts a new game. Undo and Redo call App.Game, then redraw and refresh the status text. As the
 * open/save callback, the form writes the game's move list to a text file and replays it on open,
 * and it offers to save on close when hasChanged is set.
 */
using System;
using System.Drawing; 
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Globalization;

using melsatix.ui;
using melsatix.ui.controls;
using alphabeta;

namespace albhed
{
        /// <summary>
        /// The form is passed to its OpenSaveHandler as the callback, which is why it has the
        /// handle methods and HasChanged below.
        /// </summary>
        public class ABForm : System.Windows.Forms.Form, IOpenSaveCallback {
                private MenuItem  miGame;
                        
                private ToolBar tbMain;
                private MainMenu mainMenu;
                private Label labInfo;
                /// <summary>
                /// Picks one cell size that fits both directions, so cells stay square. Example:
                /// client width 412 gives maxWidth 400; labInfo.Top 262 and no toolbar give maxTop 250. An 8x6
                /// board then gets wPix 50 and hPix 41, so 41 is used and the panel is 329x247.
                /// </summary>
                private void resizeGamePanel() 
                {
                        // d is the margin in pixels: it is kept on each side horizontally, and
                        // kept twice under the toolbar's band vertically.
                        int d = 6;
                        IBoardUI        b = App.BoardUI;
                        int     maxBottom = labInfo.Top;
                        int maxTop = labInfo.Top  - 2*d;
                        int rw = tbMain.Height; // the toolbar sits above the board here
                        maxTop -= rw; 
                        int maxWidth = ClientSize.Width - 2*d;
                        int wPix = maxWidth / b.Width;
                        int hPix = maxTop   / b.Height;
                        // The smaller of the two cell sizes wins, so the board fits in both
                        // directions.
                        if(hPix < wPix) wPix = hPix; 
                        gp.Size = new Size(b.Width*wPix+1, b.Height*wPix+1);
                        // Centres the panel horizontally on the form. The vertical formula equals
                        // rw + (maxBottom - rw - height) / 2, which centres it in the band between
                        // the toolbar and the label; in the summary's example, (262 - 247) / 2
                        // gives a top of 7.
                        gp.Location = new Point((Width-gp.Width)/2, (maxBottom-gp.Height+rw)/2);
                        gp.Invalidate();
                }
                /// <summary>
                /// Internal so App.newGameClick can redraw it and refresh its status text.
                /// </summary>
                internal GamePanel gp;
                OpenSaveHandler osh;
                /// <summary>
                /// Set by GamePanel.moveLoop after each computer move and cleared by new, open and
                /// save; ABForm_Closing checks it to decide whether to ask about saving.
                /// </summary>
                internal bool hasChanged;
                       
                public ABForm() {
                        // Lets the first Paint start a new game exactly once.
                        fFirst = true; 
                        // With no stored language the current culture stays; L_CultureChanged
                        // stores the chosen one.
                        if(App.Options.Language != null) {
                                loc.L.Culture = new CultureInfo(App.Options.Language);
                        }
                        //
                        // Erforderlich für die Windows Form-Designerunterstützung
                        //
                        InitializeComponent();
                        // The toolbar is created outside InitializeComponent; resizeGamePanel
                        // reads its height, so it must exist before any resize.
                        tbMain = new ToolBar();
                        Controls.Add(tbMain);
                        // The stored window state is passed by reference, so the helper can write
                        // into the options object.
                        UIHelper.initForm(this, ref App.Options.wsMain);
                        miGame = new MenuItem();
                        miGame.Text = loc.L.format("Game§de:Spiel"); 
                        mainMenu.MenuItems.Add(miGame); 
                        // The open/save handler gets its commands under the Game menu and on the
                        // toolbar, and filters files with App.FileFilter.
                        osh = new OpenSaveHandler();
                        osh.CallBack = this;
                        osh.Filter = App.FileFilter; 
                        osh.Parent = miGame; 
                        Stream s = typeof(UIApp).Assembly.GetManifestResourceStream("melsatix.res.Sun.ico"); 
                        Icon icon = new Icon(s); 
                        s.Close();
                        osh.init(tbMain, icon, null, null); 
                        CmdItem.add(miGame, "-");
                        CmdItem.addHowTo(miGame, loc.L.format("play§de:Spiel"), App.HowToString);
                        CmdItem.add(miGame, "-");
                        UIApp.addCmdItem_About(miGame);
                        UIApp.addCmdItem_Exit(miGame); 
                        CmdItem mExtra = CmdItem.add(mainMenu, "Extra");
                        MenuItem mM = new MenuItem();
                        mM.Text   = loc.L.format("Move§de:Zug");
                        mExtra.MyMenu.MenuItems.Add(mM);
                        Stream ss; 
                        Icon ii; 
                        ss = GetType().Assembly.GetManifestResourceStream("albhed.res.tbbBack.ico");
                        ii = new Icon(ss); 
                        ss.Close();
                        // Passing tbMain puts Undo on the toolbar as well as in the menu; Redo
                        // below does the same.
                        CmdItem.add(mM, loc.L.format("Undo§de:Zurück"), new EventHandler(moveBackClick), ii, tbMain);
                        ss = GetType().Assembly.GetManifestResourceStream("albhed.res.tbbForward.ico");
                        ii = new Icon(ss); 
                        ss.Close();
                        CmdItem.add(mM, loc.L.format("Redo§de:Vorwärts"), new EventHandler(moveForwardClick), ii, tbMain);
                        CmdItem.add(mExtra, "-");
                        CmdItem.add(mExtra, loc.L.format("Settings§de:Einstellungen"), new EventHandler(optionsClick));
                        loc.L.insertLanguageChangeMiDlg(mExtra);
                        // When the user switches the language, it is saved to the options for the
                        // next start.
                        loc.L.CultureChanged += new loc.L.CultureChangedEventHandler(L_CultureChanged); 
                        Resize += new EventHandler(ABForm_Resize);
                        KeyDown += new KeyEventHandler(ABForm_KeyDown);
                        Closing += new System.ComponentModel.CancelEventHandler(ABForm_Closing);
                        // The base AppLogic returns null here, so App.AppLogic must be a subclass
                        // that supplies the panel before this form is built.
                        gp = App.AppLogic.GamePanel;
                        Controls.Add(gp); 
                        if(App.AppIcon != null) Icon = App.AppIcon; 
                        // The first layout runs in ABForm_Load.
                        Load += new EventHandler(ABForm_Load);
                }
     
                bool fFirst; 
                public string Info { set { labInfo.Text = value; } }
                public void optionsClick(object sender, EventArgs e) 
                {
                        // The "as" cast gives null for any type that is not a SettingsDlg, so
                        // App.OptionFormType must name SettingsDlg or a subclass.
                        SettingsDlg dlg = FormCache.getForm(App.OptionFormType) as SettingsDlg;
                        dlg.Depth = App.Options.Depth;
                        UIHelper.showDialogFormHideParent(dlg, this);
                        // On OK the depth goes both into the options, which newGameClick reads,
                        // and into the running game.
                        if(dlg.DialogResult == DialogResult.OK) {
                                App.Options.Depth = dlg.Depth; 
                                App.Game.Depth = dlg.Depth;
                        }
                }
                /// <summary>
                /// After the game steps back, the panel is repainted and the status line is reset
                /// to the player's turn.
                /// </summary>
                void moveBackClick(object sender, EventArgs e) {
                        App.Game.undo(); 
                        gp.Invalidate();
                        gp.setInfo();
                }
                void moveForwardClick(object sender, EventArgs e) {
                        App.Game.redo(); 
                        gp.Invalidate();
                        gp.setInfo();
                }
                /// <summary>
                /// Die verwendeten Ressourcen bereinigen.
                /// </summary>
                protected override void Dispose( bool disposing ) {
                        base.Dispose( disposing );
                }

                #region Windows Form Designer generated code
                /// <summary>
                /// Erforderliche Methode für die Designerunterstützung.
                /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
                /// </summary>
                private void InitializeComponent() {
                        mainMenu = new System.Windows.Forms.MainMenu();

                        labInfo = new Label();
                        labInfo.Location = new Point(0, 252);
                        labInfo.Size = new System.Drawing.Size(240, 16);
                        Controls.Add(labInfo);

                        Menu = mainMenu;
                        Paint += new System.Windows.Forms.PaintEventHandler (this.ABForm_Paint);
                }
                #endregion

                private void ABForm_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
                        // Later paints return at once; only the first one starts a game.
                        if(fFirst == false) return; 
                        fFirst = false;
                        App.newGameClick(null, null); 
                }
                private void ABForm_Resize(object sender, EventArgs e) {
                        // The label sits 2 pixels above the client bottom and 4 pixels in;
                        // resizeGamePanel reads labInfo.Top, so the label must be placed first.
                        labInfo.Location = new Point(4, ClientSize.Height-labInfo.Height-2);
                        labInfo.Width = Width - 8; 
                        resizeGamePanel();
                }
                private void ABForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
                        // Keys pressed on the form are handed to the panel, which passes them to
                        // its own OnKeyDown.
                        gp.keyDown(e); 
                }
                
                void ABForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
                        // Unhooks the layout handler so no resize runs while the form closes.
                        Resize -= new EventHandler(ABForm_Resize);
                        // Asks only when there are unsaved moves. Yes saves through the handler,
                        // and No closes without saving. e.Cancel is never set, so the close always
                        // goes on.
                        if(hasChanged && MessageBox.Show(loc.L.format("Do you want to save the game?§de:Wollen Sie das Spiel speichern?"), 
                                UIAppBase.Name, MessageBoxButtons.YesNo, MessageBoxIcon.Question, 
                                MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                        {
                                osh.saveOrSaveAs(); 
                        }
                        // Unregistered copies show the about box on exit.
                        if(!UIApp.LicInfo.IsRegistered) UIApp.showAboutBox(); 
                }
                void L_CultureChanged(CultureInfo ci) {
                        // Only the two-letter name is stored; the constructor builds the culture
                        // from it.
                        App.Options.Language = loc.L.Culture.TwoLetterISOLanguageName;
                }

                public void handleSave(string fileName) 
                {
                        string s = App.Game.GameMovesAsString ;
                        // Overwrites the file, using the system default encoding.
                        using(StreamWriter sw = new StreamWriter(fileName, false, Encoding.Default)) {
                                // The whole game is one line of text, the moves string plus a line
                                // break.
                                sw.WriteLine(s); 
                                sw.Close();
                        }
                        hasChanged = false;
                }
                public bool    HasChanged     { get {return hasChanged;} set {hasChanged = value;} }
                public void handleNew() 
                {
                        // Starts a fresh game and clears the changed flag, so a new game never
                        // asks to be saved.
                        App.newGameClick(null, null);
                        hasChanged = false;
                }
                public void handleOpen(string fileName) 
                {
                        // A new game is started first so the stored moves replay from the start
                        // position.
                        App.newGameClick(null, null);
                        using(StreamReader sr = new StreamReader(fileName, Encoding.Default)) {
                                string s = sr.ReadToEnd();
                                sr.Close();
                                // The whole file text, including the trailing line break, is
                                // passed as one moves string.
                                App.Game.makeMoves(s); 
                        }
                        gp.setInfo();
                        hasChanged = false;
                }

                private void ABForm_Load(object sender, EventArgs e) {
                        // No Resize comes at start on every platform, so the first layout is done here.
                        ABForm_Resize(sender, e);
                }

        }
}
