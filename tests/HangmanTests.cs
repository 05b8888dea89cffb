/*
 * Tests for the hangman game. HMGameController reads its words and colour from an HMTopics
 * component and its keyboard from HMLetterButton components. It tracks guesses in wordText, solved
 * and failed. BuildGame makes one topic, a controller allowing two misses and one button per key
 * character, then steps once. Other tests cover HMLevelManager spawning a level prefab and
 * HangMMusicEvents moving audio mixers between snapshots as instruments are added or removed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class HangmanTests : Scene
{
    HMGameController game;

    /// <summary>
    /// words is the topic's word list. keys gives one button per character, in order, named by the
    /// upper-case character with lower-case label text.
    /// </summary>
    HMLetterButton[] BuildGame(string words, string keys)
    {
        HMLetterButton[] buttons = null;
        Host.Build(() =>
        {
            var topic = Make<HMTopics>();
            topic.topic = "Music";
            topic.words = words;
            topic.topicColor = Color.blue;
            game = Make<HMGameController>();
            game.allowedMisses = 2;
            game.topicText = Txt();
            game.wordText = Txt();
            buttons = keys.Select(k =>
            {
                var button = Make<Button>(k.ToString()).gameObject.AddComponent<HMLetterButton>();
                button.UIText = Txt();
                button.UIText.text = k.ToString().ToLower();
                return button;
            }).ToArray();
        });
        Host.Step();
        return buttons;
    }

    [Fact]
    public void GuessingEveryLetterSolvesTheWord()
    {
        var keys = BuildGame("hi fi", "HIF");
        // The keyboard letters are collected lower-case in button order.
        Assert.Equal("hif", game.allKeyboardLetters);
        Assert.Equal(Color.blue, game.topicText.color);
        // Each hidden letter shows as _ while the space stays, so hi fi shows as __ __. Guessed
        // letters appear upper-case.
        Assert.Equal("__ __", game.wordText.text);
        keys[0].Click();
        keys[1].Click();
        Assert.Equal("HI _I", game.wordText.text);
        Assert.False(game.solved);
        keys[2].Click();
        Assert.True(game.solved);
        // A clicked button is no longer interactable once its letter is used.
        Assert.False(keys[2].GetComponent<Button>().interactable);
    }

    [Fact]
    public void WrongLettersAreColouredAndTooManyFailTheWord()
    {
        // The word list holds two entries separated by _, and the shown pattern H_ __ has the
        // length of one of them.
        var keys = BuildGame("hi fi_hi fi", "XHYF");
        keys[0].Click();
        keys[1].Click();
        // X is a miss and gets a red disabled colour, while the correct H does not.
        Assert.Equal(Color.red, keys[0].GetComponent<Button>().colors.disabledColor);
        Assert.NotEqual(Color.red, keys[1].GetComponent<Button>().colors.disabledColor);
        Assert.False(game.failed);
        keys[2].Click();
        keys[3].Click();
        // Y is the second miss and reaches allowedMisses of 2. Once failed, the F click is
        // ignored: F stays hidden and its button stays interactable.
        Assert.True(game.failed);
        Assert.Equal("H_ __", game.wordText.text);
        Assert.True(keys[3].GetComponent<Button>().interactable);
    }

    [Fact]
    public void LevelPanelIsSpawnedOnceAtATime()
    {
        // Two InstatiateLevel calls leave a single Text, so a second call adds no panel while one
        // exists. DestroyLevelPanel removes it.
        var manager = Make<HMLevelManager>();
        manager.levelPrefab = Host.MakePrefab(Make<Text>("level").gameObject);
        manager.InstatiateLevel();
        Host.Step();
        manager.InstatiateLevel();
        Host.Step();
        Assert.Single(Object.FindObjectsOfType<Text>());
        manager.DestroyLevelPanel();
        Host.Step();
        Assert.Empty(Object.FindObjectsOfType<Text>());
    }

    [Fact]
    public void MusicLayersFollowTheInstrumentCount()
    {
        // Three layers each get their own mixer with In, Out, LowPassIn and LowPassOut snapshots.
        var parent = Go("music");
        var mixers = new AudioMixer[3];
        HangMMusicEvents music = null;
        Host.Build(() =>
        {
            for (int i = 0; i < 3; i++)
            {
                var source = Make<AudioSource>("layer" + i, parent);
                mixers[i] = new AudioMixer("In", "Out", "LowPassIn", "LowPassOut");
                source.outputAudioMixerGroup = new AudioMixerGroup(mixers[i]);
                source.gameObject.AddComponent<AudioSnapShotContollers>();
            }
            music = Make<HangMMusicEvents>();
            music.musicElementsParentGO = parent.transform;
        });
        Host.Run(0.1f);
        // At start only the first layer is on In. InstrumentsUp brings the second in, and two
        // InstrumentdDown calls take all three to Out, including the first.
        Assert.Equal(new[] { "In", "Out", "Out" }, mixers.Select(m => m.currentSnapshot.name));
        music.InstrumentsUp();
        Host.Run(0.1f);
        Assert.Equal(new[] { "In", "In", "Out" }, mixers.Select(m => m.currentSnapshot.name));
        music.InstrumentdDown();
        music.InstrumentdDown();
        Host.Run(0.1f);
        Assert.All(mixers, m => Assert.Equal("Out", m.currentSnapshot.name));
    }
}
