/*
 * Hands the base framework one game, one options object and one panel. Each is created on first
 * access and then reused, so every caller gets the same instance.
 */
using albhed;
using alphabeta;
using melsatix.ui;
using System.Windows.Forms;
using melsatix;

namespace othello {
  public class AppLogic : albhed.AppLogic {
    private GamePanel gp;
    Game game;
    Options options;

    public override ABGame Game {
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
