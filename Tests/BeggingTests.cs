/*
 * Tests the street scene through the shared GameTest base: each test opens a saved game, places or
 * finds passers-by, moves the mouse or clicks, advances time with Wait, and then asserts on the
 * tramp's cash, happiness, hunger and flags. Two helpers are shared by several tests. Reply polls
 * for a passer-by's speech bubble while time passes, and OpenJobs walks him to a job building and
 * clicks it. Private state is read and set by field name through Field and SetField, so those
 * names must match the game's fields. Every test ends with NoErrors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Scene 1: begging (J7), the jobs board and papers (J11), busking (J12) and perks (J17).</summary>
public class BeggingTests : GameTest
{
    /// <summary>
    /// Passes the seed and 3.5 on to OpenSaved; only the choice-exchange test passes a seed other
    /// than 0.
    /// </summary>
    static void Street(int seed = 0) { OpenSaved(seed, 3.5f); }

    /// <summary>Runs S seconds; the last text a passer-by said in a bubble, or null.</summary>
    static string Reply(double seconds)
    {
        string said = null;
        // Polls in 0.1 s steps, so Reply(5) makes about 50 waits. A later bubble overwrites an
        // earlier one, so only the last text seen is returned.
        for (double t = 0; t < seconds; t += 0.1)
        {
            Wait(0.1);
            // Only bubbles flagged isWhite with non-empty text count; if several show at once,
            // FirstOrDefault picks one of them.
            MessageBubble b = Object.FindObjectsOfType<MessageBubble>().FirstOrDefault(m => m.isWhite && m.theText.text != "");
            if (b != null) said = b.theText.text;
        }
        return said;
    }

    /// <summary>
    /// At generosity 100 with money 2, the passer-by pays all 2, and happiness goes from 50 to 51.
    /// </summary>
    [Fact]
    public void AGenerousPasserByClickedRepliesAndPays()
    {
        Street();
        Person p = Passerby(100);
        p.money = 2;
        Tramp.theTramp.happiness = 50;
        float cash = Tramp.cashAmount;
        Engine.MousePosition = Camera.main.WorldToScreenPoint(p.transform.position);
        // One frame lets the hover code run before the cursor texture and the emission highlight
        // are read.
        Engine.Frame();
        Assert.Equal("mouseTextureBeg", Engine.CursorTexture.name);
        Assert.Equal(new Color(0.2f, 0.2f, 0.2f, 1), p.GetComponent<Renderer>().material.GetColor("_EmissionColor"));
        ClickOn(p);
        Assert.NotNull(Reply(5));
        Assert.Equal(cash + 2, Tramp.cashAmount, 3);
        Assert.Equal(51, Tramp.theTramp.happiness);
        // His BoxCollider is off after he pays, so clicks no longer hit him.
        Assert.False(p.GetComponent<BoxCollider>().enabled);
        NoErrors();
    }

    [Fact]
    public void GenerosityBandsAndPerkBonuses()
    {
        Street();
        Tramp.theTramp.happiness = 50;
        // generosity → money paid (of money 2), talks after, and whether he is answered
        var bands = new[] { (1f, 0f, 3, true), (30f, 0f, 1, false), (60f, 0f, 3, true), (85f, 2 / 2.64f, 1, true), (95f, 2 / 1.56f, 3, true), (97f, 2f, 3, true) };
        foreach (var (generosity, paid, talks, answered) in bands)
        {
            Person p = Passerby(generosity);
            p.money = 2;
            float cash = Tramp.cashAmount, happiness = Tramp.theTramp.happiness;
            ClickOn(p);
            string reply = Reply(5);
            Assert.Equal(answered, reply != null);
            // A single ask leaves generosity where Passerby set it; only the second ask at 85
            // changes it.
            Assert.Equal(generosity, Field<float>(p, "generosity"));
            Assert.Equal(talks, Field<int>(p, "talkCount"));
            Assert.Equal(cash + paid, Tramp.cashAmount, 3);
            float mood = Tramp.theTramp.happiness - happiness;
            // Below generosity 2, happiness falls by 1 to 2. Otherwise it rises by 1 when he pays
            // and stays the same when he doesn't. For example, 1 gives a mood between -2 and -1,
            // and 60 gives 0.
            Assert.True(generosity < 2 ? mood <= -1 && mood >= -2 : mood == (paid > 0 ? 1 : 0), generosity + ": " + mood);
            if (generosity == 85)
            {
                // asked again: the second ask costs 10 (or, 2 in 9, gains 5)
                Beside(p);
                ClickOn(p);
                Reply(5);
                Assert.Contains(Field<float>(p, "generosity"), new[] { 75f, 90f });
            }
        }

        // Start: a random 0-94, plus hygiene / 20 (or 5 with IDENTIFIED; 10 in all at hygiene 25 or less), plus 5 a clothing perk
        GameObject prefab = Find<PedestrianManager>().person1;
        // Makes perkCollection hold exactly the listed perks, turning every other entry off. It
        // then spawns the prefab and runs one frame so the new person sets its generosity, and
        // reads that value back.
        float Generosity(float hygiene, params GameManager.thePerks[] perks)
        {
            Tramp.theTramp.hygiene = hygiene;
            bool[] owned = GameManager.theGameManager.perkCollection;
            for (int i = 0; i < owned.Length; i++) owned[i] = perks.Contains((GameManager.thePerks)i);
            // The fixed seed gives every call the same random part, so any difference between
            // results comes only from hygiene and perks.
            Random.InitState(11);
            GameObject go = Object.Instantiate(prefab);
            Engine.Frame();
            Object.Destroy(go);
            return Field<float>(go.GetComponent<Person>(), "generosity");
        }
        // With a random part r, at60 is r + 60/20 = r + 3. With IDENTIFIED it becomes r + 5, which
        // is at60 + 2.
        float at60 = Generosity(60);
        Assert.Equal(at60 + 2, Generosity(60, GameManager.thePerks.IDENTIFIED));
        // At hygiene 20 without IDENTIFIED, the result is a flat 10 whatever r is. With
        // IDENTIFIED, the same hygiene gives r + 5 again.
        Assert.Equal(10, Generosity(20));
        Assert.Equal(at60 + 2, Generosity(20, GameManager.thePerks.IDENTIFIED));
        // The five clothing perks add 5 each, for 25 in all.
        Assert.Equal(at60 + 25, Generosity(60, GameManager.thePerks.BASIC_CLOTHING, GameManager.thePerks.CLEAN_CLOTHING,
            GameManager.thePerks.NICE_CLOTHING, GameManager.thePerks.PRESENTABLE, GameManager.thePerks.DPRESENTABLE));
        NoErrors();
    }

    [Fact]
    public void APasserByWhoWalksOutOfReachEndsTheTalkSoHeCanMoveAgain()
    {
        Street();
        Person p = Passerby(60);
        // Pushes him 8 units ahead in the direction he faces, so he walks out of reach before the
        // talk can go on.
        p.transform.position += new Vector3(p.facingRight ? 8 : -8, 0, 0);
        ClickOn(p);
        Wait(15);
        // UnityEngine.Object's == reports a destroyed object as null, so this checks that he was
        // removed.
        Assert.True(p == null);
        Assert.False(Person.talkInitiated);
        float x = Tramp.theTramp.transform.position.x - 3;
        // Walking 3 units to the left and ending within 0.3 of that spot shows that the tramp can
        // move again.
        Program.ClickAt(x, -1);
        Wait(4);
        Assert.InRange(Tramp.theTramp.transform.position.x, x - 0.3f, x + 0.3f);
        NoErrors();
    }

    [Fact]
    public void AfterMoreThanThreeBegsAChoiceExchangePaysOnYes()
    {
        Street(4);
        Person p = null;
        // a choice exchange of this type and line set, with the yes bubble clicked once it shows
        void Exchange(ChoiceBubbles.choiceTypes type, int r)
        {
            ChoiceBubbles choice = null;
            // Begs new passers-by until a choice appears, giving up after 30 tries. ChoiceCount is
            // set to 4 before every try so that each ask counts as more than three.
            for (int i = 0; i < 30 && choice == null; i++)
            {
                Person.ChoiceCount = 4;
                p = Passerby(60);
                p.money = 10;
                ClickOn(p);
                Wait(5);
                choice = Find<ChoiceBubbles>();
            }
            Assert.NotNull(choice);
            // Showing a choice resets the count to 0.
            Assert.Equal(0, Person.ChoiceCount);
            // Overwriting the choice's type and r fixes which exchange and which line set the yes
            // answer resolves.
            SetField(choice, "theChoiceType", type);
            SetField(choice, "r", r);
            MessageBubble yes = Object.FindObjectsOfType<MessageBubble>().Single(b => b.isYes);
            while (yes.theText.text == "") Wait(0.1);
            ClickOn(yes);
            Wait(4.5);
        }
        Tramp.theTramp.hunger = 50;
        Exchange(ChoiceBubbles.choiceTypes.CHOICE_FOOD, 9);
        // A food choice with r 9 takes hunger from 50 to 58. After it, the choice is gone, the
        // talk flag is cleared and the passer-by walks on.
        Assert.Equal(58, Tramp.theTramp.hunger);
        Assert.Null(Find<ChoiceBubbles>());
        Assert.True(Tramp.theTramp.canMove);
        Assert.False(Person.talkInitiated);
        Assert.Equal(Person.PersonStates.STATE_WALKING, p.currentState);

        // a why exchange's yes pays once: 0.3 to 0.6 of the passer-by's 10
        float cash = Tramp.cashAmount;
        Exchange(ChoiceBubbles.choiceTypes.CHOICE_WHY, 0);
        // He had money 10, so a pay of 0.3 to 0.6 of it is 3 to 6.
        Assert.InRange(Tramp.cashAmount - cash, 3f, 6f);
        NoErrors();
    }

    /// <summary>Sets him by the nearest job building and clicks it, as a player would.</summary>
    static JobsMenu OpenJobs()
    {
        // Picks the job building nearest x = 0; First throws if there is none.
        Building b = Object.FindObjectsOfType<Building>().Where(x => x.theTypes.Contains(Building.buildingTypes.JOB))
            .OrderBy(x => System.Math.Abs(x.transform.position.x)).First();
        // theColliders is indexed in step with theTypes, so the JOB entry's position gives that
        // collider. Its center is added to the building's x.
        float x = b.transform.position.x + b.theColliders[System.Array.IndexOf(b.theTypes, Building.buildingTypes.JOB)].center.x;
        Tramp.theTramp.transform.position = new Vector3(x, Tramp.theTramp.transform.position.y, Tramp.theTramp.transform.position.z);
        Engine.Frame();
        Program.ClickAt(x, 0.4f);
        Wait(1.6);
        Assert.True(JobsMenu.isShowing);
        return Find<JobsMenu>();
    }

    [Fact]
    public void ApplyThenNextDayBuyAPaperAndQuit()
    {
        Street();
        JobsMenu jobs = OpenJobs();
        // Program.Button returns null when the click goes through and a message otherwise, so each
        // Assert.Null here is a successful press.
        Assert.Null(Program.Button("Apply"));
        Assert.Equal("Your last application is in progress. Come back tomorrow.", TextOf("JobText"));
        Assert.Null(Program.Button("JobsLeave"));
        Wait(1.5);
        // Moving to day 1 with a success chance of 100 makes the pending application succeed once
        // it is resolved.
        GameManager.theGameManager.dayCount = 1;
        SetField(jobs, "jobSuccessChance", 100);
        OpenJobs();
        // closed during the reveal, the application is resolved on the next opening
        Assert.Null(Program.Button("JobsLeave"));
        Wait(1.5);
        // The application resolves on this opening, and 4.5 s later he has the job.
        OpenJobs();
        Wait(4.5);
        Assert.True(Tramp.hasJob);
        Assert.Equal("BUY PAPER $0.5", TextOf("ApplyText"));
        float cash = Tramp.cashAmount;
        Assert.Null(Program.Button("Apply"));
        Assert.Equal(1, Tramp.dailyIssueCount);
        Assert.Equal(cash - 0.5f, Tramp.cashAmount, 3);
        Tramp.cashAmount = 0.4f;
        // Only sounds heard after this count are searched, so an earlier badClip can't pass the
        // check.
        int heard = Engine.Heard.Count;
        // With 0.4 cash against a 0.5 price, the purchase fails: the paper count stays at 1 and
        // badClip plays.
        Assert.Null(Program.Button("Apply"));
        Assert.Equal(1, Tramp.dailyIssueCount);
        Assert.Contains(Engine.Heard.Skip(heard), h => h.Clip.name == "badClip");
        Assert.Null(Program.Button("QuitJob"));
        Assert.False(Tramp.hasJob);
        // Quitting clears the job but leaves applicationsMade at 1.
        Assert.Equal(1, GameManager.theGameManager.applicationsMade);
        Wait(1.5);
        OpenJobs();
        Assert.Equal("APPLY", TextOf("ApplyText"));
        NoErrors();
    }

    [Fact]
    public void PapersSellAtOneFiftyOrOneSeventyFiveWithCanToTheGenerous()
    {
        Street();
        Tramp.dailyIssueCount = 3;
        Assert.Null(Program.Button("MenuButton"));
        Wait(1.5);
        Assert.Equal("3", TextOf("Item_PAPERSMark"));
        Assert.Null(Program.Button("Item_PAPERS"));
        Assert.True(Tramp.theTramp.isSellingPapers);
        Wait(2);
        // Each tuple is (generosity, CAN perk, pay). 81 pays 1.5 and takes a paper, 80 pays
        // nothing and keeps it, and 90 with CAN pays 1.75.
        foreach (var (generosity, can, paid) in new[] { (81f, false, 1.5f), (80f, false, 0f), (90f, true, 1.75f) })
        {
            GameManager.theGameManager.perkCollection[(int)GameManager.thePerks.CAN] = can;
            int papers = Tramp.dailyIssueCount;
            float cash = Tramp.cashAmount;
            ClickOn(Passerby(generosity));
            Wait(5);
            Assert.Equal(cash + paid, Tramp.cashAmount, 3);
            // A paper is used up only when the passer-by pays.
            Assert.Equal(paid > 0 ? papers - 1 : papers, Tramp.dailyIssueCount);
            Assert.Equal("Papers left: " + Tramp.dailyIssueCount, TextOf("PapersText"));
        }
        NoErrors();
    }

    [Fact]
    public void SellingTheLastPaperStopsSelling()
    {
        Street();
        Tramp.dailyIssueCount = 2;
        Tramp.theTramp.startSellingPapers();
        // Each generosity-90 sale takes one paper. The counter text goes 1, 0, and selling turns
        // off after the second sale.
        for (int sold = 1; sold <= 2; sold++)
        {
            Assert.True(Tramp.theTramp.isSellingPapers);
            ClickOn(Passerby(90));
            Wait(5);
            Assert.Equal("Papers left: " + (2 - sold), TextOf("PapersText"));
        }
        Assert.False(Tramp.theTramp.isSellingPapers);
        NoErrors();
    }

    [Fact]
    public void NotesHitUntilAPayOutRaiseTheMultiplierAndStopEndsIt()
    {
        // Set before the scene opens, so the guitar item is there in the pause menu.
        Tramp.hasGuitar = true;
        Street();
        Assert.Null(Program.Button("MenuButton"));
        Wait(1.5);
        Assert.Null(Program.Button("Item_GUITAR"));
        Assert.True(Tramp.isBusking);
        float cash = Tramp.cashAmount;
        // Clicks a note every 0.1 s, up to 600 times, and stops at the first change in cash.
        for (int i = 0; i < 600 && Tramp.cashAmount == cash; i++)
        {
            Program.Click("Note");
            Wait(0.1);
        }
        Assert.True(Tramp.cashAmount > cash);
        // The first payout leaves the multiplier at 2.
        Assert.Equal("Multiplier: X2", TextOf("BuskingMultiText"));
        Assert.Null(Program.Button("StopBusking"));
        Assert.False(Tramp.isBusking);
        Assert.True(Tramp.theTramp.canMove);
        Wait(1.5);
        // After stopping, no MusicNote objects are left once 1.5 s have passed.
        Assert.Empty(Object.FindObjectsOfType<MusicNote>());
        NoErrors();
    }

    [Fact]
    public void BuskingPaysPastOneHundredCapsTheMultiplierAtFourAndPerformerAddsFive()
    {
        Street();
        Tramp t = Tramp.theTramp;
        int Hits(int most)
        {
            float cash = Tramp.cashAmount;
            // Returns how many hits of 4 it took to move cash, or -1 if none did within the limit.
            for (int n = 1; n <= most; n++) { t.changebusking(4); if (Tramp.cashAmount != cash) return n; }
            return -1;
        }
        // 25 hits make exactly 100 and pay nothing; the 26th makes 104 and pays, so a payout needs
        // more than 100.
        Assert.Equal(26, Hits(30));
        Assert.Equal(2, Field<int>(t, "buskingMultiplier"));
        for (int round = 3; round <= 6; round++)
        {
            float cash = Tramp.cashAmount;
            // Taking 26 hits again every round shows the score starts again from 0 after each
            // payout.
            Assert.Equal(26, Hits(30));
            // The multiplier rises by one per payout and stops at 4: rounds 3 to 6 give 3, 4, 4,
            // 4. Each pay lies between 0.1 and 0.2 times it, so at 4 it is 0.4 to 0.8.
            int multi = System.Math.Min(round, 4);
            Assert.Equal(multi, Field<int>(t, "buskingMultiplier"));
            Assert.InRange(Tramp.cashAmount - cash, 0.1f * multi - 1e-4f, 0.2f * multi + 1e-4f);
        }
        Assert.Equal("Multiplier: X4", t.buskingMultiText.text);
        t.changebusking(4);
        // A miss sets both the score and the multiplier back to their starting values.
        t.noteMissed();
        Assert.Equal(0, Field<int>(t, "buskingScore"));
        Assert.Equal(1, Field<int>(t, "buskingMultiplier"));
        GameManager.theGameManager.perkCollection[22] = true;
        // With perk entry 22 owned, 12 hits pay: 11 × 9 = 99 doesn't pass 100, and 12 × 9 = 108
        // does, so each hit counts 9.
        Assert.Equal(12, Hits(30));
        NoErrors();
    }

    [Fact]
    public void AnAwardShowsItsTextThenTheOwnedPerkInThePauseMenu()
    {
        Street();
        GameManager.theGameManager.AwardPerk(GameManager.thePerks.EXPLORER);
        Wait(2.5);
        Assert.Equal("'Explorer' perk awarded! Check your inventory.", TextOf("WarningText"));
        // This test pairs EXPLORER with entry 4 of perkCollection.
        Assert.True(GameManager.theGameManager.perkCollection[4]);
        Assert.Null(Program.Button("MenuButton"));
        Wait(0.01);
        Assert.Null(Program.Hover("Perk_EXPLORER", true));
        Assert.Equal("EXPLORER\nIncreased walk speed", TextOf("PerkInfo"));
        // TRAVELLER isn't owned, so its slot can't be pressed.
        Assert.Equal("button Perk_TRAVELLER is not interactable", Program.Button("Perk_TRAVELLER"));
        NoErrors();
    }

    [Fact]
    public void PerksWaitTheirTurnInOrderByDayAndOwnedOnesAreDropped()
    {
        Street();
        GameManager gm = GameManager.theGameManager;
        // At hour 18 the awards wait: 4 s later, EXPLORER is still not owned.
        TimeManager.hours = 18;
        gm.AwardPerk(GameManager.thePerks.EXPLORER);
        gm.AwardPerk(GameManager.thePerks.TRAVELLER);
        gm.AwardPerk(GameManager.thePerks.BEGGAR);
        Wait(4);
        Assert.False(gm.perkCollection[4]);
        TimeManager.hours = 9;
        string shown = "";
        for (int i = 0; i < 120; i++)
        {
            Wait(0.5);
            string text = TextOf("WarningText");
            // A text is added only when it differs from the one added last, so the same message
            // read over several polls counts once.
            if (text.Length > 0 && !shown.EndsWith(text)) shown += text;
        }
        // The messages show one at a time, in the order the perks were awarded.
        Assert.Equal("'Explorer' perk awarded! Check your inventory.'Traveller' perk awarded! Check your inventory."
            + "'Beggar' perk awarded! Check your inventory.", shown);
        Assert.True(gm.perkCollection[5] && gm.perkCollection[12]);
        // Awarding a perk that is already owned is dropped: nothing waits and the list stays
        // empty.
        gm.AwardPerk(GameManager.thePerks.TRAVELLER);
        Wait(3);
        Assert.False(Field<bool>(gm, "waitingToAwardPerk"));
        Assert.Empty(Field<System.Collections.IList>(gm, "awardedPerkList"));
        NoErrors();
    }
}
