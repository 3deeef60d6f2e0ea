/*
 * Tests scene changes at the end of the demo and the begging loop in scene 3. The scene-3 tests
 * mostly set BeggingManager's static fields directly and call its public methods. NextRoll and
 * NightEvent reach the private generateEvent by reflection, with Random seeded beforehand so the
 * roll it makes is known.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The end of the demo (J25, scenes 1, 2, 0) and the earlier begging loop in scene 3 (J26).</summary>
public class EndAndBeggingLoopTests : GameTest
{
    [Fact]
    public void TheThirdDayEndsTheDemoAndANewGameStartsFromTheTitle()
    {
        Engine.Open(1);
        Wait(0.5);
        GameManager old = GameManager.theGameManager;
        // Day 2 at 6:57 means that 0.4 s later scene 2 is active and the save flag has been
        // cleared.
        old.dayCount = 2;
        TimeManager.hours = 6;
        TimeManager.minutes = 57;
        Wait(0.4);
        Assert.Equal(2, Engine.ActiveScene);
        Assert.Equal(0, PlayerPrefs.GetInt("saveExists", 0));
        Wait(3.2);
        // A click on the end screen plays buttonPress and leads to scene 0. A click on the title
        // then opens scene 1 with a new GameManager, and the old one has been destroyed.
        Program.ClickAt(0, 0);
        Assert.Contains(Engine.Heard, h => h.Clip.name == "buttonPress");
        Wait(5.5);
        Assert.Equal(0, Engine.ActiveScene);
        Wait(3.5);
        Program.ClickAt(0, 0);
        Wait(6);
        Assert.Equal(1, Engine.ActiveScene);
        Assert.True(old == null);
        Assert.Equal(0, GameManager.theGameManager.dayCount);
        Assert.True(GameManager.isFreshSave);
        Assert.Equal(98, Sections());
        NoErrors();
    }

    [Fact]
    public void HungerAtZeroAtNightfallShowsTheDeathScreenOnceAndRestartOpensTheStreet()
    {
        Engine.Open(3);
        Wait(0.1);
        BeggingManager begging = Find<BeggingManager>();
        BeggingManager.currentHunger = 0;
        // With hunger 0 and one second left in the day, nightfall comes within the 2.5 s wait and
        // shows the death screen.
        SetField(begging, "timeLeftInDay", 1f);
        Wait(2.5);
        Assert.True(Find<Manager>().deathsceneShowing);
        Assert.False(begging.eventText.enabled);
        Assert.False(begging.menuButton1.enabled);
        Wait(1.6);
        Assert.StartsWith("YOU HAVE DIED", TextOf("EventText"));
        Assert.Contains("starved", TextOf("EventText"));
        Assert.EndsWith("DAYS SURVIVED: 1", TextOf("EventText"));
        Assert.Equal("RESTART", TextOf("ConfirmText"));
        Assert.False(begging.hungerText.enabled);
        // Restart leads to scene 1 and leaves exactly one GameManager there.
        Assert.Null(Program.Button("Confirm"));
        Wait(0.5);
        Assert.Equal(1, Engine.ActiveScene);
        Assert.Single(Object.FindObjectsOfType<GameManager>());
        Assert.NotEmpty(Object.FindObjectsOfType<NewBuilding>());
        NoErrors();
    }

    [Fact]
    public void APaidBegPaysTheLoopAndItsPeopleKeepComingAfterTheFirstThreeLeave()
    {
        // Set before scene 3 opens.
        PlayerPrefs.SetInt("saveExists", 1);
        Engine.Open(3);
        Person[] sent = null;
        // Polls every 0.5 s, for at most 60 s, until three loop-sent people exist.
        for (int i = 0; i < 120 && (sent = Object.FindObjectsOfType<Person>().Where(p => p.sentByLoop).ToArray()).Length < 3; i++) Wait(0.5);
        Assert.Equal(3, sent.Length);
        Person paying = sent[0];
        // Generosity 100 with money 1.5 makes this person pay, and the cash and happiness labels
        // are checked 5 s later.
        SetField(paying, "generosity", 100f);
        paying.money = 1.5f;
        Beside(paying);
        ClickOn(paying);
        Wait(5);
        Assert.Equal("CASH 2", TextOf("CashLabel"));
        Assert.Equal("HAPPINESS 51", TextOf("HappinessLabel"));
        Transform him = Tramp.theTramp.transform;
        // All three are placed 17 units to his right. Within 8 s all are gone, and the loop has
        // sent at least one new person.
        foreach (Person p in sent) p.transform.position = new Vector3(him.position.x + 17, p.transform.position.y, p.transform.position.z);
        Wait(8);
        Assert.Equal(0, sent.Count(p => p != null));
        Assert.Contains(Object.FindObjectsOfType<Person>(), p => p.sentByLoop);
        NoErrors();
    }

    /// <summary>Seeds Random so that generateEvent's roll of 0-9 comes out as roll.</summary>
    static void NextRoll(int roll)
    {
        int seed = 0;
        // Tries seeds 1, 2, 3 and so on until the first Range(0, 10) after seeding equals roll. It
        // then seeds again with the same value, so the next such call repeats that roll.
        do Random.InitState(++seed); while (Random.Range(0, 10) != roll);
        Random.InitState(seed);
    }

    static string NightEvent(BeggingManager begging, int roll)
    {
        NextRoll(roll);
        // The method is found by its name string and the private instance binding flags, so a
        // rename of generateEvent breaks this.
        typeof(BeggingManager).GetMethod("generateEvent", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(begging, null);
        // ToString on the enum field gives the event's name, such as EVENT_NOTHING.
        return Field<object>(begging, "currentEvent").ToString();
    }

    [Fact]
    public void DogEventsAreRemappedByWhetherADogIsOwnedAndFed()
    {
        Engine.Open(3);
        Wait(0.1);
        BeggingManager begging = Find<BeggingManager>();

        BeggingManager.hasDog = true;
        Assert.Equal("EVENT_NOTHING", NightEvent(begging, 0));
        Assert.Contains("uneventful", TextOf("EventText"));

        BeggingManager.hasDog = false;
        Assert.Equal("EVENT_DOG_APPEAR", NightEvent(begging, 1));
        Assert.Contains("nuzzling", TextOf("EventText"));

        BeggingManager.dogHunger = 0;
        // Roll 2 without a dog gives the good samaritan; the same roll with a dog gives the dog
        // running off.
        Assert.Equal("EVENT_GOOD_SAMARITAN", NightEvent(begging, 2));

        BeggingManager.hasDog = true;
        BeggingManager.currentHappiness = 50;
        Assert.Equal("EVENT_DOG_RUN", NightEvent(begging, 2));
        Assert.False(BeggingManager.hasDog);
        // The dog running off removes the dog and takes happiness from 50 to 25.
        Assert.Equal(25, BeggingManager.currentHappiness);
        NoErrors();
    }

    [Fact]
    public void TheShopSellsOnlyWhatTheCashCovers()
    {
        Engine.Open(3);
        Wait(0.1);
        BeggingManager begging = Find<BeggingManager>();
        BeggingManager.currentHunger = 50;
        BeggingManager.dogHunger = 20;

        // Food costs 10: at 9 the purchase fails and changes nothing, and at 10 it uses all the
        // cash and raises hunger from 50 to 80.
        BeggingManager.currentCash = 9;
        begging.buyFood();
        Assert.Equal("errorClip", Engine.Heard.Last().Clip.name);
        Assert.Equal(9, BeggingManager.currentCash);
        Assert.Equal(50, BeggingManager.currentHunger);

        BeggingManager.currentCash = 10;
        begging.buyFood();
        Assert.Equal("successClip", Engine.Heard.Last().Clip.name);
        Assert.Equal(0, BeggingManager.currentCash);
        Assert.Equal(80, BeggingManager.currentHunger);

        // Dog food costs 5: at 4 it fails, and at 5 it raises dogHunger from 20 to 70.
        BeggingManager.currentCash = 4;
        begging.buyDogFood();
        Assert.Equal("errorClip", Engine.Heard.Last().Clip.name);
        Assert.Equal(4, BeggingManager.currentCash);
        Assert.Equal(20, BeggingManager.dogHunger);

        BeggingManager.currentCash = 5;
        begging.buyDogFood();
        Assert.Equal("successClip", Engine.Heard.Last().Clip.name);
        Assert.Equal(0, BeggingManager.currentCash);
        Assert.Equal(70, BeggingManager.dogHunger);
    }

    [Fact]
    public void DeathNamesStarvationBeforeUnhappinessAndTheDogBeforeStarvation()
    {
        Engine.Open(3);
        Wait(0.1);
        BeggingManager begging = Find<BeggingManager>();
        SetField(begging, "totalDays", 2);

        BeggingManager.currentHappiness = 0;
        BeggingManager.currentHunger = 50;
        // Each call to death rewrites the event text, so the checks after each call see only the
        // newest cause. Hunger 0 is named before happiness 0, and owning a dog is named before
        // hunger.
        begging.death();
        Assert.Contains("toils of living alone", TextOf("EventText"));
        Assert.EndsWith("DAYS SURVIVED: 2", TextOf("EventText"));

        BeggingManager.currentHunger = 0;
        begging.death();
        Assert.Contains("starved to death", TextOf("EventText"));

        BeggingManager.hasDog = true;
        begging.death();
        Assert.Contains("only companion will stay alive", TextOf("EventText"));
        NoErrors();
    }
}
