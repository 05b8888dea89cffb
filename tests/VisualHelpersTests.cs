/*
 * Tests four small visual scripts. POV turns its object about Y from an rpm value, and SpriteFade
 * moves a sprite's alpha between its minimum and full. Two particle scripts set a
 * ParticleSystemRenderer's sorting, and ColorRefInUIElements copies a referenced object's Image
 * colour. Each test builds the script, runs the host and reads back the transform, colour or
 * sorting values.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class VisualHelpersTests : Scene
{
    [Fact]
    public void PovTurnsOneDegreeAboutYEachStepOfItsRpm()
    {
        POV pov = null;
        Host.Build(() =>
        {
            pov = Make<POV>();
            pov.rpm = 1;
            pov.transform.eulerAngles = new Vector3(10f, 0f, 5f);
        });
        // One turn a minute: a degree every sixth of a second, the first at the start.
        Host.Run(3f);
        var angles = pov.transform.eulerAngles;
        // Three seconds hold 18 sixths of a second, and with the first degree at the start that
        // gives 19; the 10 and 5 set on X and Z are expected to end at 0.
        Assert.Equal(19f, angles.y, 1);
        Assert.Equal(0f, angles.x, 1);
        Assert.Equal(0f, angles.z, 1);
    }

    [Fact]
    public void SpriteAlphaPingPongsBetweenItsBounds()
    {
        SpriteFade fade = null;
        Host.Build(() =>
        {
            fade = Make<SpriteFade>();
            fade.sprite = fade.gameObject.AddComponent<SpriteRenderer>();
            fade.sprite.color = Color.red;
            fade.minimum = 0.2f;
        });
        // Each half of the fade is checked against a 3 second limit and must stop within 0.01 of
        // its bound.
        Assert.True(Host.RunUntil(() => fade.faded, 3f));
        Assert.InRange(fade.sprite.color.a, 0.2f, 0.21f);
        Assert.Equal(1f, fade.sprite.color.g);
        Assert.True(Host.RunUntil(() => !fade.faded, 3f));
        Assert.InRange(fade.sprite.color.a, 0.99f, 1f);
    }

    [Fact]
    public void ParticlesTakeTheSpriteSortingOrTheNamedLayer()
    {
        ParticleSystemRenderer copied = null, named = null;
        Host.Build(() =>
        {
            var fx = Make<ParticleSystem>();
            fx.gameObject.AddComponent<SetParticleRenderLayerScript>();
            // The SpriteRenderer is read here, not added, so the test expects the particle object
            // to have one already.
            var sprite = fx.GetComponent<SpriteRenderer>();
            sprite.sortingLayerID = 3;
            sprite.sortingOrder = 7;
            copied = fx.GetComponent<ParticleSystemRenderer>();
            var other = Make<ParticleSystem>();
            other.gameObject.AddComponent<SetParticleSortingLayer>().sortingLayerName = "Front";
            named = other.GetComponent<ParticleSystemRenderer>();
        });
        Host.Step();
        Assert.Equal((3, 7), (copied.sortingLayerID, copied.sortingOrder));
        Assert.Equal("Front", named.sortingLayerName);
    }

    [Fact]
    public void MirrorFollowsTheButtonImageColour()
    {
        var image = Make<Button>().gameObject.AddComponent<Image>();
        image.color = Color.red;
        var mirror = Make<ColorRefInUIElements>();
        mirror.refGO = image.gameObject;
        Host.Step();
        Assert.Equal(Color.red, mirror.refGO_Color);
        image.color = Color.blue;
        Host.Step();
        Assert.Equal(Color.blue, mirror.refGO_Color);
    }
}
