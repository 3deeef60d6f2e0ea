/*
 * Scene 1 tests that drive the game through Engine and Program: they set the clock, prefs and
 * static fields directly, run simulated seconds, then assert on UI text and on Tramp and
 * GameManager state. Some tests roll night events directly by reflecting into NightEvent's private
 * setEvent, previousEvents and currentEvent, so they need not wait for nine o'clock. The saving
 * tests call saveGame and then Restart, which puts every static back to GameTest's snapshot and
 * reopens scene 1 on the same prefs file, so only what reached prefs survives. Each test seeds
 * Random, so city layouts and rolls repeat.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

/// <summary>Scene 1: nights (J16), the pause menu (J18), saving (J19), a new city (J20) and the dog (J21).</summary>
public class NightsAndSavingTests : GameTest
{
    static void OpenWithDog()
    {
        // Set before OpenSaved, so the street loads with a dog already owned.
        PlayerPrefs.SetInt("hasDog", 1);
        OpenSaved();
    }

    /// <summary>Ends the program and starts scene 1 again on the same prefs file.</summary>
    static void Restart()
    {
        // StartAgain restores the statics but keeps Engine.PrefsPath, so anything that was not
        // saved to prefs is lost, as in a real restart.
        StartAgain();
        Engine.Open(1);
        Wait(2.5);
    }

    static void ToNight()
    {
        // Starting at 20:59, the nine seconds of waiting must carry the clock past 21:00; the
        // first test expects the night screen to be up by then.
        TimeManager.hours = 20;
        TimeManager.minutes = 59;
        Wait(9);
    }

    /// <summary>
    /// Bin x positions in object order. Comparing the arrays before and after a restart shows
    /// whether the same layout came back.
    /// </summary>
    static float[] Bins() { return Engine.Objects.Where(g => g.name == "Trash(Clone)").Select(g => g.transform.position.x).ToArray(); }

    /// <summary>
    /// Joins the sprite names of all facades in order. Equal strings mean the city got the same
    /// building roles.
    /// </summary>
    static string Roles() { return string.Join(",", Engine.Objects.Where(g => g.name.StartsWith("Facade")).Select(g => g.GetComponent<SpriteRenderer>().sprite.name)); }

    [Fact]
    public void AtNineOneEventShowsAndContinueBringsTheMorning()
    {
        Random.InitState(3);
        OpenSaved();
        ToNight();
        Assert.Equal("Another  day  is  over...", TextOf("NightTitle"));
        Assert.NotEqual("", TextOf("NightBody"));
        Assert.False(Tramp.theTramp.canMove);
        // A null result is what these tests take as the button having been pressed.
        Assert.Null(Program.Button("Continue"));
        Wait(0.5);
        // Half a second after Continue, the clock is already at 6:00 and movement is back. Seven
        // seconds later it reads 7:00 and the screen is gone.
        Assert.Equal(6f, TimeManager.hours);
        Assert.True(Tramp.theTramp.canMove);
        Wait(7);
        Assert.Null(GameObject.Find("NightEvent"));
        Assert.Equal(7f, TimeManager.hours);
        NoErrors();
    }

    [Fact]
    public void ThePauseMenuStopsTheClockAndResumeStartsIt()
    {
        OpenSaved();
        Assert.Null(Program.Button("MenuButton"));
        // Two seconds let the menu fade in. After that timeScale is 0.001 rather than zero, yet
        // TimeText does not change over the next five seconds.
        Wait(2);
        string stopped = TextOf("TimeText");
        Assert.True(PauseMenu.isShowing);
        Assert.Equal(0.001f, Time.timeScale);
        Assert.Null(Program.Button("OptionsButton"));
        // The SFX slider sets the StreetSounds source, the master slider sets
        // AudioListener.volume, and the grain toggle disables PostProcessingBehaviour.
        Program.Slide("SFXSlider", 0.3f);
        Program.Slide("MasterSlider", 0.7f);
        Program.Toggle("GrainToggle");
        Assert.Equal(0.3f, GameObject.Find("StreetSounds").GetComponent<AudioSource>().volume);
        Assert.Equal(0.7f, AudioListener.volume);
        Assert.False(Find<PostProcessingBehaviour>().enabled);
        Assert.Null(Program.Button("Back"));
        Wait(5);
        Assert.Equal(stopped, TextOf("TimeText"));
        Assert.Null(Program.Button("Resume"));
        Wait(2);
        Assert.NotEqual(stopped, TextOf("TimeText"));
        Assert.False(PauseMenu.isShowing);
        // MENU pressed again while the menu still fades in closes it, and time runs
        Assert.Null(Program.Button("MenuButton"));
        // Only half a second, so the second press lands while the menu is still fading in.
        Wait(0.5);
        Assert.Null(Program.Button("MenuButton"));
        Wait(3);
        Assert.Equal(1, Time.timeScale);
        Assert.False(PauseMenu.isShowing);
        NoErrors();
    }

    [Fact]
    public void ASavedGameIsRestoredWhenTheStreetOpensAgain()
    {
        Random.InitState(4);
        // Opened without saveExists, so this starts a new game; seed 4 fixes where the bins go.
        Engine.Open(1);
        Wait(1);
        float[] bins = Bins();
        // Moves several saved values away from their starting values, so the test can see each one
        // restored.
        Tramp.theTramp.hunger = 40;
        Tramp.theTramp.isSick = true;
        Tramp.theTramp.transform.position = new Vector3(30, -1.04f, 2.5f);
        GameManager.theGameManager.dayCount = 1;
        GameManager.theGameManager.saveGame();
        Restart();
        Assert.Equal(40f, Tramp.theTramp.hunger);
        Assert.True(Tramp.theTramp.isSick);
        Assert.Equal(30f, Tramp.theTramp.transform.position.x);
        Assert.Equal(1, GameManager.theGameManager.dayCount);
        Assert.Equal(bins, Bins());
        NoErrors();
    }

    [Fact]
    public void WalkingPastTheEdgeOffersANewCityBuiltOnce()
    {
        Random.InitState(5);
        OpenSaved();
        int oldSeed = GameManager.theRandomSeed;
        // Places him near the right edge; holding right for five seconds brings up the "Moving
        // on..." pop-up.
        Tramp.theTramp.transform.position = new Vector3(1049, -1.04f, 2.5f);
        Engine.Key(KeyCode.RightArrow, true);
        Wait(5);
        Engine.Key(KeyCode.RightArrow, false);
        Assert.Equal("Moving on...", Find<PopUpMessage>().titleText.text);
        // After No, canShowExit is true again, so walking past the edge a second time offers the
        // pop-up again.
        Assert.Null(Program.Click("No"));
        Wait(1);
        Assert.True(Tramp.theTramp.canShowExit);
        Engine.Key(KeyCode.RightArrow, true);
        Wait(5);
        Engine.Key(KeyCode.RightArrow, false);
        // Hunger is changed only after the pop-up shows, and it must still be 50 in the new city,
        // so moving on keeps his stats.
        Tramp.theTramp.hunger = 50;
        Assert.Null(Program.Click("Yes"));
        Wait(3);
        Assert.Equal(50f, Tramp.theTramp.hunger);
        Assert.Equal(1, Engine.ActiveScene);
        // The new city is still scene 1, with him at x 0, and its new seed is written to prefs
        // under theSeed.
        Assert.Equal(0f, Tramp.theTramp.transform.position.x);
        int newSeed = GameManager.theRandomSeed;
        Assert.NotEqual(oldSeed, newSeed);
        Assert.Equal(newSeed, PlayerPrefs.GetInt("theSeed", 0));
        // 98 sections both right away and three seconds later, with the seed unchanged, so the
        // city is built only once.
        Assert.Equal(98, Sections());
        Wait(3);
        Assert.Equal(newSeed, GameManager.theRandomSeed);
        Assert.Equal(98, Sections());
        TimeManager.hours = 9;
        GameManager.theGameManager.AwardPerk(GameManager.thePerks.EXPLORER);
        Wait(4);
        Assert.Equal("'Explorer' perk awarded! Check your inventory.", TextOf("WarningText"));
        NoErrors();
        // The new city's seed was saved, so restarting must rebuild the same roles.
        string roles = Roles();
        Restart();
        Assert.Equal(roles, Roles());
    }

    [Fact]
    public void AnOwnedDogShowsFollowsAWalkAndBarksWhenClicked()
    {
        OpenWithDog();
        Dog dog = Dog.theDog;
        Assert.True(dog.GetComponent<SpriteRenderer>().enabled);
        // A click at (8, -1) walks him; after five seconds the dog is within 4 units of him on
        // either side.
        Program.ClickAt(8, -1);
        Wait(5);
        Assert.InRange(dog.transform.position.x, Tramp.theTramp.transform.position.x - 4, Tramp.theTramp.transform.position.x + 4);
        Assert.Null(Program.Click("Dog"));
        // Engine.Heard records the sounds played. A clip whose name starts with "woof" must appear
        // within 2.6 s of clicking the dog.
        Wait(2.6);
        Assert.Contains(Engine.Heard, h => h.Clip.name.StartsWith("woof"));
        NoErrors();
    }

    [Fact]
    public void NightsRepeatNoneOfTheLastThreeOfferNoSecondDogAndOnlyAnOwnedDogStarves()
    {
        Random.InitState(6);
        OpenWithDog();
        // The inactive NightEvent is found among Engine.Objects and activated, so its component
        // can run without nightfall.
        GameObject screen = Engine.Objects.First(g => g.name == "NightEvent");
        screen.SetActive(true);
        NightEvent night = screen.GetComponent<NightEvent>();
        MethodInfo setEvent = typeof(NightEvent).GetMethod("setEvent", BindingFlags.NonPublic | BindingFlags.Instance);
        // stored is the component's own list. events is a copy that grows after each roll, so each
        // new roll is checked against the three before it.
        List<int> stored = Field<List<int>>(night, "previousEvents"), events = new List<int>(stored);
        for (int i = 0; i < 60; i++)
        {
            setEvent.Invoke(night, null);
            // With a dog already owned, none of the 60 rolls may be the offer of a dog.
            Assert.DoesNotContain(stored.Last(), events.Skip(events.Count - 3));
            Assert.NotEqual("EVENT_DOG", Field<object>(night, "currentEvent").ToString());
            events.Add(stored.Last());
        }

        GameManager gm = GameManager.theGameManager;
        // With dog hunger at zero but no dog, the roll must not be EVENT_DOG_BAD.
        Tramp.theTramp.dogHunger = 0;
        gm.hasDog = 0;
        setEvent.Invoke(night, null);
        Assert.NotEqual("EVENT_DOG_BAD", Field<object>(night, "currentEvent").ToString());

        gm.hasDog = 1;
        // Perk slots 0 and 1 are set so the test can see EVENT_DOG_BAD clear them, along with
        // hasDog, and hide the dog's sprite within three seconds.
        gm.perkCollection[0] = gm.perkCollection[1] = true;
        setEvent.Invoke(night, null);
        Assert.Equal("EVENT_DOG_BAD", Field<object>(night, "currentEvent").ToString());
        Assert.Equal(0, gm.hasDog);
        Assert.False(gm.perkCollection[0] || gm.perkCollection[1]);
        Wait(3);
        Assert.False(Dog.theDog.GetComponent<SpriteRenderer>().enabled);
        NoErrors();
    }

    [Fact]
    public void TheStrangersFiveDollarAskIsOfferedOnlyWithFiveDollars()
    {
        OpenSaved();
        GameObject screen = Engine.Objects.First(g => g.name == "NightEvent");
        screen.SetActive(true);
        NightEvent night = screen.GetComponent<NightEvent>();
        // eventType is a private nested enum, so its value is parsed by name.
        object needy = System.Enum.Parse(typeof(NightEvent).GetNestedType("eventType", BindingFlags.NonPublic), "EVENT_NEEDY_TRAMP");
        foreach (float cash in new[] { 2f, 6f })
        {
            SetField(night, "currentEvent", needy);
            SetField(night, "extraStories", new string[6]);
            Tramp.cashAmount = cash;
            Random.InitState(0); // the first roll is 7: the stranger asks for $5 more
            night.yesButton();
            Assert.True(Field<bool>(night, "hasExtraChoice"));
            // The check compares cash minus one dollar with 5. Cash 6 gives 5 and shows the
            // button; cash 2 gives 1 and hides it.
            Assert.Equal(cash - 1 >= 5, night.posButton.gameObject.activeSelf);
            Assert.True(night.negButton.gameObject.activeSelf);
            night.noButton();
        }
        NoErrors();
    }

    [Fact]
    public void ResetWipesTheSaveOnlyOnTwoPressesInARow()
    {
        OpenSaved();
        Program.Button("MenuButton");
        Wait(2);
        // A first press of Reset only changes the label to "Really Reset?!". Pressing any other
        // button puts it back to "RESET GAME".
        Program.Button("Reset");
        Assert.Equal("Really Reset?!", TextOf("ResetText"));
        Program.Button("Resume");
        Assert.Equal("RESET GAME", TextOf("ResetText"));
        Wait(2);
        // reset while he begs
        ClickOn(Passerby(60));
        Wait(0.5);
        Program.Button("MenuButton");
        Wait(2);
        Program.Button("Reset");
        Program.Button("OptionsButton");
        Program.Button("Back");
        // Options and Back came between the two Reset presses, so this one only asks again: the
        // scene stays 1 and the save remains.
        Program.Button("Reset");
        Assert.Equal(1, Engine.ActiveScene);
        Assert.Equal(1, PlayerPrefs.GetInt("saveExists", 0));
        // The second press in a row wipes the save. Within 0.1 s the game is in scene 0 with no
        // GameManager, and timeScale is back to 1 from the menu's 0.001.
        Program.Button("Reset");
        Wait(0.1);
        Assert.Equal(0, Engine.ActiveScene);
        Assert.Equal(0, PlayerPrefs.GetInt("saveExists", 0));
        Assert.True(GameManager.theGameManager == null);
        Assert.Equal(1f, Time.timeScale);
        OpenSaved();
        float x = Tramp.theTramp.transform.position.x;
        // After the reset made during begging, a fresh open must still let him walk more than 2
        // units toward a click 3 to his right.
        Program.ClickAt(x + 3, -1);
        Wait(3);
        Assert.True(Tramp.theTramp.transform.position.x > x + 2);
        NoErrors();
    }

    [Fact]
    public void ALostJobOrPerkIsNotRestoredWhileKeptItemsAre()
    {
        OpenSaved();
        GameManager gm = GameManager.theGameManager;
        Tramp.hasGuitar = true;
        Tramp.hasJob = true;
        gm.perkCollection[0] = true;
        // Saved twice; the second save clears the job and perk 0. After the restart those stay
        // false while the guitar from the first save is still owned.
        gm.saveGame();
        Tramp.hasJob = false;
        gm.perkCollection[0] = false;
        gm.saveGame();
        Restart();
        Assert.True(Tramp.hasGuitar);
        Assert.False(Tramp.hasJob);
        Assert.False(GameManager.theGameManager.perkCollection[0]);
        NoErrors();
    }
}
