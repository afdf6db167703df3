/*
 * Keeps a bounded back/forward history of arbitrary objects and keeps two command items enabled or
 * disabled to match it. pos counts the entries up to and including the current one, so the current
 * entry is at pos-1 and the entries from pos on are the forward part. record writes at pos and
 * drops the forward part, the move methods shift pos and raise StateChanged, and each change ends
 * in setHistButtons. Clicks on the attached commands call the move methods directly, so they
 * depend on the commands being disabled when a move is impossible.
 */
using System;
using System.Collections;
using melsatix;

namespace melsatix.ui
{
	public class HistoryList
	{
		/// <summary>
		/// Once the list reaches this count after a record, the oldest entry is dropped, so at most
		/// maxEntries-1 entries remain; with 30, a 30th record leaves 29.
		/// </summary>
		private int maxEntries = 30;
		private int pos = 0;
        private CmdItem backCmd;
        private CmdItem forwardCmd;
        private ArrayList alData;
		/// <summary>
		/// Used to skip recording the same object twice in a row; the move methods also set it, so
		/// recording the entry just navigated to adds nothing.
		/// </summary>
		private Object lastObject;

        public CmdItem ForwardCmd
        {
            set
            {
                setCmdItem(ref forwardCmd, value);
            }
            get
            {
                return forwardCmd;
            }
        }
        /// <summary>
        /// Both command properties use this through ref: the handler is removed from the old item
        /// before the field is replaced, so a swapped-out item no longer fires into this list.
        /// </summary>
        private void setCmdItem(ref CmdItem ci, CmdItem newVal)
        {
            if (ci != null)
            {
                ci.Clicked -= new EventHandler(cmd_Clicked);
            }
            ci = newVal;
            if (ci != null)
            {
                ci.Clicked += new System.EventHandler(cmd_Clicked);
                setHistButtons();
            }
        }
        public CmdItem BackCmd
        {
            set
            {
                setCmdItem(ref backCmd, value);
            }
        
            get
            {
                return backCmd;
            }
        }

        private void setHistButtons()
        {
            if (backCmd != null)
            {
                backCmd.Enabled = CanMoveBack;
            }
            if (forwardCmd != null)
            {
                forwardCmd.Enabled = CanMoveForward;
            }
            
        }
        public int MaxEntries
        {
            set
            {
                maxEntries = value;
                // Setting the limit discards all entries and starts over at position zero.
                alData = new ArrayList(maxEntries);
                pos=0;
            }
            get
            {
                return maxEntries;
            }
        }

		public HistoryList()
		{
            alData = new ArrayList(maxEntries);
            clear();
		}
        /// <summary>
        /// o must not be null, since Equals is called on it. Recording after moving back overwrites
        /// the entry after the current one and removes all later ones; entries A B C with pos 1,
        /// then record D, gives A D with pos 2.
        /// </summary>
        public void record(object o)
        {
            if (o.Equals(lastObject))
            {
                return;
            }
            lastObject = o;
            if (pos >= alData.Count)
            {
                alData.Add(o);
                pos++;
            }
            else
            {
                alData[pos]= o;
                pos++;
                alData.RemoveRange(pos, alData.Count - pos);
            }
            if (alData.Count >= maxEntries)
            {
                alData.RemoveAt(0);
                pos--;
            }
            setHistButtons();
        }
        /// <summary>
        /// Replaces the current entry in place without touching lastObject or the forward entries;
        /// does nothing when the list is empty.
        /// </summary>
        public void changeLastTo(Object o)
        {
            int bei = pos-1;
            if (bei < 0)
            {
                return;
            }
            alData[bei]=o;
        }

        public bool CanMoveBack
        {
            get
            {
                // Moving back needs an entry before the current one, that is a pos of at least 2.
                int bei = pos-2;
                return (bei >= 0 && bei < alData.Count);
            }
        }
        public bool CanMoveForward
        {
            get
            {
                int bei = pos;
                return (bei >= 0 && bei < alData.Count);
            }
        }
        public object moveBack()
        {
            // No bounds check, so callers must check CanMoveBack first; the entry before the
            // current one is returned and becomes the last object shown.
            pos--;
            lastObject = alData[pos-1];
            OnStateChanged(alData[pos-1]);
            return alData[pos-1];
        }
        /// <summary>
        /// Like moveBack, this has no bounds check; callers must check CanMoveForward first.
        /// </summary>
        public object moveForward()
        {
            Object o = alData[pos];
            pos++;
            lastObject = o;
            OnStateChanged(o);
            return o;
        }
        public void clear()
        {
            pos = 0;
            lastObject = null;
            alData.Clear();
            setHistButtons();
        }
        public delegate void StateChangedEventHandler(object sender, StateChangedEventArgs args);

        public class StateChangedEventArgs : System.EventArgs
        {
            public object State;
        }
        public event StateChangedEventHandler StateChanged;

        protected void OnStateChanged(Object state)
        {
            // The buttons are updated after a move, with or without a listener.
            if (StateChanged == null)
            {
                setHistButtons();
                return;
            }
            StateChangedEventArgs e = new StateChangedEventArgs();
            e.State = state;
            StateChanged(this, e);
            setHistButtons();
        }

        private void cmd_Clicked(object sender, EventArgs e)
        {
            if (sender==backCmd)
                moveBack();
            if (sender==forwardCmd)
                moveForward();
        }
	}
}
