/*
 * xUnit tests that open scene 1 through the Engine host, advance it with Wait or single
 * Engine.Frame calls, then check the tramp's fields, on-screen texts, objects in the scene and the
 * clips recorded in Engine.Heard. Him and Perks read the game's static singletons again at each
 * use. NextMinute drives the static clock from any chosen time to its next tick. Some tests seed
 * Random or the theSeed pref before opening so the city or weather repeats. Others set perks,
 * needs or private fields straight on the live objects to build their case, and each test ends
 * with NoErrors().
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;

/// <summary>Scene 1, the street: the opening, the city, walking, the clock and weather, needs, birds,
/// cars and the debug keys (J2-J6, J22-J24), and the rules they rest on.</summary>
public class StreetTests : GameTest
{
    /// <summary>
    /// A property, not a stored field, so each use reads Tramp.theTramp as it is at that moment.
    /// </summary>
    static Tramp Him { get { return Tramp.theTramp; } }
    /// <summary>
    /// Returns the manager's own array, so assigning Perks[i] switches that perk on in the running
    /// game; tests index it by number or by a thePerks value cast to int.
    /// </summary>
    static bool[] Perks { get { return GameManager.theGameManager.perkCollection; } }

    static void OpenSaved() { OpenSaved(0, 2.1f); }

    /// <summary>
    /// The bubble is an instantiated copy, hence the (Clone) suffix; with no bubble shown, Find
    /// gives null and the chained call throws, failing the test.
    /// </summary>
    static string Said() { return GameObject.Find("MessageBubble(Clone)").GetComponent<MessageBubble>().theText.text; }

    /// <summary>Sets the clock, then runs to its next tick; returns the clock text.</summary>
    static string NextMinute(float hours, float minutes)
    {
        TimeManager.hours = hours;
        TimeManager.minutes = minutes;
        // Steps at most 30 frames, half a second at 1/60 s each, until the minutes differ from the
        // value just set; == is reliable because the field still holds exactly the float assigned.
        // NextMinute(23, 59) stops on the frame the clock rolls over, then reads the text.
        for (int i = 0; i < 30 && TimeManager.minutes == minutes; i++) Engine.Frame();
        return TextOf("TimeText");
    }

    static void LampsAre(bool lit)
    {
        LampSprite[] lamps = Object.FindObjectsOfType<LampSprite>();
        // 132 is the number of Lamp(Clone) objects the city test finds, so this expects the whole
        // set of lamps, not just some, in the asked state on both the light and the sprite.
        Assert.Equal(132, lamps.Count(l => l.GetComponentInChildren<Light>().enabled == lit));
        Assert.Equal(132, lamps.Count(l => l.theRenderer.sprite.name == (lit ? "on" : "off")));
    }

    [Fact]
    public void J2_AFreshGameTellsTheStoryAndTheGoalsThenNowWhatTheHintsAndHeMoves()
    {
        Random.InitState(2);
        Engine.Open(1);
        // The opening runs in stages: no goals at 3 s, the goal text and a tip by 14 s, the door
        // clip by 21 s, the start screen gone and his first line by 22.6 s, movement from 24.6 s,
        // then hints 1, 8 and 15 s after that.
        Wait(3);
        Assert.DoesNotContain("SURVIVE", TextOf("StartText"));
        Wait(11);
        Assert.StartsWith("SURVIVE THE STREETS", TextOf("StartText"));
        Assert.Contains("TIP: ", TextOf("StartText"));
        Wait(7);
        Assert.Contains(Engine.Heard, h => h.Clip.name == "doorClip");
        Wait(1.6);
        Assert.Null(GameObject.Find("StartScreen"));
        Assert.Equal("...Now what?", Said());
        Assert.False(Him.canMove);
        Wait(2);
        Assert.True(Him.canMove);
        Wait(1);
        Assert.Equal("Click the mouse to move, click on objects and buildings to interact with them", TextOf("WarningText"));
        Wait(7);
        Assert.StartsWith("Access your inventory", TextOf("WarningText"));
        Wait(7);
        Assert.StartsWith("The game ends when your happiness runs out.", TextOf("WarningText"));
        NoErrors();
    }

    [Fact]
    public void J2_ASavedGameOnlyPlaysTheDoorAndHeMovesAfterTwoSeconds()
    {
        PlayerPrefs.SetInt("saveExists", 1);
        Engine.Open(1);
        Wait(1);
        Assert.Contains(Engine.Heard, h => h.Clip.name == "doorClip");
        Assert.Null(GameObject.Find("StartScreen"));
        // Checked at 1.9 s and 2.1 s, so movement must unlock between the two.
        Wait(0.9);
        Assert.False(Him.canMove);
        Wait(0.2);
        Assert.True(Him.canMove);
        NoErrors();
    }

    [Fact]
    public void J3_TheCityHas98SectionsAndNoRoleTwiceAmongASectionsBuildings()
    {
        // A fixed seed makes the generated city the same each run, so the exact counts below hold.
        Random.InitState(3);
        Engine.Open(1);
        Wait(0.1);
        GameObject[] all = Engine.Objects.Where(g => g.activeInHierarchy).ToArray();
        Assert.Equal(98, Sections());
        Assert.Equal(98, all.Count(g => g.name.StartsWith("BackgroundBuilding")));
        Assert.Equal(132, all.Count(g => g.name == "Lamp(Clone)"));
        Building[] streets = Object.FindObjectsOfType<Building>();
        Assert.NotEmpty(streets);
        foreach (Building b in streets)
        {
            // Empty slots (NOTHING) may repeat; only the real roles must all differ.
            Building.buildingTypes[] roles = b.theTypes.Where(t => t != Building.buildingTypes.NOTHING).ToArray();
            Assert.Equal(roles.Length, roles.Distinct().Count());
            for (int i = 0; i < 3; i++)
            {
                // Sprite names follow the role: NOTHING gives normalBuilding and normalDoor, and
                // any other role gives its lower-cased enum name with the same suffixes; each
                // section needs at least three slots.
                string role = b.theTypes[i] == Building.buildingTypes.NOTHING ? "normal" : b.theTypes[i].ToString().ToLowerInvariant();
                Assert.Equal(role + "Building", b.theBuildings[i].GetComponent<SpriteRenderer>().sprite.name);
                Assert.Equal(role + "Door", b.theDoors[i].sprite.name);
            }
        }
        NoErrors();
    }

    [Fact]
    public void J4_AClickFiveUnitsRightWalksHimThereFacingHisWayAndTheCameraFollows()
    {
        OpenSaved();
        // The walk must end within a quarter unit of x = 5 once 4 s have passed.
        Program.ClickAt(5, -4);
        Wait(4);
        Assert.False(Him.isMoving);
        Assert.InRange(Him.transform.position.x, 4.75f, 5.25f);
        Assert.Equal(Him.transform.position.x, Camera.main.transform.position.x);
        Assert.True(Him.facingRight);
        Program.Press("LeftArrow", 0.5f);
        Assert.False(Him.facingRight);
        // Facing shows in the sign of the x scale, -2 when turned left.
        Assert.Equal(-2, Him.transform.localScale.x);
        Assert.InRange(Him.transform.position.x, 3f, 4f);
        NoErrors();
    }

    [Fact]
    public void J5_TheClockRunsLampsLightAtHalfPastFiveAndTheNightScreenOpensAtNine()
    {
        Random.InitState(5);
        Engine.Open(1);
        Wait(3.1);
        Assert.Equal("07:10", TextOf("TimeText"));
        Assert.Equal("17:30", NextMinute(17, 29));
        Wait(1);
        LampsAre(true);
        Assert.Equal("21:00", NextMinute(20, 59));
        Assert.NotNull(GameObject.Find("NightEvent"));
        Assert.False(Him.canMove);
        NoErrors();
    }

    [Fact]
    public void J6_HungerFallsTenIn45SecondsTheBarFollowsAndTheCashShows()
    {
        OpenSaved();
        Wait(43.9);
        Assert.Equal(90, Him.hunger);
        Wait(3);
        // The bar's x scale is hunger / 100, here 0.9, compared to three decimals.
        Assert.Equal(0.9f, GameObject.Find("hungerBar").transform.localScale.x, 3);
        Assert.Equal("$ 5.00", TextOf("CashText"));
        Him.giveCash(1.5f);
        Wait(0.4);
        Assert.Equal("$ 6.50", TextOf("CashText"));
        NoErrors();
    }

    [Fact]
    public void J22_BirdsLandNearHimAndFlyOffWhenHeWalksIntoThemOrTheDogBarks()
    {
        PlayerPrefs.SetInt("hasDog", 1);
        OpenSaved();
        Bird[] birds = Object.FindObjectsOfType<Bird>();
        foreach (Bird b in birds)
        {
            // Longer pecking lets the search below find a bird on the ground, and a 30 s wait in
            // the air outlasts the ten-second watch after the scare.
            SetField(b, "peckingTimeMax", 11f);
            SetField(b, "waitAirTimeMax", 30f);
        }
        Bird bird = null;
        for (int i = 0; i < 400 && bird == null; i++)
        {
            Wait(0.1);
            bird = birds.FirstOrDefault(b => b.currentState == Bird.birdStates.STATE_PECKING);
        }
        Assert.NotNull(bird);
        Vector3 at = bird.transform.position;
        Assert.InRange(at.x - Him.transform.position.x, -9f, 9f);
        Assert.InRange(at.y, -4f, -2.5f);
        Program.ClickAt(at.x, -4);
        // Up to 300 frames (5 s) for him to walk into it; it must then be flying up, with him
        // within 1.25 units of where it sat.
        for (int i = 0; i < 300 && bird.currentState == Bird.birdStates.STATE_PECKING; i++) Engine.Frame();
        Assert.Equal(Bird.birdStates.STATE_FLYING_UP, bird.currentState);
        Assert.InRange(System.Math.Abs(Him.transform.position.x - at.x), 0f, 1.25f);
        // the peck it was scared from no longer sends it off again: it waits its 30 s in the air
        for (int i = 0; i < 300 && bird.currentState != Bird.birdStates.STATE_IN_AIR; i++) Engine.Frame();
        for (int i = 0; i < 100; i++)
        {
            Wait(0.1);
            Assert.Equal(Bird.birdStates.STATE_IN_AIR, bird.currentState);
        }

        Wait(3);
        Program.Click("Dog");
        Bird[] waiting = null;
        for (int i = 0; i < 300 && !Dog.bark; i++)
        {
            // Taken before each frame, so when the frame that starts the bark ends the loop, this
            // holds the birds that were up or pecking just before it.
            waiting = birds.Where(b => b.currentState == Bird.birdStates.STATE_IN_AIR || b.currentState == Bird.birdStates.STATE_PECKING).ToArray();
            Engine.Frame();
        }
        Assert.NotEmpty(waiting);
        Engine.Frame();
        Assert.All(waiting, b => Assert.Equal(Bird.birdStates.STATE_FLYING_UP, b.currentState));
        NoErrors();
    }

    [Fact]
    public void J23_CarsDriveRightAndAreSentBackBehindHimOncePast()
    {
        OpenSaved();
        Transform car = GameObject.Find("Car").transform;
        float x = car.position.x;
        Wait(1);
        Assert.InRange(car.position.x - x, 16.9f, 17.1f);
        car.position = new Vector3(Him.transform.position.x + 81, car.position.y, car.position.z);
        Wait(5);
        // Placed 81 units ahead, the car must be sent back. If it lands at least 300 behind him
        // and then drives for up to 5 s at 17 units a second, it ends at most 300 - 85 = 215
        // behind, which gives the upper bound of -215.
        Assert.InRange(car.position.x - Him.transform.position.x, -1500f, -300f + 17 * 5);
        NoErrors();
    }

    [Fact]
    public void J24_DebugKeysFreeTheCameraAndMakeHimTalk()
    {
        OpenSaved();
        Transform cam = Camera.main.transform;
        // C frees the camera, and D held for 2 s moves it right to near x = 2.
        Program.Press("C", 0);
        Program.Press("D", 2);
        Assert.InRange(cam.position.x, 2f, 2.05f);
        Program.Press("W", 1);
        Assert.InRange(cam.position.y, 2.6f, 2.65f);
        Program.Press("RightShift", 0);
        Program.Press("RightShift", 0);
        Program.Press("LeftShift", 0);
        Assert.Equal(1.1f, cam.GetComponent<CamMover>().speed, 4);
        Program.Press("L", 0);
        Program.Press("D", 1);
        Wait(2.3);
        Assert.InRange(cam.position.x, 2f + 1.1f + 5.5f, 2.1f + 1.1f + 5.5f);
        Program.Press("C", 0);
        Assert.Equal(1.6f, cam.position.y);
        Assert.Equal(Him.transform.position.x, cam.position.x);

        Program.Press("Z", 0);
        Assert.NotEmpty(Said());
        Wait(3);
        Program.Press("X", 0);
        Assert.Equal("...Now what?", Said());
        Wait(3);
        Assert.Null(Program.Click("Tramp"));
        Assert.NotEmpty(Said());
        NoErrors();
    }

    [Fact]
    public void ClockRollsOverAtMidnightAndPadsHoursAndMinutes()
    {
        OpenSaved();
        // Covers the midnight rollover, a one-digit hour padded (09:05), an hour carried (10:00)
        // and a one-digit minute padded (12:06).
        Assert.Equal("00:00", NextMinute(23, 59));
        Assert.Equal("09:05", NextMinute(9, 4));
        Assert.Equal("10:00", NextMinute(9, 59));
        Assert.Equal("12:06", NextMinute(12, 5));
        Assert.Equal("13:31", NextMinute(13, 30));
        NoErrors();
    }

    [Fact]
    public void ChangesOfNeedsApplyPerksZeroAndOneAndClampToZeroAndHundred()
    {
        OpenSaved();
        Him.happiness = 50;
        Him.changeHappiness(-2);
        Assert.Equal(48, Him.happiness);
        Perks[0] = true;
        Him.changeHappiness(-2);
        Him.changeHappiness(-1);
        Him.changeHappiness(3);
        // With perk 0 on, three changes that sum to zero leave 49, one above 48.
        Assert.Equal(49, Him.happiness);
        Perks[1] = true;
        Him.changeHappiness(3);
        // With perk 1 also on, a gain of 3 raises 49 to 53, one more than asked.
        Assert.Equal(53, Him.happiness);
        Him.changeHappiness(60);
        // Results are held within 0 to 100: 53 + 60 stops at 100, and 100 - 150 stops at 0.
        Assert.Equal(100, Him.happiness);
        Him.changeHappiness(-150);
        Assert.Equal(0, Him.happiness);
        Him.changeHunger(-120);
        Him.changeHygiene(-120);
        Wait(3.1);
        Assert.Equal(0, Him.hunger);
        Assert.Equal(0, Him.hygiene);
        Assert.Equal(0, GameObject.Find("happinessBar").transform.localScale.x);
        Him.changeHunger(130);
        Him.changeHygiene(130);
        Assert.Equal(100, Him.hunger);
        Assert.Equal(100, Him.hygiene);
        NoErrors();
    }

    [Fact]
    public void TicksOfHungerAndHygieneFollowSurvivorSicknessDeodorantAndLowNeedsCostHappiness()
    {
        OpenSaved();
        Perks[(int)GameManager.thePerks.SURVIVOR] = true;
        Him.isSick = true;
        Him.hunger = 56;
        Him.hygiene = 25;
        Tramp.hasDeoderant = false;
        // At time scale 10 each frame moves game time ten times as far. Across the two waits
        // hunger drops 12 each time, hygiene holds at 25 and then falls to 15, and happiness stays
        // 100 and then ends at 96.
        Time.timeScale = 10;
        Wait(4.6);
        Assert.Equal(44, Him.hunger);
        Assert.Equal(25, Him.hygiene);
        Assert.Equal(100, Him.happiness);
        Wait(4.5);
        Assert.Equal(32, Him.hunger);
        Assert.Equal(15, Him.hygiene);
        Assert.Equal(96, Him.happiness);
        NoErrors();
    }

    [Fact]
    public void WalkSpeedGrowsWithHappinessAndPerksFourOrFiveAndWalkingCostsHungerAndAsksForPerks()
    {
        OpenSaved();
        // Each row gives perk 4, perk 5 and the extra distance over 1.7 units for one second held
        // right at happiness 50: none +0, perk 4 +0.25, both +0.4, perk 5 alone +0.4.
        foreach (float[] c in new[] { new[] { 0f, 0f, 0f }, new[] { 1f, 0f, 0.25f }, new[] { 1f, 1f, 0.4f }, new[] { 0f, 1f, 0.4f } })
        {
            Perks[4] = c[0] > 0;
            Perks[5] = c[1] > 0;
            Him.happiness = 50;
            float x = Him.transform.position.x;
            Engine.Key(KeyCode.RightArrow, true);
            Wait(1);
            Engine.Key(KeyCode.RightArrow, false);
            Assert.InRange(Him.transform.position.x - x, 1.7f + c[2] - 0.01f, 1.7f + c[2] + 0.01f);
            Wait(1);
        }
        Perks[4] = Perks[5] = false;
        // Private counters set directly, so that a 0.2 s walk must both cost hunger, down to 97,
        // and put TRAVELLER in the awarded list.
        SetField(Him, "walkCount", 55);
        SetField(Him, "moveHungerTimer", 1.745f);
        Program.Press("RightArrow", 0.2f);
        Assert.Equal(97, Him.hunger);
        Assert.Contains(GameManager.thePerks.TRAVELLER, Field<System.Collections.Generic.List<GameManager.thePerks>>(GameManager.theGameManager, "awardedPerkList"));
        Wait(2.5);
        Assert.True(Perks[(int)GameManager.thePerks.EXPLORER]);
        Assert.StartsWith("'Explorer' perk awarded!", TextOf("WarningText"));
        NoErrors();
    }

    [Fact]
    public void DawnTurnsTheSunSixFiftyEightEndsADaySevenResetsBinsAndSicknessAndLampsStayOutAtHalfPastSeven()
    {
        OpenSaved();
        Light sun = GameObject.Find("Sun").GetComponent<Light>();
        Assert.Equal("06:00", NextMinute(5, 59));
        // 8.05 s after the 06:00 tick the sun's local y rotation must be near 270; 2 s later its
        // colour equals dawnColour exactly.
        Wait(8.05);
        Assert.InRange(sun.transform.localEulerAngles.y, 269.9f, 271f);
        Wait(2);
        Assert.Equal(TimeManager.theTimeManager.dawnColour, sun.color);

        Trash bin = Object.FindObjectOfType<Trash>();
        // Marks a bin used on both flags and makes him sick for 2 days, for the 07:00 reset to
        // clear.
        bin.used = bin.theInteractable.used = true;
        Him.isSick = true;
        Him.sickDays = 2;
        Assert.Equal("06:58", NextMinute(6, 57));
        Assert.Equal(1, GameManager.theGameManager.dayCount);
        Assert.Equal("07:00", NextMinute(6, 59));
        Assert.False(bin.used || bin.theInteractable.used);
        Assert.False(Him.isSick);
        Assert.Equal(0, Him.sickDays);

        Assert.Equal("07:30", NextMinute(7, 29));
        Wait(1);
        LampsAre(false);
        NoErrors();
    }

    [Fact]
    public void AStormBuildsUpMayThunderAndDiesDown()
    {
        PlayerPrefs.SetInt("theSeed", 6);
        OpenSaved();
        TimeManager time = TimeManager.theTimeManager;
        // Restarts rainWait with rainTimer zeroed, so one frame later rain is already falling at a
        // rate of 30.
        time.StopCoroutine("rainWait");
        SetField(time, "rainTimer", 0f);
        time.StartCoroutine("rainWait");
        Engine.Frame();
        Assert.Equal(30, time.rainParticles1.emissionRate);
        Wait(12.1);
        Assert.True(TimeManager.isRaining);
        Assert.Equal(120, time.rainParticles1.emissionRate);
        Assert.Equal(12, time.rainParticles2.emissionRate);
        Assert.InRange(time.GetComponent<AudioSource>().volume, 0.15f, 0.25f);
        Time.timeScale = 10;
        float most = 0;
        // Runs up to 900 frames at time scale 10, 150 s of game time, while it rains, keeping the
        // heaviest rate seen; it must peak at exactly 900 and thunder must have played.
        for (int i = 0; i < 900 && TimeManager.isRaining; i++)
        {
            Engine.Frame();
            most = System.Math.Max(most, time.rainParticles1.emissionRate);
        }
        Assert.Equal(900, most);
        Assert.Contains(Engine.Heard, h => h.Clip.name == "thunderClip");
        Wait(0.5);
        Assert.Equal(0, time.rainParticles1.emissionRate);
        Assert.Equal(0, time.rainParticles2.emissionRate);
        Assert.Equal(0, time.GetComponent<AudioSource>().volume);
        NoErrors();
    }
}
