/*
 * Tests small audio scripts. AudioSnapShotContollers switches the mixer snapshot of its
 * AudioSource's group, and InstrumentsActivations enables the piano and guitar sources from their
 * switch fields. The Limbo scripts are expected to start DynamicSoundtrackController on soundtrack
 * 2 at a level taken from SoundDefaults. Each switch is changed between steps and read back on the
 * next one.
 */
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class SoundLayersTests : Scene
{
    [Fact]
    public void SnapshotAndInstrumentsFollowTheirSwitches()
    {
        // The mixer is created with four snapshot names; the switch is expected to pick In or Out
        // among them.
        var mixer = new AudioMixer("In", "Out", "LowPassIn", "LowPassOut");
        AudioSnapShotContollers snapshots = null;
        InstrumentsActivations band = null;
        Host.Build(() =>
        {
            var music = Make<AudioSource>("music");
            music.outputAudioMixerGroup = new AudioMixerGroup(mixer);
            snapshots = music.gameObject.AddComponent<AudioSnapShotContollers>();
            band = Make<InstrumentsActivations>();
            band.piano = Make<AudioSource>("piano");
            band.guitar = Make<AudioSource>("guitar");
            band.pianoSwitch = InstrumentsActivations.PianoSwitch.PianoIn;
        });
        Host.Step();
        // With only the piano switch set, the expected starting state is the Out snapshot and the
        // guitar off.
        Assert.Equal("Out", mixer.currentSnapshot.name);
        Assert.True(band.piano.enabled);
        Assert.False(band.guitar.enabled);
        snapshots.inOutSnapShot = AudioSnapShotContollers.InOutSnapShot.In;
        band.pianoSwitch = InstrumentsActivations.PianoSwitch.PianoOut;
        band.guitarCenterSwitch = InstrumentsActivations.GuitarCenterSwitch.GuitarCenterIn;
        Host.Step();
        Assert.Equal("In", mixer.currentSnapshot.name);
        Assert.False(band.piano.enabled);
        Assert.True(band.guitar.enabled);
    }

    [Theory]
    [InlineData(SoundDefaults.IntensityLevel1, 1)]
    [InlineData(SoundDefaults.IntensityLevel2, 2)]
    [InlineData(SoundDefaults.IntensityLevel3, 3)]
    [InlineData(SoundDefaults.Silence, 0)]
    public void LimboStartsSoundtrackTwoAtTheChosenIntensity(SoundDefaults level, int intensity)
    {
        DynamicSoundtrackController soundtrack = null;
        Host.Build(() =>
        {
            soundtrack = Make<DynamicSoundtrackController>();
            soundtrack.tag = "DynamicSoundController";
            var layer = Make<AudioSource>();
            layer.clip = new AudioClip();
            soundtrack.layers = new[] { layer };
            Make<LimboAudioTrigger>();
            Make<LimboDynamicSounds>().intensity = level;
        });
        Host.Step();
        Assert.Equal(2, soundtrack.soundtrack);
        Assert.True(soundtrack.layers[0].isPlaying);
        Assert.Equal(intensity, soundtrack.intensity);
    }
}
