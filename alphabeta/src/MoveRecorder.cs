using System;
using System.Collections;
namespace alphabeta {
	/// <summary>
	/// Record for a move.
	/// </summary>
	public struct RecordedMove {
		/// <summary>
		/// Move, its value and susequent PV.
		/// </summary>
		internal Move move;
		internal string pvString;
		/// <summary>
		/// Depth the entry was found at; buildMoveList overwrites it with the index it was read
		/// from.
		/// </summary>
		internal int depth;   // Recorded at depth
		/// <summary>
		/// Val.
		/// </summary>
		/// <returns></returns>
		public int Val {
			get {
				return move.wert;
			}
		}
		/// <summary>
		/// PV.
		/// </summary>
		/// <returns></returns>
		public string PV {
			get {
				return pvString;
			}
		}
	}

	/// <summary>
	/// MoveRecorder.
	/// </summary>
	internal class MoveRecorder : IComparer {
		/// <summary>
		/// Static and shared by all recorders; used to pick among moves within tolerance.
		/// </summary>
		static Random ra = new Random();
		ABEngine eng;
		Move bestMove;
		int _completedDepth;

		public MoveRecorder(ABEngine eng) {
			this.eng = eng;
		}
		/// <summary>
		/// init.
		/// </summary>
		public void init() {
			lock (this) {
				alMoves = new ArrayList();
				_completedDepth = 0;
			}
		}
		/// <summary>
		/// notifyCompletedDepth.
		/// </summary>
		/// <param name="ply"></param>
		/// <param name="bestMove"></param>
		private void notifyCompletedDepth(int ply, Move bestMove) {
			_completedDepth = ply;
			this.bestMove = bestMove;
		}
		/// <summary>
		/// getArrayAtDepth.
		/// </summary>
		/// <param name="idx"></param>
		/// <returns></returns>
		private RecordedMove[] getArrayAtDepth(int idx) {
			if (idx < 0 || idx >= alMoves.Count) {
				return null;
			}
			return alMoves[idx] as RecordedMove[];
		}

		/// <summary>
		/// initDepth.
		/// </summary>
		/// <param name="depth"></param>
		/// <param name="npv"></param>
		public void initDepth(int depth, int npv) {
			lock (this) {
				// Only adds missing levels; existing arrays for lower depths are kept, reset only
				// by init.
				for (int i = alMoves.Count; i <= depth; i++) {
					RecordedMove[] rm = new RecordedMove[npv];
					for (int j = 0; j < rm.Length; j++) {
						RecordedMove m = new RecordedMove();
						m.move = new Move();
						// Slots start at -WinValue, which readers treat as the end of filled
						// entries.
						m.move.wert = (short)(-eng.eParams.WinValue);
						rm[j] = m;
					}
					alMoves.Add(rm);
				}
			}
		}


		/// <summary>
		/// alMoves.
		/// </summary>
		ArrayList alMoves = new ArrayList();
		/// <summary>
		/// getInfo.
		/// </summary>
		/// <param name="depth"></param>
		/// <returns></returns>
		public string getInfo(int depth) {
			lock (this) {
				RecordedMove[] rm = getArrayAtDepth(depth);
				string s = "<<";
				for (int i = 0; i < rm.Length; i++) {
					if (rm[i].move.wert == -eng.eParams.WinValue) break;
					s += string.Format("{0}={1} ", rm[i].move.ToString(), rm[i].move.wert);
				}
				s += ">>";
				return s;
			}
		}
		/// <summary>
		/// getMinVal.
		/// </summary>
		/// <param name="depth"></param>
		/// <returns></returns>
		public int getMinVal(int depth) {
			RecordedMove[] rm = getArrayAtDepth(depth);
			// Array is sorted descending, so the last slot is the lowest recorded value, -WinValue
			// while not full.
			return rm[rm.Length - 1].move.wert;
		}
		/// <summary>
		/// getMaxVal.
		/// </summary>
		/// <param name="depth"></param>
		/// <returns></returns>
		public int getMaxVal(int depth) {
			RecordedMove[] rm = getArrayAtDepth(depth);
			return rm[0].move.wert;
		}
		internal int addBestMove(int depth, Move move, int val, string pvString) {
			lock (this) {
				// Cloned because the engine's move stack objects are reused and rewritten by later
				// searches.
				move = move.clone();
				RecordedMove[] arrRm = getArrayAtDepth(depth);
				for (int i = 0; i < arrRm.Length; i++) {
					if (val > arrRm[i].move.wert) {
						// Shift
						for (int j = arrRm.Length - 1; j > i; j--) {
							arrRm[j] = arrRm[j - 1];
						}
						arrRm[i].move = move;
						arrRm[i].move.wert = (short)val;
						arrRm[i].pvString = pvString;
						arrRm[i].depth = depth;
						return i;
					}
				}
				// Returning Length means val did not beat any slot and nothing was stored.
				return arrRm.Length;
			}
		}
		private ArrayList buildMoveList() {
			ArrayList rtv = new ArrayList();
			// Starts at 1 since depth 0 is never searched; deeper entries replace the same move
			// found shallower.
			for (int i = 1; i < alMoves.Count; i++) {
				RecordedMove[] rm = getArrayAtDepth(i);
				if (rm == null) {
					continue;
				}
				for (int j = 0; j < rm.Length; j++) {
					if (rm[j].move.wert == -eng.eParams.WinValue) break;
					rm[j].depth = i;
					// Find already existing entry for this move at a lower depth
					int k = 0;
					for (; k < rtv.Count; k++) {
						if (((RecordedMove)rtv[k]).move.Equals(rm[j].move)) {
							// Found
							break;
						}
					}
					// Not found, so add it
					if (k >= rtv.Count) {
						rtv.Add(rm[j]);
					} else {
						rtv[k] = rm[j];
					}
				}
			}
			// Sorted by depth first, deepest first, then by value descending.
			rtv.Sort(this);
			return rtv;
		}
		/// <summary>
		/// getMoveList.
		/// </summary>
		/// <returns></returns>
		public RecordedMove[] getMoveList() {
			lock (this) {
				ArrayList al = buildMoveList();
				RecordedMove[] rtv = new RecordedMove[al.Count];
				for (int i = 0; i < rtv.Length; i++) {
					rtv[i] = (RecordedMove)al[i];
				}
				return rtv;
			}
		}
		/// <summary>
		/// findBest.
		/// </summary>
		/// <param name="tol"></param>
		/// <param name="mRet"></param>
		/// <returns></returns>
		internal bool findBest(int tol, ref Move mRet) {
			lock (this) {
				ArrayList al = buildMoveList();
				if (al.Count == 0) {
					return false;
				}
				// Find best within tolerance
				RecordedMove rmFirst = (RecordedMove)al[0];
				// With tolerance 0, only moves tied with the best value qualify; only moves of the
				// deepest depth are compared.
				int minOk = rmFirst.move.wert - tol;
				int i;
				for (i = 0; i < al.Count; i++) {
					RecordedMove rmCandidate = (RecordedMove)al[i];
					if (rmCandidate.move.wert < minOk || rmCandidate.depth != rmFirst.depth) break;
				}
				if (i > 0) {
					// i counts qualifying moves; a random index among them is picked.
					i = ra.Next(i);
				}
				RecordedMove rm = (RecordedMove)al[i];
				mRet = rm.move;
				return true;
			}
		}
		#region IComparer Members

		/// <summary>
		/// Compare.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public int Compare(object x, object y) {
			RecordedMove mx = (RecordedMove)x;
			RecordedMove my = (RecordedMove)y;
			// Depth difference dominates, so a move from a deeper iteration sorts before a
			// higher-valued shallower one.
			int rtv = my.depth - mx.depth;
			if (rtv == 0) {
				rtv = my.move.wert - mx.move.wert;
			}
			return rtv;
		}

		#endregion
	}
}
