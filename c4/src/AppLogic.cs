/*
 * Hands the framework this game's objects: each property creates its Game, Options or GamePanel on
 * first access and returns that same instance afterwards.
 */
using alphabeta;
using albhed;

namespace c4 {
	/// <summary>
	/// Summary description for AppLogic.
	/// </summary>
	public class AppLogic : albhed.AppLogic {
		GamePanel gp;
		Game game;
		Options options;
		public override ABGame Game  {
			get {
				if (game == null) game = new Game();
				return game;
			}
		}
		public override ABOptions Options {
			get {
				if (options == null) options = new Options();
				return options;
			}
		}
		public override albhed.GamePanel GamePanel {
			get {
				if (gp == null) gp = new GamePanel();
				return gp;
			}
		}
	}
}
