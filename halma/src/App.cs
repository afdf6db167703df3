/*
 * Entry point: Main fills the static settings of the base application classes (help text, file
 * filter, app logic, version, name, icon and product values) and then hands control to
 * albhed.App.run with the Options type.
 */
namespace halma {
	public class App: albhed.App {

		
		static void Main() {	
			HowToString=loc.L.format("Try to jump/move your pieces (on bottom) to the opposite site before the computer does.§de:Erreichen Sie zuerst die andere Seite, indem Sie Hüpfen oder schieben. Ihre Steine sind unten.");
			FileFilter=loc.L.format("Halma files (*.halma)|*.halma§de:Halma Dateien (*.halma)|*.halma");
			App.AppLogic=new AppLogic();
			melsatix.ui.UIApp.Version=melsatix.Util.getAssVersion(System.Reflection.Assembly.GetExecutingAssembly());
			melsatix.ui.UIAppBase.Name="Brivalio Halma"; 	
			// The icon is read from a resource embedded in this assembly.
			System.IO.Stream imgStream=System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("halma.res.App.ico");
			App.AppIcon=new System.Drawing.Icon(imgStream);
			melsatix.ui.UIApp.ProductVerSignature="ha";
			melsatix.ui.UIApp.ProductRegKey="REGISTRATION_KEY_PLACEHOLDER";
			albhed.App.run(typeof(Options));
		}

	}

}
