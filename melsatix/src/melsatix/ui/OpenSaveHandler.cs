/*
 * Supplies New, Open, Save, Save As and a recent-files submenu for a document editor. Parent and
 * CallBack must be set, and RecentList too if a recent list is wanted, before init builds the
 * commands. The document work itself is done by CallBack. fileName holds the current document's
 * path, or null when there is none, and decides whether Save writes directly or asks for a name
 * through Save As.
 */
using System;
using System.Windows.Forms;
using Icon=System.Drawing.Icon;
using IO=System.IO;
using ArrayList=System.Collections.ArrayList;
using loc;

namespace melsatix.ui {

	public class OpenSaveHandler {
		public string Filter;
		public Menu Parent;
		public IOpenSaveCallback CallBack;
		public ArrayList RecentList;
		public OpenSaveHandler() {
			Filter=L.format("All files (*.*)|*.*§de:Alle Dateien (*.*)|*.*");
		}
		public void notifyLoaded(string fileName) {
			this.fileName=fileName;
		}
		/// <summary>
		/// Moves newItem to the front, or only drops it when fOnlyRemove is set, then keeps at most
		/// 10 entries and rebuilds the submenu. Opening a file that is third in the list puts it
		/// first without duplicating it.
		/// </summary>
		void setRecent(string newItem,bool fOnlyRemove) {
			if(miRecent==null)
				return;
			if(RecentList==null) {
				miRecent.Enabled=false;
				return;
			}
			miRecent.MenuItems.Clear();
			if(newItem!=null) {
				RecentList.Remove(newItem);
				if(!fOnlyRemove)
					RecentList.Insert(0,newItem);
			}
			while(RecentList.Count>10)
				RecentList.RemoveAt(RecentList.Count-1);
			foreach(string s in RecentList) {
				MenuItem mi=new MenuItem();
				mi.Text=s;
				mi.Click+=new EventHandler(ciRecentClicked);
				miRecent.MenuItems.Add(mi);
			}
			miRecent.Enabled=miRecent.MenuItems.Count>0;
		}
		void ciRecentClicked(object sender, EventArgs e) {
			MenuItem mi=sender as MenuItem;
			bool fExists=IO.File.Exists(mi.Text);
			if(fExists) {
				open(mi.Text);
				return;
			}
			MessageBox.Show(L.format("File <{0}> doesn't exist!§de:Datei <{0}> existiert nicht!",mi.Text));
			// A missing file is reported and removed from the recent list.
			setRecent(mi.Text,true);
		}
		public void init() {
			init(null,null,null,null);
		}
		public void init(ToolBar tb,Icon icoNew,  Icon icoOpen,  Icon icoSave) {
			string t=L.format("New§de:Neu");
			ciNew=CmdItem.add(this.Parent,t,t,new EventHandler(ciNewClick),icoNew,tb);
			ciOpen=CmdItem.add(this.Parent,L.format("Open...§de:Öffnen..."),L.format("Open§de:Öffnen"),new EventHandler(ciOpenClick),icoOpen,tb);
			t=L.format("Save§de:Speichern");
			ciSave=CmdItem.add(this.Parent,t,t,new EventHandler(ciSaveClick),icoSave,tb);
			ciSaveAs=CmdItem.add( this.Parent, L.format("Save As...§de:Speichern unter..."), new EventHandler(ciSaveAsClick));
			if(RecentList!=null) {
				miRecent=new MenuItem();
				miRecent.Text=L.format("Recent§de:Zuletzt geöffnet");
				this.Parent.MenuItems.Add(miRecent);
				setRecent(null,false);
			}
		}
		CmdItem ciNew;
		CmdItem ciOpen;
		CmdItem ciSave;
		CmdItem ciSaveAs;
		string fileName=null;
		MenuItem miRecent;
		private void ciNewClick(object sender, EventArgs e) {
			// Unsaved changes are offered for saving first, through Save As when the document has
			// no name yet.
			if(CallBack.HasChanged) {
				ciSaveClick(sender,e);
			}
			CallBack.handleNew();
			fileName=null;
		}
		private void ciOpenClick(object sender, EventArgs e) {
			OpenFileDialog ofd=new OpenFileDialog();
			ofd.FileName=fileName;
			ofd.Filter=Filter;
			if(ofd.ShowDialog()!=DialogResult.OK)
				return;
			open(ofd.FileName);
		}
		public void open(string name) {
			try {
				if(CallBack.HasChanged) {
					saveOrSaveAs();
				}
				// Cleared before loading so that a failed load leaves no old name behind; after a
				// failure, the catch starts a new document.
				fileName=null;
				CallBack.handleOpen(name);
				fileName=name;
				setRecent(name,false);
			} catch(Exception ex) {
				MessageBox.Show(L.format("Can't open <{0}>\nReason: {1}§de:Kann <{0}> nicht öffnen\nUrsache: {1}",name, ex.Message));
				CallBack.handleNew();
			}
		}
		public void save(string name) {
			// A failed save leaves fileName null, so the next Save goes through the Save As
			// dialog.
			fileName=null;
			try {
				CallBack.handleSave(name);
				fileName=name;
				setRecent(name,false);
			} catch(Exception ex) {
				MessageBox.Show(L.format("Can't save <{0}>\nReason: {1}§de:Kann <{0}> nicht speicherb\nUrsache: {1}",name, ex.Message));
			}
		}
		public void saveOrSaveAs() {
			ciSaveClick(null,null);
		}
		private void ciSaveClick(object sender, EventArgs e) {
			if(fileName==null) {
				ciSaveAsClick(null,null);
				return;
			}
			save(this.fileName);
		}
		private void ciSaveAsClick(object sender, EventArgs e) {
			SaveFileDialog sfd=new SaveFileDialog();
			sfd.FileName=fileName;
			sfd.Filter=Filter;
			if(sfd.ShowDialog()!=DialogResult.OK)
				return;
			save(sfd.FileName);
		}
		public bool EnableSave {
			get { return ciSave.Enabled; }
			// Save and Save As are always enabled or disabled together.
			set { ciSave.Enabled=value;
				ciSaveAs.Enabled=value; }
		}
	}
}
