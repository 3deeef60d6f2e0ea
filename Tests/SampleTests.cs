/*
 * Scene 4 tests send input with Program.Press, which takes a key and seconds, and with clicks.
 * They then read a material float, positions, the dialogue text and Engine.Heard. The
 * MaterialFactory test needs no scene: it registers a shader with Engine.AddShader and checks
 * caching, the missing-shader error and Dispose.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

/// <summary>Scene 4, the sample scripts' test scene (J27-J29), and MaterialFactory (J30).</summary>
public class SampleTests : GameTest
{
    /// <summary>
    /// Reads _MotionAmount from the material on the Wheel's MeshRenderer.
    /// </summary>
    static float Motion() { return GameObject.Find("Wheel").GetComponent<MeshRenderer>().material.GetFloat("_MotionAmount"); }

    [Fact]
    public void WheelSpinsWithUpAndDownAndItsMotionIsClamped()
    {
        Engine.Open(4);
        // One second of up arrow gives about 0.2. Three seconds in all hit the 0.25 clamp, and six
        // seconds of down reach -0.25.
        Program.Press("UpArrow", 1);
        Assert.InRange(Motion(), 0.19f, 0.21f);
        Program.Press("UpArrow", 2);
        Assert.Equal(0.25f, Motion());
        Program.Press("DownArrow", 6);
        Assert.Equal(-0.25f, Motion());
        NoErrors();
    }

    [Fact]
    public void PlayerWalksAtMoveSpeedAndTheSpeakerPlaysHalfASecondLate()
    {
        Engine.Open(4);
        Transform player = GameObject.Find("Player").transform;
        Program.Press("RightArrow", 1);
        Program.Press("W", 1);
        // One second each of RightArrow and W leave him at about 6 on x and about 3 on z.
        Assert.InRange(player.position.x, 5.9f, 6.2f);
        Assert.InRange(player.position.z, 2.9f, 3.2f);

        Assert.Null(Program.Button("PlaySound"));
        Sound heard = Engine.Heard.Last();
        Assert.Equal("clip", heard.Clip.name);
        // 22050 samples is half a second at 44,100 Hz.
        Assert.Equal(22050UL, heard.DelaySamples);
        NoErrors();
    }

    [Fact]
    public void DialogueTypesItselfAndSpaceOrAClickFinishesOrAdvances()
    {
        Engine.Open(4);
        // After 0.3 s only part of the first line must be showing.
        Wait(0.3);
        string typed = TextOf("Dialogue");
        Assert.True(typed.Length > 0 && typed.Length < "Hello there.".Length && "Hello there.".StartsWith(typed), typed);
        Program.Press("Space", 0);
        Assert.Equal("Hello there.", TextOf("Dialogue"));
        const string second = "This line types itself, a few letters at a time.";
        // A click moves on to the second line, which starts typing from its first few letters.
        Program.ClickAt(0, 0);
        Assert.True(TextOf("Dialogue").Length < 5 && second.StartsWith(TextOf("Dialogue")), TextOf("Dialogue"));

        // Space and a click in the same frame advance once: the line is finished, not skipped.
        Engine.Key(KeyCode.Space, true);
        // Two frames, so both inputs are handled before the text is read.
        Engine.MouseButton(0, true);
        Engine.Frame();
        Engine.Frame();
        Assert.Equal(second, TextOf("Dialogue"));
        NoErrors();
    }

    [Fact]
    public void MaterialFactoryKeepsOneMaterialPerShaderUntilDisposed()
    {
        Engine.AddShader("Hidden/Post FX/Grain");
        MaterialFactory factory = new MaterialFactory();
        Material grain = factory.Get("Hidden/Post FX/Grain");
        Assert.Equal("PostFX - Grain", grain.name);
        Assert.Equal(HideFlags.DontSave, grain.hideFlags);
        // The same shader name returns the same material. After Dispose the old one is destroyed
        // (Unity's == null), and Get builds a new one.
        Assert.Same(grain, factory.Get("Hidden/Post FX/Grain"));

        ArgumentException e = Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Missing"));
        Assert.Equal("Shader not found (Hidden/Missing)", e.Message);

        factory.Dispose();
        Assert.True(grain == null);
        Material again = factory.Get("Hidden/Post FX/Grain");
        Assert.NotSame(grain, again);
    }
}
