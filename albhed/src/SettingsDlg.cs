/*
 * Dialog with a single level spinner that maps levels 1 to (MaxDepth - MinDepth + 1) onto search
 * depths MinDepth to MaxDepth. For example, with MinDepth 2 and MaxDepth 6, the levels run from 1
 * to 5, depth 4 shows as level 3, and a stored depth of 0 is clamped to level 1, which reads back
 * as depth 2. optionsClick fills Depth and reads it back after OK.
 */
using System;
using System.Drawing; 
using System.ComponentModel;
using System.Windows.Forms;

using melsatix.ui;
using melsatix.ui.controls;
using alphabeta;

namespace albhed {
        public class SettingsDlg : System.Windows.Forms.Form {
                private NumericUpDownCtl nudLevel;
                private Label label1;

                public SettingsDlg()
                {
                        InitializeComponent(); 
                        // Replaces the title set in InitializeComponent.
                        Text = UIAppBase.Name + loc.L.format(" Options§de: Optionen");
                        nudLevel = new NumericUpDownCtl();
                        nudLevel.Location = new Point(108, 16);
                        nudLevel.Size = new System.Drawing.Size(60, 20);
                        Controls.Add(nudLevel);
                        nudLevel.Minimum = 1;
                        // One level per allowed depth.
                        nudLevel.Maximum = App.Game.MaxDepth - App.Game.MinDepth + 1;
                        // Lines the label and spinner up on the spinner's row.
                        ControlLineLayouter lo = new ControlLineLayouter(this);
                        lo.Top = nudLevel.Top;
                        lo.add(label1, 50, 100);
                        lo.add(nudLevel, 50, 30);
                        // Adds the OK and Cancel buttons; optionsClick checks DialogResult.
                        UIHelper.addOKCancel(this);
                }

                public int Depth {
                        get {
                                // Level 1 gives MinDepth, and each further level adds one.
                                return Convert.ToInt32(nudLevel.Value)-1+App.Game.MinDepth; 
                        }
                        set {
                                // Depths outside the game's range are clamped to the nearest level
                                // rather than rejected.
                                decimal dv = value+1-App.Game.MinDepth;
                                if(dv < nudLevel.Minimum) dv = nudLevel.Minimum; 
                                if(dv > nudLevel.Maximum) dv = nudLevel.Maximum; 
                                nudLevel.Value = dv; 
                        }
                }
                protected override void Dispose( bool disposing ) {         
                        base.Dispose( disposing );
                }

                #region Windows Form Designer generated code
                /// <summary>
                /// Erforderliche Methode für die Designerunterstützung.
                /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
                /// </summary>
                private void InitializeComponent()
                {
                        label1 = new System.Windows.Forms.Label();
                        // 
                        // label1
                        // 
                        this.label1.Location = new System.Drawing.Point(12, 20);
                        this.label1.Text = "Level:";
                        this.label1.Size = new System.Drawing.Size(88, 16);
                        Controls.Add(this.label1);
                        this.Text = "Brivalio 4 Settings";
                }

                #endregion
        }
}
