using Xunit;

public class EngineTests
{
	const int White = 0, Black = 1, Pawn = 0, Knight = 1, Rook = 3, Queen = 4, King = 5, PromPawn = 6, Empty = 10;

	static LogikaAI Begin()
	{
		LogikaAI ai = new LogikaAI { MaxDepth = 2, ChessVari = 8 };
		ai.BeginGame();
		return ai;
	}

	// Board moves as the drag makes them, each followed by the moves of the side now to move.
	static void Play(LogikaAI ai, params int[] squares)
	{
		for (int i = 0; i < squares.Length; i += 2)
		{
			Assert.True(ai.Move((uint)squares[i], (uint)squares[i + 1], Empty));
			ai.SPly = 0;
			ai.GenMov(false);
		}
	}

	[Fact]
	public void PawnsPromoteInTheFarRowsAndCapturesGoToTheHandDemotedAndDropBack()
	{
		LogikaAI ai = Begin();
		Assert.Equal(24, ai.FMoveI[1]);
		Play(ai, 44, 36, 20, 28, 36, 28, 9, 12, 28, 20);
		Assert.Equal(PromPawn, ai.Unit[20]);
		Play(ai, 12, 20);
		Assert.Equal((Rook, Black), (ai.Unit[20], ai.Color[20]));
		Assert.Equal((1, 1), (ai.Hand[White, Pawn], ai.Hand[Black, Pawn]));

		byte[] unit = (byte[])ai.Unit.Clone();
		int hash = ai.Hash;
		// The rook on 20 gives check: a drop must block it.
		Assert.False(ai.Move(35, 35, Pawn));
		Assert.True(ai.Move(36, 36, Pawn));
		Assert.Equal((Pawn, White, 0, Black), (ai.Unit[36], ai.Color[36], ai.Hand[White, Pawn], ai.Side));
		ai.Back();
		Assert.Equal(unit, ai.Unit);
		Assert.Equal((1, White, hash, 0), (ai.Hand[White, Pawn], ai.Side, ai.Hash, ai.SPly));
	}

	[Fact]
	public void AMoveThatLeavesTheKingAttackedOrAPawnDropOnTheFarRowIsRefused()
	{
		LogikaAI ai = Begin();
		// The black rook takes the column of the white king, and a white queen steps in between.
		Play(ai, 44, 36, 20, 28, 36, 28, 9, 12, 28, 20, 12, 20, 61, 52, 16, 24);
		byte[] unit = (byte[])ai.Unit.Clone();
		int hash = ai.Hash;
		Assert.False(ai.Move(52, 51, Empty));
		Assert.False(ai.Move(5, 5, Pawn));
		Assert.Equal(unit, ai.Unit);
		Assert.Equal((White, hash, 0), (ai.Side, ai.Hash, ai.SPly));
		Assert.True(ai.Move(52, 44, Empty));
	}

	[Fact]
	public void RepsCountsAPositionRepeatedByAKnightGoingOutAndBack()
	{
		LogikaAI ai = Begin();
		Play(ai, 59, 51, 9, 8);
		Play(ai, 57, 59, 8, 9, 59, 57, 9, 8);
		Assert.Equal(1, ai.Reps());
		Play(ai, 57, 59, 8, 9, 59, 57, 9, 8);
		Assert.Equal(2, ai.Reps());
		Play(ai, 40, 32);
		Assert.Equal(0, ai.Reps());
	}

	[Fact]
	public void ThinkTakesAHangingPieceAndFindsAMateInOne()
	{
		LogikaAI ai = Begin();
		Play(ai, 44, 36, 20, 28);
		ai.Think();
		Assert.Equal((36, 28), (ai.PriVari[0, 0].From, ai.PriVari[0, 0].To));
		Assert.Equal(0, ai.SPly);

		// Black's king in the corner; a queen dropped in front of it, held by a pawn, mates, which is
		// worth more than the knight the white king could take.
		for (int i = 0; i < 64; i++)
		{
			ai.Unit[i] = Empty;
			ai.Color[i] = 2;
		}
		(ai.Unit[0], ai.Color[0], ai.Unit[63], ai.Color[63], ai.Unit[16], ai.Color[16]) = (King, Black, King, White, Pawn, White);
		(ai.Unit[54], ai.Color[54]) = (Knight, Black);
		ai.Hand[White, Queen] = 1;
		ai.GenMov(false);
		ai.Think();
		Assert.True(ai.Move(ai.PriVari[0, 0]));
		ai.SPly = 0;
		ai.GenMov(false);
		for (int i = 0; i < ai.FMoveI[1]; i++)
			Assert.False(ai.Move((LogikaAI.BMove)ai.Moves[i]));
	}
}
