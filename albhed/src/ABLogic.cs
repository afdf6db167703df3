/*
 * Holds the application-wide parts: the options record, an AppLogic base class whose properties a
 * subclass overrides to supply the panel, options and game, and the static App facade that reaches
 * them. App.newGameClick resets the game from the stored depth and refreshes the main form's
 * panel. App.run starts the program with ABForm as its main window.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using melsatix.ui;
using alphabeta;

namespace albhed {
        public class ABOptions {
                /// <summary>
                /// Search depth; SettingsDlg clamps it into the game's range when the dialog opens.
                /// </summary>
                public int  Depth = 0;
                public string Language;
                public solritec.ui.PersistentWindowState wsMain;
        }

        public class AppLogic {
                /// <summary>
                /// Each property returns null here; a derived class returns the real objects.
                /// </summary>
                public virtual GamePanel GamePanel { get {return null;} }
                public virtual ABOptions Options   { get {return null;} }
                public virtual ABGame     Game     { get {return null;} }
        }
        public class App : UIApp {
                /// <summary>
                /// Must be set before ABForm is built, since its constructor reads the panel from
                /// it.
                /// </summary>
                public static new AppLogic AppLogic;
                public static ABGame Game { [System.Diagnostics.DebuggerStepThrough] get { return AppLogic.Game; } }
                public static new ABOptions Options {
                        [System.Diagnostics.DebuggerStepThrough] get {
                                // The options are fetched from AppLogic on first use and kept in
                                // the inherited static field; an object that is not an ABOptions
                                // makes this return null.
                                if(options == null) options = AppLogic.Options;
                                return options as ABOptions; 
                        }
                }
                public static ABForm Form { get { return MainForm as ABForm; } }
                public static Icon AppIcon;
                
                public static Type OptionFormType = typeof(SettingsDlg); 
                public static void newGameClick(object sender, EventArgs e) 
                {
                        // Copies the stored depth into the game, then reinitialises it.
                        Game.Depth = Options.Depth; 
                        Game.init(null);
                        // Form is null while no ABForm is the main form, and then only the game is
                        // reset.
                        if(Form != null) 
                        {
                                Form.gp.Invalidate(); 
                                Form.gp.setInfo();  
                        }
                }
                public static IBoard Board { get {return Game.RealBoard;} }
                /// <summary>
                /// Null when the board does not implement IBoardUI; resizeGamePanel needs it.
                /// </summary>
                public static IBoardUI BoardUI { get {return Game.RealBoard as IBoardUI;} }
                public static string HowToString = "";

                public static string FileFilter = "All files|*.*";
                public App() {}
                public static void run(Type optionsType) {
                        // The main form is given by type and assembly name.
                        run("albhed.ABForm,albhed", optionsType); 
                }
        }

        /// <summary>
        /// Board size in cells; resizeGamePanel divides the free pixels by it.
        /// </summary>
        public interface IBoardUI {
                int Width  { get;  }
                int Height { get;  }
        }
}
