/*
 * Shows the program name, version and licence state, and offers a box for entering a registration
 * code. The constructor builds the designer controls, adds the Register button and then calls
 * initControls, which sets texts, colours and visibility from LicenseInfo and UIApp.LicInfo. The
 * Register click stores the entered code, reports whether it was accepted, saves the licence info
 * and calls initControls again to refresh the display.
 */
namespace melsatix.lic
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using melsatix.ui;
	using melsatix.ui.controls;

	/// <summary>
	/// Summary description for AboutBox.
	/// </summary>
	public class AboutBox : System.Windows.Forms.Form
	{
		/// <summary>
		/// The {0} placeholder is filled with a web address by initControls and by the URL setter.
		/// </summary>
		string strUrl=loc.L.format("You can get your registration code at {0}§de:Sie können das Programm unter {0} registrieren.");
		const string cprString="{0} Version {1}";
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbRegCode;
		private System.Windows.Forms.Label labDeviceId;
		private ButtonCtl btRegister;
		private System.Windows.Forms.Label labRegInfo;
		private MainMenu mainMenu1;
		private System.Windows.Forms.Label labCPR;

		private System.Windows.Forms.Label labMoreApp;
		private System.Windows.Forms.Label labURL;
		private System.Windows.Forms.Label labRegCodeTxt;
		public AboutBox()
		{
			InitializeComponent();
			btRegister=new ButtonCtl();
			btRegister.Location=new Point(80,160);
			btRegister.Width=100;
			UIHelper.vertCenter(btRegister,this.ClientRectangle);
			btRegister.Text=loc.L.format("Register§de:Registrieren");
			btRegister.Click+=new EventHandler(btRegister_Click);
			Controls.Add(btRegister);			
			UIHelper.addSipWatcher(tbRegCode);
			// btRegister must exist before this call, because initControls sets its Visible
			// property.
			this.initControls();
			UIHelper.addOKCancel(this);
		}
		void initControls()
		{
			Text="About "+ UIApp.Name;
			labCPR.Text=string.Format(cprString,UIApp.Name,UIApp.Version);
			this.labURL.Text=string.Format(this.strUrl,loc.L.format("www.mitero.com§de:de.mitero.com"));
			tbRegCode.Text=UIApp.LicInfo.RegKey;
			// Freeware hides every registration control. Otherwise the label turns green for a
			// registered key, or red with the usage count and time for an evaluation copy.
			if (LicenseInfo.IsFreeware)
			{
				labRegInfo.ForeColor=System.Drawing.Color.Green;
				labRegInfo.Text=loc.L.format(
					"This program is freeware. Enjoy it! If you like it: try and buy some of the shareware from www.mitero.com§de:Dieses Programm ist Freeware. Wenn es Ihnen gefällt, finden Sie weitere Shareware unter de.mitero.com");
				tbRegCode.Visible=false;
				btRegister.Visible=false;
				labRegCodeTxt.Visible=false;
				labURL.Visible=false;
			}
			else
			{
				if (UIApp.LicInfo.IsRegistered)
				{
					labRegInfo.ForeColor=System.Drawing.Color.Green;
					labRegInfo.Text=loc.L.format("Registered Version§de:Registrierte Version");
					labURL.Visible=false;
				}
				else
				{
					labRegInfo.ForeColor=System.Drawing.Color.Red;
					string txt=loc.L.format("Unregistered evaluation version. Please register!§de:Unregistrierte Evaluierungsversion. Bitte registrieren!");
					txt+=loc.L.format(" You used the software {0} times for {1}§de: Sie haben dieses Programm {0} mal während {1} benutzt!",
						UIApp.LicInfo.UsageCout,UIApp.LicInfo.UsageTime);
					labRegInfo.Text=txt;					
					labURL.Visible=true;
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labCPR = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.tbRegCode = new System.Windows.Forms.TextBox();
			this.labRegCodeTxt = new System.Windows.Forms.Label();
			this.labDeviceId = new System.Windows.Forms.Label();
			this.labURL = new System.Windows.Forms.Label();
			this.labRegInfo = new System.Windows.Forms.Label();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.labMoreApp = new System.Windows.Forms.Label();
			// 
			// labCPR
			// 
			this.labCPR.Location = new System.Drawing.Point(8, 8);
			this.labCPR.Size = new System.Drawing.Size(232, 16);

			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Size = new System.Drawing.Size(200, 16);
			this.label2.Text = "Copyright 2003/04 mitero.com";

			this.label3.Location = new System.Drawing.Point(8, 112);
			this.label3.Size = new System.Drawing.Size(72, 20);
			this.label3.Text = "Device ID:";
			this.label3.Visible = false;
			// 
			// tbRegCode
			// 
			this.tbRegCode.Location = new System.Drawing.Point(128, 136);
			this.tbRegCode.Text = "textBox1";

			this.labRegCodeTxt.Location = new System.Drawing.Point(8, 136);
			this.labRegCodeTxt.Size = new System.Drawing.Size(112, 16);
			this.labRegCodeTxt.Text = "Registration code:";
			this.labDeviceId.Location = new System.Drawing.Point(128, 112);
			this.labDeviceId.Size = new System.Drawing.Size(104, 20);
			this.labDeviceId.Text = "label5";
			this.labDeviceId.Visible = false;
			// 
			// labURL
			// 
			this.labURL.Location = new System.Drawing.Point(8, 192);
			this.labURL.Size = new System.Drawing.Size(224, 32);
			this.labURL.TextAlign = ContentAlignment.TopCenter;
			// 
			// labRegInfo
			// 
			this.labRegInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular);
			this.labRegInfo.Location = new System.Drawing.Point(8, 56);
			this.labRegInfo.Size = new System.Drawing.Size(224, 56);
			// 
			// labMoreApp
			// 
			this.labMoreApp.Location = new System.Drawing.Point(8, 24);
			this.labMoreApp.Size = new System.Drawing.Size(216, 20);
			// 
			// AboutBox
			// 
			this.ClientSize = new System.Drawing.Size(234, 303);
			this.Controls.Add(this.labDeviceId);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.labMoreApp);
			this.Controls.Add(this.labRegInfo);
			this.Controls.Add(this.labURL);
			this.Controls.Add(this.labRegCodeTxt);
			this.Controls.Add(this.tbRegCode);
			this.Controls.Add(this.labCPR);
			this.Menu = this.mainMenu1;

		}
		#endregion

		private void btRegister_Click(object sender, System.EventArgs e)
		{
			// The code is trimmed and lower-cased before it is assigned, and IsRegistered is read
			// afterwards, so it is checked in that stored form.
			UIApp.LicInfo.RegKey=tbRegCode.Text.Trim().ToLower();
			if (!UIApp.LicInfo.IsRegistered)
			{
				string msg=LicenseInfo.LastError;
				// A null LastError falls back to a generic wrong-code message.
				if (msg==null)
				{
					msg=loc.L.format("Wrong Code§de:Falscher Code");
				}
				MessageBox.Show(msg);
			}
			else
			{
				MessageBox.Show(loc.L.format("Thank you!§de:Danke!"));
			}
			// The licence info is saved whether or not the code was accepted. initControls then
			// redraws the status.
			UIApp.LicInfo.save();
			initControls();
		}
	
		private void btOK_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		public string MoreCopyright
		{
			set
			{
				labMoreApp.Text=value;
			}
		}
		public string URL
		{
			set
			{
				// Replaces the address that initControls sets. A later initControls call, such as
				// after a Register click, overwrites it again.
				labURL.Text=string.Format(strUrl,value);
			}
		}
		protected override void OnResize(System.EventArgs e)
		{
			// Gives labRegInfo the same margin as labCPR on both sides. For example, a client
			// width of 234 and a Left of 8 give a Width of 218.
			labRegInfo.Left=labCPR.Left;
			labRegInfo.Width=this.ClientSize.Width-2*labCPR.Left;
			base.OnResize (e);
		}
		
	}
}
