/*
 * Sets the help text, the file filter for saved games, the logic object, the version, the name,
 * the embedded icon and the registration values as static settings. It then starts the application
 * through run with the Options type.
 */
using System;
using System.Windows.Forms;
using albhed;
using alphabeta;
using melsatix;
using melsatix.ui;
using System.Drawing;
using System.IO;
using System.Reflection;
using loc;

namespace othello {
  public class App : albhed.App {
    private static void Main() {
      // Each text holds an English part and a German part after the marker, and both are passed to
      // loc.L.format.
      HowToString = loc.L.format("Flip your opponents coins blocking them and try to fill the board with the most. You have the blue coins.§de:Drehen Sie die Steine des Computers um, indem sie diese einschließen. Versuchen Sie die meisten in ihrer Farbe (Blau) zu bekommen.");
      FileFilter = loc.L.format("Silkothello files (*.sot)|*.sot§de:Silkothello Dateien (*.sot)|*.sot");
      AppLogic = new AppLogic();

      UIApp.Version = Util.getAssVersion(Assembly.GetExecutingAssembly());
      UIAppBase.Name = "Silkothello";

      Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("othello.res.AppXp.ico");
      AppIcon = new Icon(s);

      UIApp.ProductVerSignature = "oa";
      UIApp.ProductRegKey = "senhain";

      // Every static setting above is assigned before run is called.
      run(typeof(Options));
    }
  }
}
