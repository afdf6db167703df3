/*
 * Saves and restores a form's position, size and window state. PersistentWindowState is a
 * snapshot, and the watcher hooks the form's events, applies the snapshot on Load, and keeps it
 * updated as the form moves or resizes. Callers persist or read the snapshot in handlers of
 * SaveStateEvent and LoadStateEvent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace melsatix.ui {
	public class PersistentWindowState {
		public Point Position;
		public Size Size;
		public FormWindowState WindowState;
		public PersistentWindowState(Form f) {
			Position = f.Location;
			Size = f.Size;
			WindowState = f.WindowState;
		}
	}
	
	// utility stuff for FormState
	public class PersistentWindowStateWatcher : Component {
		public event WindowStateDelegate LoadStateEvent;
		public event WindowStateDelegate SaveStateEvent;
		public delegate void WindowStateDelegate(object sender, object key);
		PersistentWindowState ws;
		Form form;
		bool isLoaded=false;
		bool fAllowSaveMinimized=false;

		public PersistentWindowStateWatcher(PersistentWindowState ws, Form f) {
			this.ws=ws;
			this.form=f;
			form.Closing += new System.ComponentModel.CancelEventHandler(OnClosing);
			form.Resize += new EventHandler(OnResize);
			form.Move += new EventHandler(OnMove);
			form.Load+=new EventHandler(OnLoad);
		}

		public bool AllowSaveMinimized {
			set { fAllowSaveMinimized=value; }
		}

		private void OnResize(object sender, EventArgs e) {
			if(!isLoaded)
				return;
			// Only the normal-state size is recorded, so a maximized window keeps its last normal
			// bounds in the snapshot.
			if(form.WindowState==FormWindowState.Normal)
				ws.Size = this.form.Size;
		}

		private void OnMove(object sender, EventArgs e) {
			if(!isLoaded)
				return;
			if(form.WindowState==FormWindowState.Normal)
				ws.Position = form.Location;
			// The window state is recorded on Move only.
			ws.WindowState=form.WindowState;
		}

		// called when the form is closing
		private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e) {
			if(!isLoaded)
				return;
			if(SaveStateEvent!=null) {
				SaveStateEvent(this,null);
			}
		}

		private void OnLoad(object sender, EventArgs e) {
			form.Location = ws.Position;
			// if to be sizable, then set the size
			if(form.FormBorderStyle == FormBorderStyle.Sizable || form.FormBorderStyle == FormBorderStyle.SizableToolWindow) {
				form.Size = ws.Size;
			}
			form.WindowState=ws.WindowState;
			// let subscribers know we've loaded our state
			if(LoadStateEvent!=null) {
				LoadStateEvent(this,null);
			}
			// Set last, so the moves and resizes caused by restoring the state do not overwrite
			// the snapshot.
			isLoaded=true;
		}
	}
}
