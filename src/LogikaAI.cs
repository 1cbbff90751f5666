using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rules and the search of the shogi-style variant on 8x8 with drops (ChessVari 8). Square 0 is
/// the top left, on black's back row; white moves towards index 0. A captured piece goes to the
/// captor's hand as its base unit and can be dropped back on any empty square.
/// </summary>
public class LogikaAI : MonoBehaviour {
	public enum Cunit { Pawn, Knight, Bishop, Rook, Queen, King, PromPawn, PromKnight, PromBishop, PromRook, Empty }
	public enum Ccolor { White, Black, Empty }

	// Morph holds the promoted unit, Empty when there is none; a drop has From == To and Morph the unit.
	public struct BMove {
		public int From;
		public int To;
		public int Morph;

		public static explicit operator BMove(SMove m) {
			return new BMove { From = m.From, To = m.To, Morph = m.Morph };
		}
	}

	const int MaxPly = 64;
	const int Empty = (int)Cunit.Empty;
	// Directions as (rows forward, columns): 0..7 one step each way, 8..11 the knight's jumps.
	static readonly int[] DR = { 1, -1, 0, 0, 1, 1, -1, -1, 2, 2, 0, 0 };
	static readonly int[] DC = { 0, 0, 1, -1, 1, -1, 1, -1, 1, -1, 2, -2 };
	// Per unit one bit a direction: the directions it steps once, and those it slides along.
	static readonly int[] StepMask = { 0x1, 0xF00, 0, 0, 0x3F, 0xFF, 0x3F, 0x3F, 0x0F, 0xF0 };
	static readonly int[] SlideMask = { 0, 0, 0xF0, 0x0F, 0, 0, 0, 0, 0xF0, 0x0F };
	static readonly int[] Val = { 100, 300, 450, 550, 500, 0, 500, 500, 700, 800 };
	// Hash keys per colour, unit and square (64 is the hand), and the last one for black to move.
	static readonly int[] Key = new int[2 * 11 * 65 + 1];
	static readonly Comparer<SMove> ByScore = Comparer<SMove>.Create((a, b) => b.Score - a.Score);

	public byte[] Unit = new byte[64];
	public byte[] Color = new byte[64];
	public int[,] Hand = new int[2, 5];
	public int Side;
	public SMove[] Moves = New<SMove>(MaxPly * 450);
	public int[] FMoveI = new int[MaxPly + 1];
	public BMove[,] PriVari = new BMove[MaxPly, MaxPly];
	public int SPly;
	public int MaxDepth;
	public int ChessVari;
	public int Fifty;
	public int Hash;

	private List<HMove> history = new List<HMove>();
	private SrchElement[] srch = New<SrchElement>(MaxPly);
	private int[] pvLength = new int[MaxPly + 1];
	// Material per colour, hand pieces included.
	private int[] material = new int[2];

	static LogikaAI() {
		System.Random random = new System.Random(8);
		for (int i = 0; i < Key.Length; i++) Key[i] = random.Next();
	}

	static T[] New<T>(int n) where T : new() {
		T[] a = new T[n];
		for (int i = 0; i < n; i++) a[i] = new T();
		return a;
	}

	public void BeginGame() {
		// Black's first three rows from index 0; white's are the same turned half round.
		const string start = ".nqkq.n..r....b.pppppppp";
		Hash = 0;
		System.Array.Clear(material);
		for (int i = 0; i < 64; i++) {
			Unit[i] = Empty;
			Color[i] = (byte)Ccolor.Empty;
		}
		for (int i = 0; i < 24; i++) {
			int u = "pnbrqk".IndexOf(start[i]);
			if (u >= 0) {
				Put(i, u, (int)Ccolor.Black);
				Put(63 - i, u, (int)Ccolor.White);
			}
		}
		System.Array.Clear(Hand);
		Side = (int)Ccolor.White;
		Fifty = 0;
		history.Clear();
		SPly = 0;
		GenMov(false);
	}

	void Put(int sq, int u, int c) {
		Unit[sq] = (byte)u;
		Color[sq] = (byte)c;
		Hash += Key[(c * 11 + u) * 65 + sq];
		material[c] += Val[u];
	}

	void Take(int sq) {
		Hash -= Key[(Color[sq] * 11 + Unit[sq]) * 65 + sq];
		material[Color[sq]] -= Val[Unit[sq]];
		Unit[sq] = Empty;
		Color[sq] = (byte)Ccolor.Empty;
	}

	void Give(int c, int u, int n) {
		Hand[c, u] += n;
		Hash += n * Key[(c * 11 + u) * 65 + 64];
		material[c] += n * Val[u];
	}

	void Flip() {
		Side ^= 1;
		Hash += Side == (int)Ccolor.Black ? Key[Key.Length - 1] : -Key[Key.Length - 1];
	}

	// The far three rows of side s, where its pawns, knights, bishops and rooks promote.
	static bool Far(int sq, int s) {
		return s == (int)Ccolor.White ? sq < 24 : sq >= 40;
	}

	int KingOf(int c) {
		for (int sq = 0; sq < 64; sq++)
			if (Unit[sq] == (int)Cunit.King && Color[sq] == c) return sq;
		return -1;
	}

	bool Attacked(int sq, int by) {
		int f = by == (int)Ccolor.White ? -1 : 1;
		for (int d = 0; d < 12; d++) {
			for (int k = 1; k < 8; k++) {
				int r = sq / 8 - DR[d] * f * k, c = sq % 8 - DC[d] * k;
				if (r < 0 || r > 7 || c < 0 || c > 7) break;
				int x = r * 8 + c;
				if (Unit[x] == Empty && d < 8) continue;
				if (Color[x] == by && ((SlideMask[Unit[x]] | (k == 1 ? StepMask[Unit[x]] : 0)) >> d & 1) != 0) return true;
				break;
			}
		}
		return false;
	}

	void Add(ref int n, int from, int to, int morph, int score) {
		SMove m = Moves[n++];
		m.From = from;
		m.To = to;
		m.Morph = morph;
		m.Score = score;
	}

	// The pseudo-legal moves of the side to move at ply SPly; captures alone for the quiescence search.
	public void GenMov(bool captures) {
		int n = FMoveI[SPly], s = Side, f = s == (int)Ccolor.White ? -1 : 1;
		for (int sq = 0; sq < 64; sq++) {
			int u = Unit[sq];
			if (u == Empty) {
				for (int d = 0; d < 5 && !captures; d++)
					if (Hand[s, d] > 0 && (d != (int)Cunit.Pawn || sq / 8 != (f < 0 ? 0 : 7)))
						Add(ref n, sq, sq, d, 0);
				continue;
			}
			if (Color[sq] != s) continue;
			for (int d = 0; d < 12; d++) {
				bool slide = (SlideMask[u] >> d & 1) != 0;
				if (!slide && (StepMask[u] >> d & 1) == 0) continue;
				for (int k = 1; k < 8; k++) {
					int r = sq / 8 + DR[d] * f * k, c = sq % 8 + DC[d] * k, to = r * 8 + c;
					if (r < 0 || r > 7 || c < 0 || c > 7 || Color[to] == s) break;
					int v = Unit[to];
					if (v != Empty || !captures)
						Add(ref n, sq, to, u < 4 && (Far(sq, s) || Far(to, s)) ? u + 6 : Empty, v == Empty ? 0 : 1000 + Val[v] - Val[u] / 10);
					if (v != Empty || !slide) break;
				}
			}
		}
		FMoveI[SPly + 1] = n;
	}

	// The drag's move: the generated move of ply SPly with that From and To, for a drop also that unit.
	public bool Move(uint from, uint to, byte unit) {
		for (int i = FMoveI[SPly]; i < FMoveI[SPly + 1]; i++) {
			SMove m = Moves[i];
			if (m.From == from && m.To == to && (from != to || m.Morph == unit)) return Move((BMove)m);
		}
		return false;
	}

	public bool Move(BMove m) {
		int s = Side;
		HMove h = new HMove { From = m.From, To = m.To, Morph = m.Morph, Capture = Unit[m.To], Fifty = Fifty, Hash = Hash };
		history.Add(h);
		if (m.From == m.To) {
			Give(s, m.Morph, -1);
			Put(m.To, m.Morph, s);
			Fifty++;
		} else {
			int u = Unit[m.From];
			Fifty = h.Capture != Empty || u == (int)Cunit.Pawn ? 0 : Fifty + 1;
			if (h.Capture != Empty) {
				// u % 6 is the base unit: a promoted unit goes to the hand demoted.
				Give(s, h.Capture % 6, 1);
				Take(m.To);
			}
			Take(m.From);
			Put(m.To, m.Morph != Empty ? m.Morph : u, s);
		}
		Flip();
		SPly++;
		if (Attacked(KingOf(s), s ^ 1)) {
			Back();
			return false;
		}
		return true;
	}

	public void Back() {
		HMove h = history[history.Count - 1];
		history.RemoveAt(history.Count - 1);
		SPly--;
		Flip();
		int s = Side, u = Unit[h.To];
		Take(h.To);
		if (h.From == h.To) {
			Give(s, u, 1);
		} else {
			Put(h.From, h.Morph != Empty ? h.Morph - 6 : u, s);
			if (h.Capture != Empty) {
				Give(s, h.Capture % 6, -1);
				Put(h.To, h.Capture, s ^ 1);
			}
		}
		Fifty = h.Fifty;
		Hash = h.Hash;
	}

	// How many earlier positions with the same side to move, since the last capture or pawn move,
	// equal the present one.
	public int Reps() {
		int n = 0;
		for (int i = history.Count - 2; i >= 0 && i >= history.Count - Fifty; i -= 2)
			if (history[i].Hash == Hash) n++;
		return n;
	}

	// Material, hand pieces included, from the side to move.
	int Eval() {
		return material[Side] - material[Side ^ 1];
	}

	// Iterative deepening to MaxDepth; PriVari[0, 0] is the move to play.
	public void Think() {
		SPly = 0;
		for (int depth = 1; depth <= MaxDepth; depth++) Search(-10000, 10000, depth);
	}

	int Search(int alpha, int beta, int depth) {
		SrchElement e = srch[SPly];
		e.alpha = alpha;
		e.beta = beta;
		e.depth = depth;
		e.i = -1;
		e.fdid = false;
		pvLength[SPly] = SPly;
		if (SPly > 0 && Reps() > 0) return 0;
		if (SPly == MaxPly - 1) return Eval();
		e.check = Attacked(KingOf(Side), Side ^ 1);
		// Past the depth only captures are searched, from the standing score, unless in check.
		bool quiesce = e.depth <= 0 && !e.check;
		if (quiesce) {
			int v = Eval();
			if (v >= e.beta) return v;
			if (v > e.alpha) e.alpha = v;
		}
		GenMov(quiesce);
		int first = FMoveI[SPly], last = FMoveI[SPly + 1];
		BMove pv = PriVari[0, SPly];
		for (int j = first; j < last; j++)
			if (Moves[j].From == pv.From && Moves[j].To == pv.To && Moves[j].Morph == pv.Morph) Moves[j].Score = 100000;
		System.Array.Sort(Moves, first, last - first, ByScore);
		for (e.i = first; e.i < last; e.i++) {
			if (!Move((BMove)Moves[e.i])) continue;
			e.fdid = true;
			int v = -Search(-e.beta, -e.alpha, e.depth - 1);
			Back();
			if (v > e.alpha) {
				e.alpha = v;
				PriVari[SPly, SPly] = (BMove)Moves[e.i];
				for (int k = SPly + 1; k < pvLength[SPly + 1]; k++) PriVari[SPly, k] = PriVari[SPly + 1, k];
				pvLength[SPly] = pvLength[SPly + 1];
				if (v >= e.beta) break;
			}
		}
		if (!e.fdid && !quiesce) return -10000 + SPly;
		return e.alpha;
	}
}
