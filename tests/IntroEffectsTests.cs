/*
 * Tests for the intro effects: FirstImageGhost easing a ghost effect's values, and LiliAvatarFades
 * fading an avatar and two shines. They also cover ActiveOrDeactivateStart switching objects at
 * set times, ActiveGosByCRAlpha waiting for an image's canvas alpha, and FadeInOutOnStart fading
 * an image at start. Each test builds in Host.Build and checks values after Host.Run, so the
 * expected numbers are tied to elapsed scene time.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class IntroEffectsTests : Scene
{
    const float Step = 5f / 60f; // fadeSpeed per 1/60 s frame

    [Fact]
    public void GhostEffectEasesToItsTargetsAfterTheDelay()
    {
        _2dxFX_Ghost ghost = null;
        Host.Build(() =>
        {
            ghost = Make<_2dxFX_Ghost>();
            ghost._offset = ghost._ClipLeft = ghost._ClipRight = ghost._ClipUp = ghost._ClipDown = ghost._Alpha = 1f;
            var fx = Make<FirstImageGhost>();
            fx.ghostEffect = ghost;
            fx.fading = 0.5f;
        });
        // Nothing changes for 0.9 s, offset is partway down by 1.4 s, and by 3.4 s every value has
        // reached its target. Alpha ends at 0.5, equal to fading.
        Host.Run(0.9f);
        Assert.Equal(1f, ghost._offset);
        Host.Run(0.5f);
        Assert.InRange(ghost._offset, 0.41f, 0.99f);
        Host.Run(2f);
        Assert.Equal(new[] { 0.4f, 0.367f, 0.261f, 0.279f, 0.21f, 0.5f },
            new[] { ghost._offset, ghost._ClipLeft, ghost._ClipRight, ghost._ClipUp, ghost._ClipDown, ghost._Alpha });
    }

    /// <summary>
    /// Shared by the avatar tests and set by BuildAvatar.
    /// </summary>
    _2dxFX_Ghost lili;
    _2dxFX_DesintegrationFX shine1, shine2;
    LiliAvatarFades fader;

    void BuildAvatar()
    {
        Host.Build(() =>
        {
            // The fader is given no references, so the objects carry the names it is expected to
            // find them by.
            lili = Make<_2dxFX_Ghost>("LiliAvatarSprite");
            shine1 = Make<_2dxFX_DesintegrationFX>("Shine(1)");
            shine2 = Make<_2dxFX_DesintegrationFX>("Shine(2)");
            fader = Make<LiliAvatarFades>();
        });
    }

    [Fact]
    public void AvatarAndShinesFadeInThenTheFaderStops()
    {
        BuildAvatar();
        // At 1.9 s the avatar is still at 0 while the first shine has started. By 2.9 s all three
        // are at 1 and the fader has disabled itself.
        Host.Run(1.9f);
        Assert.Equal(0f, lili._Alpha);
        Assert.True(shine1._Alpha > 0f);
        Host.Run(1f);
        Assert.Equal(new[] { 1f, 1f, 1f }, new[] { lili._Alpha, shine1._Alpha, shine2._Alpha });
        Assert.False(fader.enabled);
    }

    [Fact]
    public void FadeOutsStepDownAndStopAtZero()
    {
        BuildAvatar();
        Host.Run(4.5f);
        // One fade-out call is expected to lower alpha by one step, to 1 - 5/60 ≈ 0.917. Twelve
        // more would overshoot (13 × 0.083 ≈ 1.08), yet alpha must stop at 0.
        fader.StartCoroutine(fader.LiliAvatarFadeOut());
        fader.StartCoroutine(fader.ShineFadeOut(shine1));
        Host.Run(3.1f);
        Assert.Equal(1f - Step, lili._Alpha, 4);
        Assert.Equal(1f - Step, shine1._Alpha, 4);
        for (int i = 0; i < 12; i++)
        {
            fader.StartCoroutine(fader.LiliAvatarFadeOut());
            fader.StartCoroutine(fader.ShineFadeOut(shine1));
        }
        Host.Run(3.1f);
        Assert.Equal(0f, lili._Alpha);
        Assert.Equal(0f, shine1._Alpha);
    }

    [Fact]
    public void EntriesSwitchTheirObjectsAtTheirOwnTimes()
    {
        GameObject shown = null, hidden = null;
        Host.Build(() =>
        {
            shown = Go("shown", false);
            hidden = Go("hidden");
            var timer = Make<ActiveOrDeactivateStart>();
            // The first entry uses the default action and is expected to activate at 1 s. The
            // second deactivates at 2 s.
            timer.elementsToInteract.Add(new ElementsToInteract { gosToInteract = new[] { shown }, actDeactAt = 1f });
            timer.elementsToInteract.Add(new ElementsToInteract
            {
                activeOrDeactive = ElementsToInteract.ActiveOrDeactive.Deactive, gosToInteract = new[] { hidden }, actDeactAt = 2f,
            });
        });
        Host.Run(0.9f);
        Assert.False(shown.activeSelf);
        Host.Run(0.2f);
        Assert.True(shown.activeSelf);
        Assert.True(hidden.activeSelf);
        Host.Run(1f);
        Assert.False(hidden.activeSelf);
    }

    [Fact]
    public void ObjectsComeOnOnceTheImageIsFullyShown()
    {
        Image image = null;
        GameObject[] gos = null;
        Host.Build(() =>
        {
            gos = new[] { Go("a"), Go("b") };
            image = Make<Image>();
            // Canvas alpha starts at 0. The objects stay off until the one-second CrossFadeAlpha
            // finishes: still off at 0.9 s, on by 1.1 s.
            image.canvasRenderer.SetAlpha(0f);
            image.gameObject.AddComponent<ActiveGosByCRAlpha>().gosForAction = gos;
        });
        Host.Step();
        Assert.All(gos, g => Assert.False(g.activeSelf));
        image.CrossFadeAlpha(1f, 1f, false);
        Host.Run(0.9f);
        Assert.All(gos, g => Assert.False(g.activeSelf));
        Host.Run(0.2f);
        Assert.All(gos, g => Assert.True(g.activeSelf));
    }

    [Theory]
    [InlineData(FadeInOutOnStart.FadeType.In, 0f, 1f)]
    [InlineData(FadeInOutOnStart.FadeType.Out, 1f, 0f)]
    public void ImageFadesOverThreeSecondsAtStart(FadeInOutOnStart.FadeType type, float from, float to)
    {
        Image image = null;
        Host.Build(() =>
        {
            image = Make<Image>();
            image.enabled = false;
            var fade = image.gameObject.AddComponent<FadeInOutOnStart>();
            fade.fadeType = type;
            fade.FadeImage = image;
        });
        // The fade takes three seconds. At 1.5 s alpha is halfway, checked to one decimal place,
        // and by 3.1 s it has reached the target. The component is also expected to enable the
        // disabled image.
        Host.Run(1.5f);
        Assert.True(image.enabled);
        Assert.Equal((from + to) / 2, Alpha(image), 1);
        Host.Run(1.6f);
        Assert.Equal(to, Alpha(image));
    }
}
