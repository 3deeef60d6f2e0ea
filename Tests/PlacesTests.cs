/*
 * Scene 1 tests of shops, shelter, clinic, bins, bench and fountain. Most open the saved street on
 * seed 46, so roles and positions repeat. They find a place by its role or as the nearest
 * instance, move him beside it with Near, then click as a player would and wait for the menu. The
 * other tests open scene 1 without waiting and call menu methods directly, such as updateShopList,
 * restButton, buy and yesButton. Those methods are reached on components found even while hidden,
 * for rules that need exact prices or many trials. PopUp and Odds seed Random at set points so
 * pop-up contents and rolls repeat.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Role = Building.buildingTypes;

/// <summary>Scene 1: the shop, shelter, clinic, bins, bench and fountain (J8-J10, J13-J15).</summary>
public class PlacesTests : GameTest
{
    /// <summary>
    /// Read again on each use, so they always follow the current singleton instances.
    /// </summary>
    static Tramp T { get { return Tramp.theTramp; } }
    static GameManager GM { get { return GameManager.theGameManager; } }

    static void OpenStreet() { OpenSaved(46); }

    /// <summary>Puts the tramp 2 units left of x (the camera follows) and returns x.</summary>
    static float Near(float x)
    {
        // The y and z values are where he stands on the street. A tenth of a second runs a few
        // frames before any click.
        T.transform.position = new Vector3(x - 2, -1.04f, 2.5f);
        Wait(0.1);
        return x;
    }

    /// <summary>The collider centre x of the nearest building of that role.</summary>
    static float RoleX(Role role)
    {
        // Each Building has three slots, and a door's x is the building's x plus that slot's
        // collider centre; for example, a building at 10 with a centre of -3 gives 7. Ordering by
        // absolute value picks the door nearest x = 0.
        return Object.FindObjectsOfType<Building>().SelectMany(b => Enumerable.Range(0, 3)
            .Where(i => b.theTypes[i] == role).Select(i => b.transform.position.x + b.theColliders[i].center.x))
            .OrderBy(System.Math.Abs).First();
    }

    static T Nearest<T>() where T : Component
    {
        // Nearest to x = 0, as RoleX does for doors.
        return Object.FindObjectsOfType<T>().OrderBy(o => System.Math.Abs(o.transform.position.x)).First();
    }

    /// <summary>Walks to the role's door, clicked as a player would; its menu has faded in by the end.</summary>
    static float Visit(Role role)
    {
        float x = Near(RoleX(role));
        // y 0.4 lands on the building rather than on the street, where clicks at y -1 only walk
        // him.
        Program.ClickAt(x, 0.4f);
        Wait(4);
        return x;
    }

    /// <summary>A menu, shown or hidden.</summary>
    static T Menu<T>() where T : Component
    {
        // First throws if the scene holds no such component.
        return Engine.Objects.Select(g => g.GetComponent<T>()).First(c => c != null);
    }

    /// <summary>Runs frames until a pop-up is made, then seeds Random just before its Start.</summary>
    static PopUpMessage PopUp(int seed)
    {
        // Gives up after 300 frames. If no pop-up appeared, the method returns null and the
        // caller's assertion fails.
        for (int i = 0; i < 300 && Find<PopUpMessage>() == null; i++) Engine.Frame();
        Random.InitState(seed);
        Engine.Frame();
        return Find<PopUpMessage>();
    }

    [Fact]
    public void ShopMenuSlidesInAndSellsAListedItem()
    {
        OpenStreet();
        float x = RoleX(Role.SHOP);
        Near(x);
        Program.ClickAt(x, 0.4f);
        // The cursor becomes the shop texture as soon as the door is clicked, before he gets
        // there.
        Assert.Equal("shopTexture", Engine.CursorTexture.name);
        Wait(6);
        BuildingMenu menu = Find<BuildingMenu>();
        Assert.True(BuildingMenu.isShowing);
        // After six seconds he stands within 0.25 of the door, and the panel has slid to about
        // -220.
        Assert.InRange(T.transform.position.x, x - 0.25f, x + 0.25f);
        Assert.InRange(menu.thePanel.localPosition.x, -221f, -219f);

        Tramp.cashAmount = 30;
        T.hunger = 50;
        // The price is taken from the text after '$'. A label ending in $2.5 gives 2.5, so 30 cash
        // should become 27.5 to three decimals.
        float price = float.Parse(TextOf("Item1").Split('$')[1]);
        Assert.Null(Program.Button("BuyItem1"));
        Assert.Equal(30 - price, Tramp.cashAmount, 3);
        Assert.True(T.hunger > 50);

        Tramp.cashAmount = 0.5f;
        // With only 0.5 cash the third item is not bought, and the cash stays the same.
        Program.Button("BuyItem3");
        Assert.Equal(0.5f, Tramp.cashAmount);
        Assert.Null(Program.Button("ShopLeave"));
        Wait(2);
        Assert.False(BuildingMenu.isShowing);
        Assert.False(menu.gameObject.activeInHierarchy);
        NoErrors();
    }

    [Fact]
    public void ADoorOrBinClickedThenAWalkPastItOpensNothing()
    {
        OpenStreet();
        float x = Near(RoleX(Role.SHOP));
        Program.ClickAt(x, 0.4f);
        // A second click before he reaches the door replaces the target, so walking past it opens
        // no menu. The bin below is checked the same way.
        Program.ClickAt(x + 4, -1);
        Wait(6);
        Assert.True(T.transform.position.x > x + 3);
        Assert.False(BuildingMenu.isShowing);

        Trash bin = Nearest<Trash>();
        Near(bin.transform.position.x - 2);
        ClickOn(bin);
        Program.ClickAt(bin.transform.position.x + 4, -1);
        Wait(6);
        Assert.True(T.transform.position.x > bin.transform.position.x + 3);
        Assert.Null(Find<PopUpMessage>());
        NoErrors();
    }

    [Fact]
    public void ShelterRestBeforeCurfewIsAFastNightThatEndsAtSeven()
    {
        OpenStreet();
        // At 19:00 it is before the 20:00 curfew shown in ShelterText.
        TimeManager.hours = 19;
        T.hunger = 50;
        Visit(Role.SHELTER);
        Assert.StartsWith("Curfew: 20:00", TextOf("ShelterText"));
        Assert.Null(Program.Button("Rest"));
        // Resting adds 10 hunger (50 to 60) and runs time fifty times faster. At 7:00 time returns
        // to normal and he leaves the shelter.
        Assert.Equal(60, T.hunger);
        Assert.Equal(50, Time.timeScale);
        Assert.True(T.isInShelter);

        TimeManager.hours = 6;
        TimeManager.minutes = 59;
        Wait(2.5);
        Assert.Equal(1, Time.timeScale);
        Assert.False(ShelterMenu.isShowing);
        Assert.False(T.isInShelter);
        NoErrors();
    }

    [Fact]
    public void ClinicCuresASicknessForItsPrice()
    {
        OpenStreet();
        T.isSick = true;
        Visit(Role.CLINIC);
        Assert.Null(Program.Button("Cure"));
        Assert.False(T.isSick);
        // A cure leaves him with no cash. The direct clinic test below shows a price of 5.
        Assert.Equal(0, Tramp.cashAmount);
        NoErrors();
    }

    [Fact]
    public void EatingFoodFoundInABinFeedsHimAndTheBinStaysUsed()
    {
        OpenStreet();
        Trash bin = Nearest<Trash>();
        // He stands 1 past the bin. Program.Click finds the object by name, and mouseIsOn confirms
        // the bin's interactable got the pointer.
        Near(bin.transform.position.x + 1);
        T.hunger = 50;
        Program.Click("Trash");
        Assert.Equal("cursoritem", Engine.CursorTexture.name);
        Assert.True(Field<bool>(bin.theInteractable, "mouseIsOn"));
        // Seed 2 gives a find with food, so the Yes button is active. Eating it takes hunger from
        // 50 to 65.
        PopUpMessage popUp = PopUp(2);
        Assert.Equal("TRASH", popUp.titleText.text);
        Assert.True(popUp.yesButtonObject.activeSelf);
        Wait(0.5);
        Assert.Null(Program.Click("Yes"));
        Assert.Equal(65, T.hunger);
        Wait(1.5);
        Assert.Equal(1, Time.timeScale);
        Assert.True(T.canMove);
        Assert.Null(Find<PopUpMessage>());

        // A used bin opens no pop-up when clicked again.
        Assert.True(bin.used);
        Program.Click("Trash");
        Wait(1);
        Assert.Null(Find<PopUpMessage>());
        NoErrors();
    }

    [Fact]
    public void SleepingOnABenchRunsTimeFastUntilSeven()
    {
        OpenStreet();
        float x = Nearest<Bench>().transform.position.x;
        // Near puts him at x - 1. After Yes he is moved onto the bench at x itself, and time runs
        // fifty times faster.
        Near(x + 1);
        Program.Click("Bench");
        Assert.Equal("BENCH", PopUp(1).titleText.text);
        Vector3 stood = T.transform.position;
        Wait(0.5);
        Program.Click("Yes");
        Wait(0.5);
        Assert.True(T.isOnBench);
        Assert.Equal(x, T.transform.position.x);
        Assert.Equal(50, Time.timeScale);

        TimeManager.hours = 6;
        TimeManager.minutes = 59;
        Wait(0.5);
        Assert.False(T.isOnBench);
        // At 7:00 he gets up and is put back exactly where he stood before.
        Assert.Equal(stood, T.transform.position);
        NoErrors();
    }

    [Fact]
    public void WashingAtAFountainFillsHygiene()
    {
        OpenStreet();
        Near(Nearest<Fountain>().transform.position.x);
        T.hygiene = 40;
        Program.Click("Fountain");
        // Halfway through, he cannot move and hygiene is still 40. By three seconds it is 100 and
        // he can move again.
        Wait(1.5);
        Assert.False(T.canMove);
        Assert.Equal(40, T.hygiene);
        Wait(1.5);
        Assert.True(T.canMove);
        Assert.Equal(100, T.hygiene);
        NoErrors();
    }

    [Fact]
    public void ShopSlotsAreNeverEqual()
    {
        Engine.Open(1);
        BuildingMenu menu = Menu<BuildingMenu>();
        // 400 refills: 200 seeds each without and with a dog. The three item types and the three
        // label texts must all differ every time.
        for (int dog = 0; dog < 2; dog++)
            for (int seed = 0; seed < 200; seed++)
            {
                GM.hasDog = dog;
                Random.InitState(seed);
                menu.updateShopList();
                string[] slots = { "item1Type", "item2Type", "item3Type" };
                Assert.Equal(3, slots.Select(s => Field<BuildingMenu.itemTypes>(menu, s)).Distinct().Count());
                Assert.Equal(3, menu.items.Select(t => t.text).Distinct().Count());
            }
    }

    [Fact]
    public void ShelterCurfewAtTwentyUnlessPerkEleven()
    {
        Engine.Open(1);
        ShelterMenu shelter = Menu<ShelterMenu>();
        GameObject canvas = shelter.transform.parent.gameObject;
        Wait(3.5);
        TimeManager.hours = 20;
        // The canvas is switched off and on again later so the menu re-reads the hour and the
        // perks.
        canvas.SetActive(true);
        Assert.Equal("You can't enter the shelter after curfew.", shelter.theText.text);
        Assert.False(shelter.theRestButton.activeSelf);
        shelter.restButton();
        Assert.False(T.isInShelter);
        Assert.Equal(1, Time.timeScale);

        // Perk 11 lifts the curfew. Perk 10 also being set makes rest add 18 hunger (50 to 68)
        // instead of the 10 seen in the shelter test.
        GM.perkCollection[11] = true;
        GM.perkCollection[10] = true;
        T.hunger = 50;
        canvas.SetActive(false);
        canvas.SetActive(true);
        Assert.DoesNotContain("Curfew", shelter.theText.text);
        Assert.True(shelter.theRestButton.activeSelf);
        shelter.restButton();
        Assert.True(T.isInShelter);
        Assert.Equal(68, T.hunger);
    }

    [Fact]
    public void ClinicChargesOnlyForACureItCanPayFor()
    {
        Engine.Open(1);
        ClinicMenu clinic = Menu<ClinicMenu>();
        Tramp.cashAmount = 10;
        // He is not sick, so nothing is bought. At 4.99, just under the price of 5, nothing
        // changes either.
        clinic.buy();
        Assert.Equal(10, Tramp.cashAmount);

        T.isSick = true;
        Tramp.cashAmount = 4.99f;
        clinic.buy();
        Assert.True(T.isSick);
        Assert.Equal(4.99f, Tramp.cashAmount);

        T.isSick = false;
        Tramp.cashAmount = 5;
        GM.perkCollection[(int)GameManager.thePerks.SMOKERS_COUGH] = true;
        // He is not sick but has SMOKERS_COUGH, and 5 cash still buys the cure: the perk is
        // cleared and all 5 is taken.
        clinic.buy();
        Assert.False(GM.perkCollection[(int)GameManager.thePerks.SMOKERS_COUGH]);
        Assert.Equal(0, Tramp.cashAmount);
    }

    /// <summary>Of n bins, how many hold food; of n eaten finds, how many make him sick.</summary>
    static int[] Odds(PopUpMessage popUp, int n)
    {
        int food = 0, sick = 0;
        // trashMessage is private. It is called to re-roll the same pop-up's contents, and an
        // active Yes button counts as a find with food.
        System.Reflection.MethodInfo fill = typeof(PopUpMessage).GetMethod("trashMessage", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        for (int i = 0; i < n; i++)
        {
            fill.Invoke(popUp, null);
            if (popUp.yesButtonObject.activeSelf) food++;
            // x is set to 60 before each press, the value with which the later assertions see food
            // eaten.
            SetField(popUp, "x", 60);
            T.isSick = false;
            popUp.yesButton();
            if (T.isSick) sick++;
        }
        return new[] { food, sick };
    }

    [Fact]
    public void BinFoodAndSicknessOddsWithThePerks()
    {
        OpenStreet();
        // Makes the bin's pop-up directly from its prefab, so yesButton can be pressed many times
        // without walking.
        PopUpMessage popUp = ((GameObject)Object.Instantiate(Find<Trash>().trashMessage)).GetComponent<PopUpMessage>();
        // From 14, the first press awards nothing yet; the second awards STRONG_STOMACH, and the
        // press at 30 awards FORAGER. Setting -10000 keeps later presses far from any award.
        GM.trashUseCount = 14;
        popUp.yesButton();
        Assert.False(Field<bool>(GM, "waitingToAwardPerk"));
        popUp.yesButton();
        Assert.Equal(GameManager.thePerks.STRONG_STOMACH, Field<GameManager.thePerks>(GM, "lastPerkAwarded"));
        GM.trashUseCount = 30;
        popUp.yesButton();
        Assert.Contains(GameManager.thePerks.FORAGER, Field<System.Collections.Generic.List<GameManager.thePerks>>(GM, "awardedPerkList"));
        GM.trashUseCount = -10000;
        Random.InitState(7);
        // With seed 7, 200 tries must give 60 to 100 finds with food and 60 to 100 sick, that is
        // 30 to 50 percent. With STRONG_STOMACH, sickness drops to 35 to 65.
        int[] odds = Odds(popUp, 200);
        Assert.InRange(odds[0], 60, 100);
        Assert.InRange(odds[1], 60, 100);

        GM.perkCollection[(int)GameManager.thePerks.STRONG_STOMACH] = true;
        Assert.InRange(Odds(popUp, 200)[1], 35, 65);

        T.hunger = 0;
        popUp.yesButton();
        // Food from a bin gives 15 hunger, and with FORAGER 25 (15 to 40). With x at 59, the press
        // changes nothing.
        Assert.Equal(15, T.hunger);
        GM.perkCollection[(int)GameManager.thePerks.FORAGER] = true;
        popUp.yesButton();
        Assert.Equal(40, T.hunger);
        SetField(popUp, "x", 59);
        popUp.yesButton();
        Assert.Equal(40, T.hunger);
    }
}
