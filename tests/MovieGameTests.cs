/*
 * Tests the movie-sentence word game. BuildRound fills the game's fields by reflection and lays
 * out word buttons and three sentence rounds; the helpers press words, check the round result and
 * advance to the next round. In the main test every scene load rebuilds the round through
 * sceneLoaded, so the round counter and lives it checks must carry across reloads.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MovieGameTests : Scene
{
    MovieSentecesGame game;
    Text level;

    void BuildRound() { BuildRound(20, 20); }

    /// <summary>
    /// Every public Text field gets a text named after the field, and every public field whose name
    /// starts with enemy is filled from Go. Each pool is the sentence's words followed by w0 to
    /// w19, cut to pool: with 20, 'to be or not' gets w0 to w15.
    /// </summary>
    void BuildRound(int slots, int pool)
    {
        game = Make<MovieSentecesGame>();
        foreach (var f in typeof(MovieSentecesGame).GetFields().Where(f => f.FieldType == typeof(Text))) f.SetValue(game, Txt(f.Name));
        foreach (var f in typeof(MovieSentecesGame).GetFields().Where(f => f.Name.StartsWith("enemy"))) f.SetValue(game, Go(f.Name));
        game.wordToPlayBtnPrefab = Host.MakePrefab(Make<Text>("word").gameObject);
        game.wordToPlayBtnPrefab.AddComponent<WordByTextPressed>();
        var board = Go("WordsBoardByGOsRefs");
        for (int i = 0; i < slots; i++) Make<RectTransform>("ref" + i, board);
        foreach (var sentence in new[] { "to be or not", "may the force", "i am your father" })
        {
            var words = sentence.Split().Concat(Enumerable.Range(0, 20).Select(n => "w" + n)).Take(pool).ToArray();
            game.wordsInRoundGame.Add(new WordsInRoundGame { correctSentence = sentence, wordsInGamePlay = words });
        }
        level = Make<Text>("level");
        level.gameObject.AddComponent<InitBtnTextForTesting>();
    }

    void Play(params string[] words)
    {
        // Buttons are looked up once, and each word presses the first button that carries it; a
        // word not on the board makes First throw.
        var buttons = Object.FindObjectsOfType<WordByTextPressed>();
        foreach (var word in words) buttons.First(b => b.answerBtnString == word).AddTheWordTotheAnswer();
    }

    // Plays the round's sentence, right or in reverse order, then one word more, which changes nothing.
    void Round(bool right)
    {
        var words = game.correctSentece.Split();
        Play((right ? words : words.Reverse()).Append(words[0]).ToArray());
        Assert.True(game.enemyAvatarPanelGO.activeSelf);
        Assert.Equal(right, game.enemyLoseRound.activeSelf);
        Assert.Equal(!right, game.enemyWinsRound.activeSelf);
    }

    void Next()
    {
        // Two frames pass after NextRound before anything is checked.
        game.NextRound();
        Host.Step();
        Host.Step();
    }

    void AssertNewGame()
    {
        Next();
        // A finished game, won or lost, restarts at round 1 of 3 with 3 lives.
        Assert.Equal("1 / 3", game.roundsAmountText.text);
        Assert.Equal("3", game.livesAmountText.text);
    }

    [Fact]
    public void RoundsLoadInTurnUntilTheLivesRunOutOrEveryRoundIsPassed()
    {
        Host.SetScenes("movie");
        SceneManager.sceneLoaded += (s, m) => BuildRound();
        Host.Build(BuildRound);
        Host.Step();
        // The hint is the word count of 'to be or not'.
        Assert.Equal("4", game.numOfWordsHintText.text);
        Assert.Equal(20, Object.FindObjectsOfType<WordByTextPressed>().Select(b => b.answerBtnString).Distinct().Count());
        Round(true);
        Assert.Equal("to be or not", game.answerByText.text);
        Next();
        Assert.Equal("2 / 3", game.roundsAmountText.text);
        Assert.Equal("Level:1", level.text);
        // One round won, then three lost: the lives run out at round 2.
        foreach (var right in new[] { false, false }) { Round(right); Next(); }
        Round(false);
        Assert.True(game.enemyWinsGame.activeSelf);
        Assert.False(game.enemyLoseGame.activeSelf);
        AssertNewGame();
        // A new game: one round lost, then every round won.
        foreach (var right in new[] { false, true, true }) { Round(right); Next(); }
        // Four rounds fit into a game of three because the lost round does not move the counter
        // on.
        Round(true);
        Assert.True(game.enemyLoseGame.activeSelf);
        Assert.False(game.enemyWinsGame.activeSelf);
        AssertNewGame();
    }

    // Six words on a board of eight refs: each word is placed once and two refs stay empty.
    [Fact]
    public void EachWordOfASmallPoolIsPlacedOnce()
    {
        Host.Build(() => BuildRound(8, 6));
        Host.Step();
        var words = Object.FindObjectsOfType<WordByTextPressed>().Select(b => b.answerBtnString).ToArray();
        // Six distinct strings on six buttons: no word is repeated, and no empty ref gets a
        // button.
        Assert.Equal(6, words.Distinct().Count());
        Assert.Equal(6, words.Length);
    }

    [Fact]
    public void WrongFullSentenceCostsALife()
    {
        Host.Build(BuildRound);
        Host.Step();
        // Three of the four words leave the lives at 3; the fourth completes 'to be not or', a
        // full but wrong sentence.
        Play("to", "be", "not");
        Assert.Equal(3, game.lives);
        Play("or");
        Assert.True(game.enemyAvatarPanelGO.activeSelf);
        // The loss is saved at once: MGameLives drops to 2 and MovieGameRPassed stays 0.
        Assert.Equal(2, PlayerPrefs.GetInt("MGameLives"));
        Assert.Equal(0, PlayerPrefs.GetInt("MovieGameRPassed"));
    }

    [Fact]
    public void IntroIsShownUntilTheGameStarts()
    {
        var sequence = Make<MovieGameSecuenceCTRL>();
        sequence.introMovieRoundsGO = Go("intro", false);
        sequence.movieSentenceGameGO = Go("game");
        Host.Step();
        // On start the sequence shows the intro and hides the game; once the game is active again,
        // the next frame hides the intro.
        Assert.True(sequence.introMovieRoundsGO.activeSelf);
        Assert.False(sequence.movieSentenceGameGO.activeSelf);
        sequence.movieSentenceGameGO.SetActive(true);
        Host.Step();
        Assert.False(sequence.introMovieRoundsGO.activeSelf);
    }
}
