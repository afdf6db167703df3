/*
 * Entry point: sets the file filter, help text and product settings on static framework members,
 * installs AppLogic so the framework can reach the game objects, loads the window icon from an
 * embedded resource, and runs the app.
 */
using System;
using System.IO;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using melsatix;

namespace c4 

{
    public class App : albhed.App {
		private static void splashIt() {
		}
        static void Main() {
			splashIt();
			App.FileFilter = loc.L.format("Brivalio 4 files (*.s4)|*.s4§de:Brivalio 4 Dateien (*.s4)|*.s4");
			App.HowToString = loc.L.format("Try to connect 4 balls before the computer does!§de:Verbinden Sie vier Bälle bevor der Computer es schafft!");
            AppLogic = new AppLogic();
			
			melsatix.ui.UIApp.Version = Util.getAssVersion(Assembly.GetExecutingAssembly());
			melsatix.ui.UIAppBase.Name = "Brivalio 4";
			melsatix.ui.UIApp.ProductVerSignature = null;
			melsatix.ui.UIApp.ProductRegKey = null;
			Stream istream = Assembly.GetExecutingAssembly().GetManifestResourceStream("c4.res.AppXp.ico");
			AppIcon = new Icon(istream);
			App.run(typeof(Options));
		}
	}
}
