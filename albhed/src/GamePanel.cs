/*
 * Base control for the board. It takes keys forwarded by the main form and reports the game state
 * in the form's status line. moveLoop lets the computer answer: it marks the game changed, shows
 * "Thinking…", makes the engine's move, redraws and reports the result once the game has ended.
 * Subclasses can add text to the status line through MoreInfo.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using alphabeta;

namespace albhed {
        public class GamePanel : Control {
                public GamePanel() {}

                public void keyDown(KeyEventArgs e) {
                        // Routes forwarded keys through OnKeyDown so a subclass's override handles
                        // them.
                        OnKeyDown(e);
                }
                /// <summary>
                /// The arrow keys are the panel's input, not focus moves, so they reach OnKeyDown.
                /// </summary>
                protected override bool IsInputKey(Keys keyData) {
                        switch(keyData & Keys.KeyCode) {
                                case Keys.Left: case Keys.Right: case Keys.Up: case Keys.Down: return true;
                        }
                        return base.IsInputKey(keyData);
                }

                /// <summary>
                /// Does nothing while the result is StillInProgress. Otherwise it shows the result in the
                /// status line and also in a modal message box.
                /// </summary>
                public void showResult() {
                        GameResult res = App.Game.Result;
                        if(res == GameResult.StillInProgress) return;
                        string s = loc.L.format("Draw§de:Unentschieden");
                        if(res != GameResult.Draw)  {
                                // Any result other than a draw or a computer win counts as a win
                                // for the player.
                                s = res == GameResult.WinComputer
                                        ? loc.L.format("I won§de:Ich habe gewonnen")
                                        : loc.L.format("You won§de:Sie haben gewonnen");
                        }
                        App.Form.Info = s; 
                        MessageBox.Show(s);
                }
                /// <summary>
                /// Subclasses append extra text after "Your move!".
                /// </summary>
                public virtual string MoreInfo { get { return ""; } }
                internal void setInfo()  {
                        App.Form.Info = loc.L.format("Your move! {0}§de:Ihr Zug! {0}", MoreInfo);
                }
                
                public void moveLoop() 
                {
                        // Marks the game as changed so closing asks about saving.
                        App.Form.HasChanged = true;
                        App.Form.Info = loc.L.format("Thinking...§de:Denke nach..."); 
                        Invalidate();
                        // Update and DoEvents paint the board and the "Thinking…" text before the
                        // move is computed.
                        Update();
                        Application.DoEvents();
                        // A game already over gets only its result, and the engine is not called.
                        if(App.Game.HasEnded) { showResult(); return; }
                        App.Game.computeAndMakeMove();
                        Invalidate();
                        Update();
                        setInfo();
                        // The game is checked again after the computer's move, since that move may
                        // end it.
                        if(App.Game.HasEnded)  {
                                showResult();
                        }
                }
                protected void drawRegreminder(Graphics gr) 
                {
                        // Draws only when the licence check reports IsEnough; the red text fills
                        // the client area.
                        if(!melsatix.ui.UIApp.LicInfo.IsEnough) return;
                        Font font = new Font("Arial", 14, FontStyle.Bold);
                        string BandW = loc.L.format(
                                         "This program is shareware and the evaluation period is expired\nPlease register under www.boardgame-shareware.example§de:Dieses Programm ist Shareware und die Testphase ist abgelaufen.\nBitte registrieren Sie Ihre Version unter www.boardgame-shareware.example"
                                         );
                        gr.DrawString(BandW, font, Brushes.Red, ClientRectangle); 
                        font.Dispose(); 
                }
        }
}
