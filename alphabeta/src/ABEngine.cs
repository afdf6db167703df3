using System;
using System.Text;
namespace alphabeta {
	public enum NotificationTypeEnum {
		String = 0,  // args[0] is a string
		NewPV = 1,   // args[0] is a MoveRecorder
		PlyReady = 2, // args[0] is the depth just computed
		FailLowPanic = 3,  // args[0] is the failed lower value, args[1] the expected window start
	}

	/// <summary>
	/// Summary description for ABEngine.
	/// </summary>
	internal class ABEngine {
		public int MaxDepth = 30;
		public int AvMoves = 40;

		private bool AnalyzeMode = false;
		internal EngineParameter eParams;
		internal IBoard board;
		internal MoveRecorder mr;

		private int SollTiefe = 6;
		private int ReachedPly;
		private int[] stackLimit;

		private Move[,] HVar;
		private KillerEntry[] killerTable;
		private Move[] bestMoveForHash;
		private Move[] moveStack;
		internal bool fAbort;
		/// <summary>
		/// Anzahl besuchter Knoten
		/// </summary>
		internal int nodes;
		/// <summary>
		/// Headroom kept between the nominal depth and MaxDepth-sized arrays for deeper lines.
		/// </summary>
		public const int MaxDeepening = 9;
		private int nextNodesForAbortTest;

		public int Depth {
			get {
				return SollTiefe;
			}
			set {
				SollTiefe = value;
				if (SollTiefe < 1) SollTiefe = 1;
				// With MaxDepth 30 the nominal depth is capped at 21.
				if (SollTiefe > MaxDepth - MaxDeepening) SollTiefe = MaxDepth - MaxDeepening;
			}
		}

		/// <summary>
		/// Distanz zum herbeorgerufenen Win
		/// </summary>
		const int MinDistance = 0;

		/* Auszeichnungen für Zugsortierung, werden auf den BewertungsWert addiert */
		const short PvBonus = 500;
		const short Killer1Bonus = 250;
		const short Killer2Bonus = 150;
		const short HashBonus = 100;
		/// <summary>
		/// start.
		/// </summary>
		private DateTime start;
		private void moveBestTo(int idx) {
			// Scans only moves generated for the current ply, from idx up to the next ply's start.
			int ml = stackLimit[currentDepth + 1];
			int maxval = moveStack[idx].wert;
			int maxidx = idx;
			for (int i = idx + 1; i < ml; i++) {
				int v = moveStack[i].wert;
				if (v > maxval) {
					maxval = v;
					maxidx = i;
				}
			}
			if (maxidx == idx) return;
			// Swap
			Move tmp = moveStack[maxidx];
			moveStack[maxidx] = moveStack[idx];
			moveStack[idx] = tmp;
		}
		/// <summary>
		/// currentDepth.
		/// </summary>
		private int currentDepth;
		private int curSearchingMoveIdx;

		/// <summary>
		/// MaxErweiterung.
		/// </summary>
		private int MaxErweiterung;
		private Move tmpMove;

		private void initArrays() {
			stackLimit = new int[MaxDepth];
			killerTable = new KillerEntry[MaxDepth];
			HVar = new Move[MaxDepth, MaxDepth];
			bestMoveForHash = new Move[MaxDepth];
		}

		public ABEngine() {
			mr = new MoveRecorder(this);

		}
		private void printf(string str, params object[] par) {
			string s = string.Format(str, par);
			board.notify(NotificationTypeEnum.String, s);
		}
		private void generateMoves(bool fAll) {
			int from = stackLimit[currentDepth];
			int nm = board.generateMoves(ref moveStack, from, fAbort);
			// Each ply's moves sit in one shared stack; stackLimit[d] to stackLimit[d+1] is ply
			// d's slice.
			stackLimit[currentDepth + 1] = from + nm;
			for (int i = 0; i < nm; i++, from++) {
				Move tmp = moveStack[from];
				// Ordering bonuses are added to the move's wert so moveBestTo tries PV, then
				// killers, first.
				if (tmp.Equals(HVar[0, currentDepth])) {
					tmp.wert += PvBonus;
				} else if (tmp.Equals(killerTable[currentDepth].killer1)) {
					tmp.wert += Killer1Bonus;
				} else if (tmp.Equals(killerTable[currentDepth].killer2)) {
					tmp.wert += Killer2Bonus;
				}
			}
		}

		/// <summary>
		/// zeige_zug.
		/// </summary>
		private void zeige_zug(int aktzug) {
			printf(moveStack[aktzug].ToString());
			printf("  ");
		}
		private void moveDo(int idx) {
			currentDepth++;
			board.moveDo(moveStack[idx]);
		}
		private void moveUndo(int idx) {
			board.moveUndo(moveStack[idx]);
			currentDepth--;
		}
		/// <summary>
		/// kopiere_hvar.
		/// </summary>
		private void kopiere_hvar(int aktzug) {
			// Row currentDepth of HVar holds the best line from this ply; the child row is copied
			// up to its null terminator.
			HVar[currentDepth, currentDepth] = moveStack[aktzug].clone();
			for (int i = 1; true; i++) {
				if (HVar[currentDepth + 1, currentDepth + i] == null) {
					HVar[currentDepth, currentDepth + i] = HVar[currentDepth + 1, currentDepth + i];
					break;
				} else {
					HVar[currentDepth, currentDepth + i] = HVar[currentDepth + 1, currentDepth + i];
				}
			}
		}

		private int alphaBeta(int alpha, int beta, int distanz, bool fNullMove) {
			nodes++;
			// Clears this ply's line so a node with no improving move reports an empty
			// continuation.
			HVar[currentDepth, currentDepth] = null;
			int bestval;
			int v = evalPosition(alpha, beta);

			// A win score already adjusted by depth means a terminal win; deeper search cannot
			// improve it.
			if (distanz < 0 || v == eParams.WinValue - currentDepth || currentDepth >= MaxDepth) {
				return v;
			}

			// Near the horizon a static value at or above beta cuts without generating moves.
			if (v >= beta && distanz <= MinDistance + 1) return v;
			generateMoves(distanz <= MinDistance + 0);

			if (distanz > 0) {
				bestval = -eParams.WinValue;
			} else {
				// At or below zero distance the static value is a stand-pat lower bound.
				bestval = v;
			}
			int i = stackLimit[currentDepth];
			for (; i < stackLimit[currentDepth + 1]; i++) {
				moveBestTo(i);
				moveDo(i);
				v = -alphaBeta(-beta, -alpha, distanz - 1, false);
				moveUndo(i);

				// Aborted subtree values are meaningless; the sentinel is discarded by callers
				// checking fAbort.
				if (fAbort) return eParams.WinValue;

				if (v <= bestval) continue; // Kein neues besser	

				bestval = v;
				if (v >= beta) {
					if (distanz <= MinDistance + 0) break; // Tiefste Suche und Wert gefunden
					kopiere_hvar(i); // Hvar updaten beim Durchgang absteigend	
					break;
				}

				if (v <= alpha) continue;

				if (distanz > MinDistance + 0) kopiere_hvar(i); // Hvar updaten beim Durchgang absteigend	
				alpha = v;

			}
			// i points to the cutting move only after a break; the move becomes killer1 and the
			// old one shifts down.
			if (v >= beta && i < stackLimit[currentDepth + 1]) {
				killerTable[currentDepth].killer2 = killerTable[currentDepth].killer1;
				killerTable[currentDepth].killer1 = moveStack[i].clone();
			}

			return bestval;
		}

		/// <summary>
		/// Beste Zugfolge anzeigen.
		/// </summary>
		private string getPVString() {
			StringBuilder rtv = new StringBuilder();
			for (int i = 0; true; i++) {
				if (HVar[0, i] == null) break;
				rtv.Append(HVar[0, i].ToString());
				rtv.Append(' ');
			}

			return rtv.ToString();
		}

		private int evalPosition(int alpha, int beta) {
			int v = board.evalPosition(alpha, beta);
			// Wins are scaled by depth, e.g. WinValue 10000 at depth 3 gives 9997, so quicker wins
			// score higher.
			if (v >= eParams.WinValue) return eParams.WinValue - currentDepth;
			if (v <= -eParams.WinValue) return -eParams.WinValue + currentDepth;
			return v;
		}

		public void computeMove() {
			if (stackLimit == null) {
				initArrays();
			}
			int d;
			int alpha = 0;

			fAbort = false;
			currentDepth = 0;
			mr.init();

			int beta;
			int val = evalPosition(-eParams.WinValue, eParams.WinValue);
			if (val == eParams.WinValue) {
				printf("\nGewonnen!!\n");
				return;
			}
			nodes = 0;
			nextNodesForAbortTest = 1000000;
			start = DateTime.Now;
			// Root moves are generated once and reordered across iterations as better moves move
			// to the front.
			generateMoves(true);
			for (d = 1; d <= SollTiefe; d++) {

				ReachedPly = d;

				if (d == 1) {
					alpha = -eParams.WinValue;
					beta = eParams.WinValue;
				} else {
					int fen = 25; // Window gròesse einstellen!
					// Window of ±25 around the previous depth's recorded range.
					beta = mr.getMaxVal(d - 1) + fen;
					alpha = mr.getMinVal(d - 1) - fen;
				}

				// Very hack: set abort test after the first search at d=2
				if (d == 2) {
					// Node limit just above current count makes the abort check possible from here
					// on.
					nextNodesForAbortTest = nodes + 1;
				}

				mr.initDepth(d, eParams.PVCount);
				MaxErweiterung = d + 3;

				printf("\n-----Depth={0}, Alpha-Beta=[{1},{2}]\n", d, alpha, beta);
				int z = 0;
				for (int i = 0; i < stackLimit[1]; i++) {
					curSearchingMoveIdx = i;
					z++;
					// annehmen: das erste ist der der beste, in diesem Baum noch nicht bewertete  von der vorigen Runde
					HVar[currentDepth, currentDepth] = null;
					zeige_zug(i);
					if (z % 9 == 8) {
						printf("\n");
						z = 0;
					}

					moveDo(i);
					val = -alphaBeta(-beta, -alpha, d - 1, false);
					moveUndo(i);
					if (fAbort) break; // value is just an estimation

					if (i == 0) { // Half-Window-Heuristik des PV-Zuges
						// Fail low of the first move: search again with the window opened
						// downwards so its true value is recorded.
						if (val < alpha) { // FailLow der PV
							printf("<<< [{0},{1}] {2}\n", alpha, beta, val);
							board.notify(NotificationTypeEnum.FailLowPanic, val, alpha);
							alpha = -eParams.WinValue;
							beta = val;
							z = 0;
							// Deeper search to assure that the true PV is in the list
							moveDo(i);
							val = -alphaBeta(-beta, -alpha, d - 1, false);
							moveUndo(i);
						} else if (val >= beta) { // Only the PV can fail high
							printf(">>> [{0},{1}] {2}\n", alpha, beta, val);
							alpha = val;
							beta = eParams.WinValue;
							z = 0;
							// Deeper search to assure that the true PV is in the list
							moveDo(i);
							val = -alphaBeta(-beta, -alpha, d - 1, false);
							moveUndo(i);
						}
						if (fAbort) break; // the re-search was cut short
						kopiere_hvar(i);
						mr.addBestMove(d, moveStack[i], val, getPVString());
						if (!fAbort) board.notify(NotificationTypeEnum.NewPV, mr);
						printBestMove(i, val, d);
						alpha = mr.getMinVal(d);
						// +1 keeps beta strictly above the best so an equal move is still
						// recorded.
						beta = mr.getMaxVal(d) + 1;
						z = 0;
					} else if (val > alpha) {
						int ret = 0;
						int alter_alpha;
						alter_alpha = alpha;
						// Re-search only when the window was narrowed; a full window value is
						// already exact.
						if (alter_alpha > -eParams.WinValue && beta < eParams.WinValue) {
							alpha = val;
							beta = eParams.WinValue;
							moveDo(i);
							val = -alphaBeta(-beta, -alpha, d - 1, false);
							moveUndo(i);
							if (fAbort) {
								break;
							}
						}

						if (val > alter_alpha) {
							kopiere_hvar(i);
							ret = mr.addBestMove(d, moveStack[i], val, getPVString());
							if (!fAbort) board.notify(NotificationTypeEnum.NewPV, mr);
							printBestMove(i, val, d);
							alpha = mr.getMinVal(d);
							beta = mr.getMaxVal(d) + 1;

							z = 0;
							Move mvTmp = moveStack[i];
							// move move to top of array
							for (int j = i; j > ret; j--) {
								moveStack[j] = moveStack[j - 1];
							}
							moveStack[ret] = mvTmp;
						}
					}
					if (fAbort) break;

				} /* for */

				// A single legal reply needs no deeper search.
				if (!AnalyzeMode && stackLimit[1] == 1) {
					// Single move
					fAbort = true;
				}

				// Found mate
				if (!AnalyzeMode && alpha > eParams.WinValue - 100) {
					fAbort = true; // Abbruch
				}

				if (fAbort) break;

				board.notify(NotificationTypeEnum.PlyReady, d);
				if (fAbort) break;

			}

			if (fAbort) return;
			printf("\nNodes: {0}\n", nodes);
		}

		/// <summary>
		/// printBestMove.
		/// </summary>
		/// <param name="i"></param>
		/// <param name="wert"></param>
		/// <param name="d"></param>
		private void printBestMove(int i, int wert, int d) {
			printf("\nBestMove: ");
			zeige_zug(i);
			printf(string.Format("val={0}  pvs: {1}\n", wert, mr.getInfo(d)));
			zeige_hvar();
		}
		/// <summary>
		/// zeige_hvar.
		/// </summary>
		private void zeige_hvar() {
			printf("Hauptvariante: ");
			printf(getPVString());
			printf("\n");
		}
	}
	internal struct KillerEntry {
		public Move killer1;
		public Move killer2;
	}

}
