/*
 * Drives the built game through Program's text commands and screen listing, and checks the painted
 * pieces, stacks and marks against the LogikaAI engine held by the "Logika" object. The scene
 * tests start with Program.Build, then click or drag at screen points and wait for glides to
 * finish before comparing. The board check maps square i to column i % 8 and row i / 8 in 80 by 83
 * pixel steps, so the click and drag points here are square centres or a stack piece's position.
 * One test checks EasyTimer alone with real sleeps.
 */
using System;
using System.Linq;
using System.Threading;
using DailyCoding.EasyTimer;
using UnityEngine;
using Xunit;

// The Unity stand-in has one scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SceneTests
{
	/// <summary>
	/// Indexed by Unit % 6, so a promoted pawn (6) is shown as a Pawn, like unit 0.
	/// </summary>
	static readonly string[] kinds = { "Pawn", "Knight", "Bishop", "Rook", "Queen", "King" };
	/// <summary>
	/// Looked up on each use rather than kept, so it reads the engine of the current scene.
	/// </summary>
	static LogikaAI Engine => GameObject.Find("Logika").GetComponent<LogikaAI>();

	static string[] Shown(string parent) =>
		Program.Look().Split('\n', StringSplitOptions.RemoveEmptyEntries).Where(l => l.StartsWith(parent)).ToArray();

	// The pieces on screen stand where the engine's board has them, each of its kind.
	static void AssertBoardIsTheEngines()
	{
		// Empty squares (10) are skipped; square 0 gives (232, 675) and square 63 gives (792, 94),
		// so row 7 has the smallest y.
		var expected = Enumerable.Range(0, 64).Where(i => Engine.Unit[i] != 10).Select(i =>
			$"{(Engine.Color[i] == 0 ? "ItemsWhite" : "ItemsBlack")}/{kinds[Engine.Unit[i] % 6]} ({232 + 80 * (i % 8)}, {94 + 83 * (7 - i / 8)})");
		// Cuts the word between the path and the position: for "ItemsWhite/Pawn WhitePawn (232,
		// 260)" the count runs from the first space to one before "(", leaving "ItemsWhite/Pawn
		// (232, 260)".
		var shown = Shown("Items").Select(l => l.Remove(l.IndexOf(' '), l.IndexOf('(') - l.IndexOf(' ') - 1));
		// Both sides are sorted, so the order in which objects are listed doesn't matter.
		Assert.Equal(expected.OrderBy(l => l), shown.OrderBy(l => l));
	}

	[Fact]
	public void TheStartPaintsTheStartPositionAndMenuLoadsLevelZero()
	{
		Program.Build();
		Assert.Equal(15, Shown("ItemsWhite/").Length);
		Assert.Equal(15, Shown("ItemsBlack/").Length);
		AssertBoardIsTheEngines();
		Assert.Contains("button OnButton (949, 299)", Shown("button"));
		Program.Command("click 949 713");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void AClickOnAPieceLogsItsName()
	{
		Program.Build();
		// (712, 94) is the centre of square 62 under the board mapping.
		Program.Command("click 712 94");
		Assert.Contains("Name = Knight", Debug.logged);
	}

	[Fact]
	public void TheStoreTriesEachGoodAndNoneIsPaid()
	{
		Program.Build();
		Assert.Contains("SOOMLA/UNITY wants to buy: No Ads", Debug.logged);
		Assert.Contains("SOOMLA/UNITY wants to buy: Full Game", Debug.logged);
		Assert.Equal(2, Debug.logged.Count(l => l.StartsWith("ERROR SOOMLA/UNITY")));
	}

	[Fact]
	public void TimeoutCallsBackOnceAndIntervalUntilDisposed()
	{
		int once = 0, again = 0;
		EasyTimer.SetTimeout(() => Interlocked.Increment(ref once), 10);
		IDisposable interval = EasyTimer.SetInterval(() => Interlocked.Increment(ref again), 10);
		Thread.Sleep(300);
		interval.Dispose();
		// The pause lets a callback already under way finish before the count is sampled; the last
		// sleep then shows no further ticks.
		Thread.Sleep(100);
		int stopped = again;
		Thread.Sleep(200);
		Assert.Equal(1, once);
		Assert.True(stopped > 2);
		Assert.Equal(stopped, again);
	}

	[Fact]
	public void APressMarksThePawnsSquareAndADragMovesOrGlidesBack()
	{
		Program.Build();
		// (232, 260) is square 40, which holds a white pawn; (312, 343) in the mark is square 33.
		Program.Command("click 232 260");
		Program.Step(312, 260, true, false);
		Assert.Equal(new[] { "GameController/Mark Mark (312, 343)" }, Shown("GameController"));
		Program.Step(312, 426, false, false);
		Program.Step(312, 426, false, true);
		// Gives the piece time to glide back before the board is compared.
		Program.Command("wait 40");
		AssertBoardIsTheEngines();
		Assert.Empty(Shown("GameController"));

		// Square 40 to 32, after which black is to move.
		Program.Command("drag 232 260 232 343");
		Assert.Equal((0, 1), (Engine.Unit[32], Engine.Side));
		Assert.False(GameObject.Find("GameController").GetComponent<GameScript>().isWhite);
		AssertBoardIsTheEngines();
	}

	[Fact]
	public void ACaptureGoesToTheStackAndIsDroppedFromIt()
	{
		Program.Build();
		// These three drags are 44 to 36, 20 to 28 and 36 takes 28, so the captured black pawn
		// goes to the white stack.
		Program.Command("drag 552 260 552 343");
		Program.Command("drag 552 509 552 426");
		Program.Command("drag 552 343 552 426");
		Assert.Equal(new[] { "WhiteStack/Pawn WhitePawn (957, 653)" }, Shown("WhiteStack"));
		Program.Command("drag 232 509 232 426");
		// Drops the pawn from its stack position onto square 34.
		Program.Command("drag 957 653 392 343");
		Program.Command("wait 20");
		Assert.Equal((0, 0), (Engine.Unit[34], Engine.Color[34]));
		Assert.Empty(Shown("WhiteStack"));
		AssertBoardIsTheEngines();
	}

	[Fact]
	public void TheComputerMoveGlidesABlackPieceAndTheBoardIsRepaintedWhenItLands()
	{
		Program.Build();
		Program.Command("drag 552 260 552 343");
		string before = Program.Look();
		Program.Command("click 949 299");
		// Checked mid-glide, when the screen must already differ; after the next wait the piece
		// has landed and white is to move again.
		Program.Command("wait 5");
		Assert.NotEqual(before, Program.Look());
		Program.Command("wait 35");
		Assert.Equal(0, Engine.Side);
		Assert.True(GameObject.Find("GameController").GetComponent<GameScript>().isWhite);
		AssertBoardIsTheEngines();
	}

	[Fact]
	public void TheComputersDropFliesInFromTheBlackStack()
	{
		Program.Build();
		// Black's king, checked by a rook along its column and hemmed in by a queen, has only the drops
		// of its pawn in hand between them.
		LogikaAI ai = Engine;
		for (int i = 0; i < 64; i++)
			(ai.Unit[i], ai.Color[i]) = (10, 2);
		(ai.Unit[0], ai.Color[0], ai.Unit[56], ai.Color[56], ai.Unit[10], ai.Color[10], ai.Unit[63], ai.Color[63]) = (5, 1, 3, 0, 4, 0, 5, 0);
		(ai.Hand[1, 0], ai.Side) = (1, 1);
		// Moves are generated before painting and thinking, as the engine tests do after editing
		// the board.
		ai.GenMov(false);
		GameObject.Find("GameController").GetComponent<GameScript>().PaintScene(true);
		Program.Command("click 949 299");
		Program.Command("wait 5");
		Assert.Equal(2, Shown("BlackStack/Pawn").Length);
		Program.Command("wait 35");
		// Column 0 lies between the rook on 56 and the king on 0, so the dropped pawn must land
		// there.
		Assert.Equal((0, 0), (ai.Unit[ai.PriVari[0, 0].To], ai.PriVari[0, 0].To % 8));
		Assert.Empty(Shown("BlackStack"));
		AssertBoardIsTheEngines();
	}
}
