/*
 * Opens scene 0 and checks the title: a click after 3 s plays buttonPress and fades into scene 1,
 * while an earlier click does nothing. It also checks that an AutoSpriteFade blinks a plain
 * sprite, that Twitter opens a link, and that Escape asks to quit.
 */
using UnityEngine;
using Xunit;

/// <summary>Scene 0, the title (J1).</summary>
public class TitleTests : GameTest
{
    [Fact]
    public void AClickAfterThreeSecondsFadesIntoTheStreet()
    {
        Engine.Open(0);
        Wait(3.5);
        Program.ClickAt(0, 0);
        Assert.Contains(Engine.Heard, h => h.Clip.name == "buttonPress");
        Wait(6);
        Assert.Equal(1, Engine.ActiveScene);
        Assert.NotNull(Find<Tramp>());
        NoErrors();
    }

    [Fact]
    public void ASpriteFadeThatIsNoNightSpriteFadesToItsColourAndBackEachSecond()
    {
        Engine.Open(0);
        // The sprite starts clear, so its alpha must rise above 0.9 by 0.95 s and fall below 0.1 a
        // second later.
        SpriteRenderer sprite = new GameObject("Blink").AddComponent<SpriteRenderer>();
        sprite.color = Color.clear;
        sprite.gameObject.AddComponent<AutoSpriteFade>();
        Wait(0.95);
        Assert.True(sprite.color.a > 0.9f);
        Wait(1);
        Assert.True(sprite.color.a < 0.1f);
        NoErrors();
    }

    [Fact]
    public void AnEarlyClickIsIgnoredEscapeQuitsAndTwitterOpensThePage()
    {
        Engine.Open(0);
        Wait(1);
        Program.ClickAt(0, 0);
        Wait(7);
        Assert.Equal(0, Engine.ActiveScene);
        Assert.Null(Program.Button("Twitter"));
        Assert.StartsWith("https://twitter.com/", Engine.OpenedURL);
        Program.Press("Escape", 0);
        Assert.True(Engine.QuitRequested);
    }
}
