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
