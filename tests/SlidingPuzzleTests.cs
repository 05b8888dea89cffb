/*
 * Tests the sliding puzzle level controller against the ST_PuzzleDisplay board it watches. The
 * controller is expected to wait for the board's juggleActionCompleted flag, then count time or
 * moves and open the winning or losing panel. BuildPuzzle steps once after building, so each test
 * starts with the controller already initialised.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Mode = SlidingPuzzleLevelCTRL.SlidePuzzleLevelMode;

public class SlidingPuzzleTests : Scene
{
    SlidingPuzzleLevelCTRL puzzle;
    ST_PuzzleDisplay board;

    void BuildPuzzle(Mode mode, float seconds)
    {
        Host.Build(() =>
        {
            board = Make<ST_PuzzleDisplay>();
            puzzle = Make<SlidingPuzzleLevelCTRL>();
            puzzle.slidePuzzleLevelMode = mode;
            puzzle.timerCountDown = seconds;
            puzzle.timerAmountDescText = Txt();
            puzzle.timerAmountText = Txt();
            puzzle.movesAmountDescText = Txt();
            puzzle.movesAmountText = Txt();
            puzzle.possibleMoves = Txt();
            puzzle.winningPanel = Go("win");
            puzzle.loosingPanel = Go("lose");
            puzzle.gosToDeactInWLActions = new[] { Go("board") };
        });
        Host.Step();
    }

    [Fact]
    public void CountdownShowsTheTimeAndCompletionWins()
    {
        BuildPuzzle(Mode.CountDownMode, 120f);
        Assert.False(puzzle.timerAmountText.enabled);
        board.juggleActionCompleted = true;
        Host.Step(0.1f);
        Assert.True(puzzle.timerAmountText.enabled);
        // 120 seconds less the 0.1 just run is 119.9, shown as one minute and 59 whole seconds.
        Assert.Equal("01 : 59", puzzle.timerAmountText.text);
        board.Complete = true;
        Host.Step();
        Host.Step(120f);
        Assert.True(puzzle.winningPanel.activeSelf);
        Assert.False(puzzle.loosingPanel.activeSelf);
        // The board object stays active after a win; only a loss is expected to switch it off, as
        // the theory below checks.
        Assert.True(puzzle.gosToDeactInWLActions[0].activeSelf);
    }

    [Theory]
    [InlineData(Mode.MovesMode, 99, 300f, false, false)]
    [InlineData(Mode.MovesMode, 100, 300f, false, true)]
    [InlineData(Mode.MovesMode, 100, 300f, true, false)]
    [InlineData(Mode.CountDownMode, 0, 0.15f, false, false)]
    [InlineData(Mode.CountDownMode, 0, 0.05f, false, true)]
    public void LevelIsLostAtTheMoveLimitOrWhenTimeRunsOutUnlessSolved(Mode mode, int moves, float seconds, bool solved, bool lost)
    {
        BuildPuzzle(mode, seconds);
        board.juggleActionCompleted = true;
        board.moves = moves;
        board.Complete = solved;
        Host.Step(0.1f);
        Assert.Equal(solved, puzzle.winningPanel.activeSelf);
        Assert.Equal(lost, puzzle.loosingPanel.activeSelf);
        Assert.Equal(!lost, puzzle.gosToDeactInWLActions[0].activeSelf);
    }
}
