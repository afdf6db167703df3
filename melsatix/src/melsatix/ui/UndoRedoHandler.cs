/*
 * Keeps a list of reversible actions with a cursor, count: entries before count are done and can
 * be undone, and entries from count on were undone and can be redone. Each action is a delegate
 * called with true or false plus its arguments, so one function both applies and reverses a
 * change. init must run before doAction, undo, redo or clear, because each of them relabels the
 * Undo and Redo items.
 */
using System;
using System.Windows.Forms;
using Icon=System.Drawing.Icon;
using IO=System.IO;
using Resources=System.Resources;
using Rm=System.Resources.ResourceManager;
using Bitmap=System.Drawing.Bitmap;
using Size=System.Drawing.Size;
using ArrayList=System.Collections.ArrayList;
using loc;

namespace melsatix.ui {
    /**
     * class UndoRedoHandler
     *
     * It implements the infrastructure for undoing and redoing actions.
     */
	public class UndoRedoHandler {
		static string undoText="Undo§de:Rückgängig";
		static string redoText="Redo§de:Wiederholen";

		public int MaxEntries=100;

		ArrayList alActions=new ArrayList();

		public delegate void ActionDelegate(bool fDo, object[] args);
		private class UndoRedoAction {
			internal string action;
			internal ActionDelegate func;
			internal object[] args;
			internal bool fDoFunc;
		}
		private int count=0;

		private void enableItems() {
			ciUndo.Enabled=count>0;
			string t=L.format(undoText);
			if(ciUndo.Enabled) {
				UndoRedoAction a=alActions[count-1] as UndoRedoAction;
				t=t+": "+a.action;
			}
			ciUndo.changeText(t,true);
			ciRedo.Enabled=count<alActions.Count;
			t=L.format(redoText);
			if(ciRedo.Enabled) {
				UndoRedoAction a=alActions[count] as UndoRedoAction;
				t=t+": "+a.action;
			}
			ciRedo.changeText(t,true);
		}

		public bool doAction(string actionName, bool fDoFunc, ActionDelegate ad, object[] args) {
			UndoRedoAction uca=new UndoRedoAction();
			uca.action=actionName;
			uca.func=ad;
			uca.args=args;
			uca.fDoFunc=fDoFunc;
			// The action runs before it is recorded, and recording drops any redo entries past the
			// cursor. With 3 entries and count 2, a new action removes entry 2, appends itself,
			// and count becomes 3.
			ad(fDoFunc,args);
			while(count<alActions.Count) 
				alActions.RemoveAt(count);
			alActions.Add(uca);
			++count;
			// Past MaxEntries the oldest entries are dropped, and the cursor shifts down with
			// them.
			while(count>MaxEntries) {
				alActions.RemoveAt(0);
				--count;
			}
			enableItems();
			return true;
		}
		public bool undo() {
			if(count<=0) return false;
			--count;
			UndoRedoAction uca=alActions[count] as UndoRedoAction;
			// Undo calls the delegate with the flag inverted; redo uses the original flag.
			uca.func(!uca.fDoFunc,uca.args);
			enableItems();
			return true;
		}
		public bool redo() {
			if(count>=alActions.Count )
				return false;
			UndoRedoAction uca=alActions[count] as UndoRedoAction;
			uca.func(uca.fDoFunc,uca.args);
			++count;
			enableItems();
			return true;
		}
		public void clear() {
			alActions.Clear();
			count=0;
			enableItems();
		}

		CmdItem ciUndo;
		CmdItem ciRedo;

		void handleUndo(object sender, EventArgs e) {
			undo();
		}
		void handleRedo(object sender, EventArgs e) {
			redo();
		}
		public void init(Menu parent, ToolBar tb) {
			// Icons are read from resources embedded in the assembly that defines this class.
			IO.Stream stream=this.GetType().Assembly.GetManifestResourceStream("solritec.res.Undo.ico");
			Icon ico=new Icon(stream);
			stream.Close();
			ciUndo=CmdItem.add(parent,L.format(undoText),new EventHandler(handleUndo),ico,tb);
			stream=this.GetType().Assembly.GetManifestResourceStream("solritec.res.Redo.ico");
			ico=new Icon(stream);
			stream.Close();
			ciRedo=CmdItem.add(parent,L.format(redoText),new EventHandler(handleRedo),ico,tb);
			enableItems();
		}

 
	}
}
