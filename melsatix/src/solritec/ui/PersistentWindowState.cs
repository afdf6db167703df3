/*
 * Tracks a form's position, size and window state in a PersistentWindowState and puts them back
 * when the form loads again. The watcher hooks the form's Load, Move, Resize and Closing events in
 * its constructor and updates the same state object that the caller holds. Load restores the saved
 * values and then raises LoadStateEvent; Closing raises SaveStateEvent so handlers can store the
 * state.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.ComponentModel;

namespace solritec.ui {

	// PersistentWindowState
	//
	public class PersistentWindowState {
		public System.Drawing.Point Position;
		public System.Drawing.Size Size;
		public System.Windows.Forms.FormWindowState WindowState;

		public PersistentWindowState(Form f) {
			Position = f.Location;
			Size = f.Size;
			WindowState = f.WindowState;
		}
	}

	// PersistentWindowStateWatcher
	//
	public class PersistentWindowStateWatcher : Component {

		// WindowStateDelegate
		public delegate void WindowStateDelegate(object sender, object key);

		private WindowStateDelegate 
			loadStateHandlers;

		public event WindowStateDelegate LoadStateEvent {

			// Synchronized accessors lock on the instance while the delegate list is changed.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				loadStateHandlers += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				loadStateHandlers -= value;
			}
		}

		private WindowStateDelegate 
			saveStateHandlers;

		public event WindowStateDelegate SaveStateEvent {

			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				saveStateHandlers += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				saveStateHandlers -= value;
			}
		}
		
		private Form 
			form;

		private PersistentWindowState 
			ws;

		private bool 
			isLoaded, 
			fhasWindowsState;

		public PersistentWindowStateWatcher(ref PersistentWindowState ws, Form f) {
			// When the caller passes null, default state is built from the form and handed back
			// through the ref. The watcher then changes that same object, and OnLoad skips the
			// restore for it.
			fhasWindowsState = ws != null;
			// Create default data
			if ( ws == null ) {
				ws = new PersistentWindowState(f);
			}
			this.ws	 = ws;

			this.form					=		f;
			this.form.Closing			+=		new CancelEventHandler(this.OnClosing);
			this.form.Resize			+=		new EventHandler(this.OnResize);
			this.form.Move				+=		new EventHandler(this.OnMove);
			this.form.Load				+=		new EventHandler(this.OnLoad);
		}

		private bool fAllowSaveMinimized = false;
		public bool AllowSaveMinimized {
			set { fAllowSaveMinimized	 = value; }
		}

		private void OnResize(object sender, EventArgs e) {
			// Events raised before or during the restore in OnLoad, and any after closing, are
			// ignored so they cannot overwrite the saved values.
			if ( !isLoaded ) return;

			if ( form.WindowState == FormWindowState.Normal ) {
				ws.Size	 = form.Size;
			}
		}

		private void OnMove(object sender, EventArgs e) {
			if ( !isLoaded ) return;

			// Position and size are kept only while the window is Normal, so they always hold the
			// normal bounds, while WindowState records minimized or maximized.
			if ( form.WindowState == FormWindowState.Normal ) {
				ws.Position	 = form.Location;
			}
			ws.WindowState = form.WindowState;
		}

		private void OnClosing(object sender, CancelEventArgs e) {
			if ( !isLoaded ) return;

			if ( saveStateHandlers != null ) {
				saveStateHandlers(this, null);
			}

			// Clearing the flag stops moves and resizes that happen while the window closes from
			// changing the state that was just saved.
			isLoaded	= false;
		}

		private void OnLoad(object sender, EventArgs e) {
			// Assign back structure
			if ( !fhasWindowsState ) {
				isLoaded		= true;
				fhasWindowsState = true;
				return;
			}

			// Restore data
			form.Location					= ws.Position;
			// Size is restored only for sizable borders. WindowState is set last so that the
			// normal bounds are in place before the window is maximized or minimized.
			if ( form.FormBorderStyle == FormBorderStyle.Sizable
				||form.FormBorderStyle == FormBorderStyle.SizableToolWindow ) {
				form.Size					= ws.Size;
			}
			form.WindowState				= ws.WindowState;

			if ( loadStateHandlers != null ) {
				loadStateHandlers(this, null);
			}
			isLoaded = true;
		}
	}

    
	// UIAppOptions
	//
	public class UIAppOptions {
		public PersistentWindowState mainWinPos;
	}
}
