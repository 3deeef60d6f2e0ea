using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {
    public enum GameStates{
        STATE_LOADING,
        STATE_PLAYING
    };
    //match this enum with the buildings in the resources folder.
    private enum SceneTypes {
        TYPE_HOME,
        TYPE_EMPTY,
        TYPE_SHOP,
        TYPE_SHELTER,
        TYPE_ALLEY,
        TYPE_HOTEL,
        TYPE_JOBS,
        TYPE_CLINIC
    };

    //perk list - I need to update the 'total pits' text in the PerkHandler if I add or remove perks.
    public enum thePerks
    {
        DOG, LOVE, STREETSAVVY, SURVIVOR, EXPLORER, TRAVELLER,
        WORKETHICS, EMPLOYEE, EXPERIENCED, PRO,
        SHELTERED, SHELTER_REG, BEGGAR, M_BEGGAR,
        STRONG_STOMACH, FORAGER, HEALTHY, CIG_ADDICT, ALC_ADDICT,
        CHARISMA, CHARM, AMATEUR, PERFORMER,
        HOME,
        DIABETES, SMOKERS_COUGH, SMART, CAFE_EXPERIENCE, CONSTRUCTION_EXPERIENCE,
        IDENTIFIED, BASIC_CLOTHING, CLEAN_CLOTHING, NICE_CLOTHING, PRESENTABLE, DPRESENTABLE, CAN
    };

    public static GameManager theGameManager;
    public GameStates currentState;
    bool sceneHasLoaded;


    //game variables controlled by the user.
    public GameObject theTramp;
    //save-able values.
    public float cashAmount = 5.0f;
    public float hunger = 100.0f;
    public float happiness = 100.0f;
    public int hasDog;
    public int dogDayCount;
    public int dayCount;
    public bool startLeft;
    public int levelTarget;
    public int isSick;
    //game-related counters - not yet saved.
    public int daysWorked;  //how many days you've worked, for ethics perk.
    public int applicationsMade;    //jobs perk
    public int shelterUseCount;
    public int begCount;
    public int trashUseCount;
    public int cigUseCount;
    public int beerUseCount;

    //scene-generation.
    public GameObject thePartition;
    public GameObject lamp;
    public GameObject trash;
    public GameObject fountain;
    public GameObject bench;
    public GameObject treeForeground;
    public GameObject[] decorations;
    public GameObject[] backgroundBuildings;
    private const int MAX_SCENES = 100;
    public GameObject[] emptyScenes;
    public GameObject[] resScenes;
    private GameObject[] theScenes;

    //perks - saved.
    public Text warningText;
    private List<thePerks> awardedPerkList = new List<thePerks>();
    public bool[] perkCollection;
    private thePerks lastPerkAwarded;
    private bool waitingToAwardPerk;

    //randomness.
    public static int theRandomSeed;
    public static bool isFreshSave;     //differentiate between moving the player over the world, and starting a new world. needed so the player world position moves correctly.
    public static bool movedToNewCity;

    //audio.
    public static float SFXVolume;
    public static float MusicVolume;
    public static float MasterVolume;

    //scene type control - used for generation to stop the same building from appearing all generatoin.
    SceneTypes currentSceneType;

    int saveExists;

    //seasons
    public bool isWinter;

	void Start () {
        if (theGameManager != null){
            // The manager that lived through the load shows its perks on this scene's label.
            theGameManager.warningText = warningText;
            Destroy(this.gameObject);
        } else{
            theGameManager = this;   
            DontDestroyOnLoad(this.gameObject);

            theScenes = new GameObject[MAX_SCENES];
            // A new seed for a new city; loadGame replaces it with the saved seed when a save exists.
            theRandomSeed = Random.Range(int.MinValue, int.MaxValue);

            loadGame();
            createLevelData();
        }
	}

    public void MoveCity()
    {
        // Cleared so createLevelData, which returns early once sceneHasLoaded is set, builds the
        // new city.
        sceneHasLoaded = false;
        // Saved now so that loadGame, on the reload, restores today's stats.
        saveGame();
        StartCoroutine("MoveToNewArea");
    }

    public IEnumerator MoveToNewArea()
    {
        SpriteRenderer theFadeSprite = GameObject.FindGameObjectWithTag("FADER").GetComponent<SpriteRenderer>();

        float t = 0;
        while (t < 1f)
        {
            theFadeSprite.color = Color.Lerp(theFadeSprite.color, Color.black, t);
            yield return null;
            t += Time.deltaTime;
        }

        SceneManager.sceneLoaded += GenerateNewCity;
        SceneManager.LoadScene(1);
    }

    void GenerateNewCity(Scene scene, LoadSceneMode mode)
    {
        movedToNewCity = true;
        theRandomSeed = Random.Range(int.MinValue, int.MaxValue);

        StartCoroutine("NewStartWait");
    }

    IEnumerator NewStartWait()
    {
        // Fresh array so the new city does not place scenes picked for the previous one.
        theScenes = new GameObject[MAX_SCENES];

        // loadGame runs again after the scene reload; with movedToNewCity set it leaves the player
        // position and the new seed alone and only restores stats and perks.
        loadGame();
        createLevelData();

        yield return new WaitForSeconds(0.5f);
        SceneManager.sceneLoaded -= GenerateNewCity;  //you have to immediately unsubscribe, otherwise when you come back to the city it'll reset everything immediately. this would be used if I wanted to go back and forth without the home scene loading though - maybe for a multi-city game.
    }

    public void AwardPerk(thePerks perk)
    {
        // Already-owned perks are dropped before queueing, but the owned flag is only set once the
        // message is shown, so the same perk can be queued twice while waiting.
        if (perkCollection[(int)perk] == true)
        {
            //tramp already has this perk.
            return;
        }
        // While a message is showing, further perks wait in awardedPerkList and PerkCheckWait
        // retries every five seconds.
        if (waitingToAwardPerk == true)     //if a perk is already on display, show the next perk right after, or display if no perks currently up on screen. Solves issues of random timing of perk award popping up.
        {
            awardedPerkList.Add(perk);
            StartCoroutine("PerkCheckWait");
            return;
        }

        lastPerkAwarded = perk;
        StartCoroutine("PerkAwardWait");
    }

    IEnumerator PerkAwardWait()
    {
        waitingToAwardPerk = true;

        // Two-second delay before the check; if the check fails it retries after another two
        // seconds, for as long as the conditions keep failing.
        yield return new WaitForSeconds(2f);

        // Shown only when the player can move, no bubble or conversation is up, and the hour is 7
        // to 17 inclusive.
        if (Tramp.theTramp.canMove && !MessageBubble.isShowing && !Person.someoneIsTalking && TimeManager.hours > 6 && TimeManager.hours < 18)
        {
            string s;

            s = GetPerkAwardText();

            // The perk is marked owned here, at display time, not when AwardPerk was called.
            perkCollection[(int)lastPerkAwarded] = true;

            StartCoroutine(warningTextWait(s));
        }
        else 
        {
            StartCoroutine("PerkAwardWait");
        }
    }

    string GetPerkAwardText()
    {
        // Returned unchanged for any perk value without a case below.
        string theString = "BROKEN PERK";
        switch (lastPerkAwarded)
        {
            case thePerks.DOG:
                theString = "'Dog' perk awarded! Check your inventory.";
                break;
            case thePerks.LOVE:
                theString = "'Love' perk awarded! Check your inventory.";
                break;
            case thePerks.STREETSAVVY:
                theString = "'Street Savvy' perk awarded! Check your inventory.";
                break;
            case thePerks.SURVIVOR:
                theString = "'Survivor' perk awarded! Check your inventory.";
                break;
            case thePerks.EXPLORER:
                theString = "'Explorer' perk awarded! Check your inventory.";
                break;
            case thePerks.TRAVELLER:
                theString = "'Traveller' perk awarded! Check your inventory.";
                break;
            case thePerks.WORKETHICS:
                theString = "'Work Ethics' perk awarded! Check your inventory.";
                break;
            case thePerks.EMPLOYEE:
                theString = "'Employee' perk awarded! Check your inventory.";
                break;
            case thePerks.EXPERIENCED:
                theString = "'Experienced' perk awarded! Check your inventory.";
                break;
            case thePerks.PRO:
                theString = "'Pro' perk awarded! Check your inventory.";
                break;
            case thePerks.SHELTERED:
                theString = "'Sheltered' perk awarded! Check your inventory.";
                break;
            case thePerks.SHELTER_REG:
                theString = "'Shelter Regular' perk awarded! Check your inventory.";
                break;
            case thePerks.BEGGAR:
                theString = "'Beggar' perk awarded! Check your inventory.";
                break;
            case thePerks.M_BEGGAR:
                theString = "'Master Beggar' perk awarded! Check your inventory.";
                break;
            case thePerks.STRONG_STOMACH:
                theString = "'Strong Stomach' perk awarded! Check your inventory.";
                break;
            case thePerks.FORAGER:
                theString = "'Forager' perk awarded! Check your inventory.";
                break;
            case thePerks.HEALTHY:
                theString = "'Healthy' perk awarded! Check your inventory.";
                break;
            case thePerks.CIG_ADDICT:
                theString = "You are now addicted to smoking.";
                break;
            case thePerks.ALC_ADDICT:
                theString = "You are now addicted to alchohol.";
                break;
            case thePerks.CHARISMA:
                theString = "'Charisma' perk awarded! Check your inventory.";
                break;
            case thePerks.CHARM:
                theString = "'Charm' perk awarded! Check your inventory.";
                break;
            case thePerks.AMATEUR:
                theString = "'Amateur' perk awarded! Check your inventory.";
                break;
            case thePerks.PERFORMER:
                theString = "'Performer' perk awarded! Check your inventory.";
                break;
            case thePerks.HOME:
                theString = "'Home' perk awarded! Check your inventory.";
                break;
        }

        return theString;
    }

    void createLevelData()
    {
        //create some walkable buildings to the left and right, with some trash cans and street lamps.
        if(sceneHasLoaded == true)
        { return; }
        sceneHasLoaded = true;
        Random.InitState(theRandomSeed);

        // prevScene is never read afterwards, so nothing here enforces an empty scene between
        // resource scenes.
        SceneTypes prevScene = SceneTypes.TYPE_EMPTY; //make sure there's always one empty scene before each resource scene - no two resources can be next to each other.

        for(int a = 0; a < MAX_SCENES; a++)
        {
            // Random.Range with ints excludes the max, so rand is 1 to 99; 1 to 29 (29 of 99
            // values) pick an empty scene, the rest a resource scene.
            int rand = Random.Range(1, MAX_SCENES);
            if (rand < 30)
            {
                theScenes[a] = emptyScenes[Random.Range(0, emptyScenes.Length)];
            }
            else
            {
                theScenes[a] = resScenes[Random.Range(0, resScenes.Length)];
            }
        }

        //create the first ones directly outside the world entrance scene.
        for (int c = 1; c < 50; c++)
        {
            // Street scenes are spaced 23.4 units apart, e.g. c = 3 sits at x = 70.2.
            Vector3 pos = new Vector3(c * 23.4f, 1.65f, 28.0f);
            Instantiate(theScenes[c], pos, Quaternion.identity);

            //create a background building.
            pos = new Vector3(c * 28, 5.5f, Random.Range(180, 220));

            // Integer Random.Range(0, 2) only ever picks the first two background buildings.
            Instantiate(backgroundBuildings[Random.Range(0, 2)], pos, Quaternion.identity);
        }

        //create the second ones directly outside the world entrance scene, but to the left.
        for(int c = 1; c < 50; c++)
        {
            Vector3 pos = new Vector3(c * 23.4f * -1, 1.65f, 28.0f);
            Instantiate(theScenes[c], pos, Quaternion.identity);

            //create a background building.
            pos = new Vector3(c * 28 * -1, 5.5f, Random.Range(180, 220));

            Instantiate(backgroundBuildings[Random.Range(0, 2)], pos, Quaternion.identity);
        }

        //all scenes right of the cafe scene
        for (int i = 1; i < MAX_SCENES; i++)
        {
            int rand = Random.Range(0, MAX_SCENES);
            Vector3 objPos = new Vector3(i * Random.Range(8, 24), 1.35f, 26f);     //i don't think this will ever be changed. If I do want to have it changed in the future make sure to change it in the Sublevel script so it returns to right spot.

            // rand is 0 to 99: 0-19 nothing, 20-29 trash, 30-32 fountain, 33-39 bench, 40-99 a
            // tree.
            if(rand < 20)
            {
            } else if(rand < 30)
            {
                objPos = new Vector3(i * Random.Range(8, 24), -2.75f, 2.1f);
                Instantiate(trash, objPos, Quaternion.identity);
            } else if(rand < 33)
            {
                objPos = new Vector3(i * Random.Range(8, 24), -2.5f, 2.2f);
                Instantiate(fountain, objPos, Quaternion.identity);
            } else if(rand < 40)
            {
                objPos = new Vector3(i * Random.Range(8, 24), -2.75f, 2.0f);
                Instantiate(bench, objPos, Quaternion.identity);
            } else
            {
                // Trees use a tighter 8 to 12 multiplier and a z near -740, placing them in front
                // of the camera.
                objPos = new Vector3(i * Random.Range(8, 12), Random.Range(-2.3f, -2.0f), Random.Range(-740f, -738.2f));
                Instantiate(treeForeground, objPos, Quaternion.identity);

            }

            // Lamps go on every index divisible by 2 or 3, e.g. x = 40, 60, 80, 120, at 20 units
            // per step.
            if(i % 2 == 0 || i % 3 == 0)
            {
                objPos = new Vector3(i * 20, -1.35f, 2.3f);
                Instantiate(lamp, objPos, Quaternion.identity);
            }
        }

        //all scenes left of the cafe scene.
        for (int i = 1; i < MAX_SCENES; i++)
        {
            int rand = Random.Range(0, MAX_SCENES);
            Vector3 objPos = new Vector3(-i * Random.Range(14, 24), 1.35f, 26f);     //i don't think this will ever be changed. If I do want to have it changed in the future make sure to change it in the Sublevel script so it returns to right spot.

            if (rand < 20)   //no object
            {
            } else if (rand < 30)
            {
                objPos = new Vector3(-i * Random.Range(8, 24), -2.75f, 2.2f);
                Instantiate(trash, objPos, Quaternion.identity);
            } else if(rand < 33)
            {
                objPos = new Vector3(-i * Random.Range(8, 24), -2.5f, 2.15f);
                Instantiate(fountain, objPos, Quaternion.identity);
            } else if(rand < 40)
            {
                objPos = new Vector3(-i * Random.Range(8, 24), -2.75f, 2.0f);
                Instantiate(bench, objPos, Quaternion.identity);
            } else
            {
                objPos = new Vector3(-i * Random.Range(8, 12), Random.Range(-2.3f, -2.0f), Random.Range(-740f, -738.2f)); //short range random so they look closer together.
                Instantiate(treeForeground, objPos, Quaternion.identity);
            }

            if (i % 2 == 0 || i % 3 == 0)
            {
                objPos = new Vector3(-i * 20, -1.35f, 2.3f);
                Instantiate(lamp, objPos, Quaternion.identity);
            }
        }

        //foreground decorations.
        for(int j = 1; j < 200; j++)
        {
            int rand = Random.Range(0, MAX_SCENES);
            Vector3 objPos = new Vector3(j * Random.Range(4, 12), Random.Range(-3, -1), 26);


            // Values 90 to 99 fall through every branch and also place nothing, so decorations
            // appear for 70 of 100 values.
            if(rand < 20)
            {
                continue;
            } else if(rand < 30)
            {
                Instantiate(decorations[0], objPos, Quaternion.identity);
            } else if(rand < 60)
            {
                Instantiate(decorations[1], objPos, Quaternion.identity);
            } else if(rand < 90)
            {
                Instantiate(decorations[2], objPos, Quaternion.identity);
            }
        }

        //foreground decorations left of the cafe scene.
        for(int j = 1; j < 200; j++)
        {
            int rand = Random.Range(0, MAX_SCENES);
            Vector3 objPos = new Vector3(-j * Random.Range(4, 12), Random.Range(-3, -1), 26);


            if (rand < 20)
            {
                continue;
            }
            else if (rand < 30)
            {
                Instantiate(decorations[0], objPos, Quaternion.identity);
            }
            else if (rand < 60)
            {
                Instantiate(decorations[1], objPos, Quaternion.identity);
            }
            else if (rand < 90)
            {
                Instantiate(decorations[2], objPos, Quaternion.identity);
            }
        }

        // Saving right after generation stores the seed so the next load rebuilds this layout.
        saveGame();
    }

    void loadGame()
    {
        saveExists = PlayerPrefs.GetInt("saveExists", 0);
        if (saveExists == 0)
        {
            // Returns before reading any keys, so a first run keeps the inspector defaults and
            // Random stays unseeded.
            isFreshSave = true;
            return;
        } else
        {
            isFreshSave = false;
            // The saved seed makes a saved game rebuild the same city layout each session; a moved
            // city keeps the new seed.
            if (movedToNewCity == false)
            {
                theRandomSeed = PlayerPrefs.GetInt("theSeed", 5000);
            }

            Tramp.theTramp.hunger = PlayerPrefs.GetFloat("hunger", 100.0f);
            Tramp.theTramp.happiness = PlayerPrefs.GetFloat("happiness", 100.0f);
            hasDog = PlayerPrefs.GetInt("hasDog", 0);
            dayCount = PlayerPrefs.GetInt("dayCount", 0);
            Tramp.theTramp.isSick = PlayerPrefs.GetInt("isSick", 0) == 1;
            
            if(PlayerPrefs.GetInt("hasGuitar", 0) == 1)
            {
                Tramp.hasGuitar = true;
            }

            if(PlayerPrefs.GetInt("hasNewClothes", 0) == 1)
            {
                Tramp.hasNewClothes = true;
            }

            Tramp.dailyIssueCount = PlayerPrefs.GetInt("dailyPapers", 0);

            if(PlayerPrefs.GetInt("hasJob", 0) == 1)
            {
                Tramp.hasJob = true;
            }

            // perkCollection is sized in the inspector and must have at least one slot per
            // thePerks value, or AwardPerk indexes past its end.
            for(int i = 0; i < perkCollection.Length; i++)
            {
                // Perks are stored one key per enum index ("PERKS0", "PERKS1", ...), so reordering
                // thePerks shifts which saved perk maps to which entry.
                if(PlayerPrefs.GetInt("PERKS" + i, 0) == 1)
                {
                    perkCollection[i] = true;
                }
            }

            // After a city move the player keeps the position of the new scene instead of jumping
            // to the saved x.
            if (movedToNewCity == false)
            {
                Tramp.theTramp.transform.position = new Vector3(PlayerPrefs.GetFloat("worldPosition", 0.0f), Tramp.theTramp.transform.position.y, Tramp.theTramp.transform.position.z);
            }
      
        }
    }

    public void saveGame()
    {
        PrepareValues();
        PlayerPrefs.SetInt("saveExists", 1);
        PlayerPrefs.SetInt("theSeed", theRandomSeed);

        PlayerPrefs.SetFloat("hunger", hunger);
        PlayerPrefs.SetFloat("happiness", happiness);
        PlayerPrefs.SetInt("hasDog", hasDog);
        PlayerPrefs.SetInt("dayCount", dayCount);
        PlayerPrefs.SetInt("isSick", isSick);

        // Guitar and clothes are never lost, so they are only written as 1; the job and the perks
        // can be lost, so they are written as 0 first.
        if (Tramp.hasGuitar)
        {
            PlayerPrefs.SetInt("hasGuitar", 1);
        }

        if (Tramp.hasNewClothes)
        {
            PlayerPrefs.SetInt("hasNewClothes", 1);
        }

        PlayerPrefs.SetInt("dailyPapers", Tramp.dailyIssueCount);

        PlayerPrefs.SetInt("hasJob", 0);
        if (Tramp.hasJob)
        {
            PlayerPrefs.SetInt("hasJob", 1);
        }

        for(int i = 0; i < perkCollection.Length; i++)
        {
            PlayerPrefs.SetInt("PERKS" + i, 0);
            if(perkCollection[i] == true)
            {
                PlayerPrefs.SetInt("PERKS" + i, 1);
            }
        }

        // Saved as world x only; loadGame keeps the current y and z.
        PlayerPrefs.SetFloat("worldPosition", Tramp.theTramp.transform.position.x);       
    }

    /// <summary>
    /// Copies the player's live stats into the fields that saveGame writes.
    /// </summary>
    void PrepareValues(){
		hunger = Tramp.theTramp.hunger;
		happiness = Tramp.theTramp.happiness;

		if(Tramp.theTramp.isSick){
            isSick = 1;
		} else{
            isSick = 0;
		}

	}

    IEnumerator warningTextWait(string s)
    {
        warningText.text = s;
        float t = 0;
        while (t < 1.0f)
        {
            Color newColor = Color.Lerp(warningText.color, Color.white, t);
            warningText.color = newColor;

            yield return null;
            // Dividing by 4 makes each fade take about four seconds of real frames.
            t += Time.deltaTime / 4;
        }

        yield return new WaitForSeconds(2.0f);     //stop snapping straight to white.

        t = 0;
        while (t < 1.0f)
        {
            Color newColor = Color.Lerp(warningText.color, Color.clear, t);
            warningText.color = newColor;

            yield return null;
            t += Time.deltaTime / 4;
        }

        // Released only after both fades, about eight seconds of fading plus the two-second hold.
        waitingToAwardPerk = false;
    }

    IEnumerator PerkCheckWait()
    {
        yield return new WaitForSeconds(5f);

        if (waitingToAwardPerk == false && awardedPerkList.Count > 0)
        {
            // Takes the oldest queued perk first, so queued perks come out in the order awarded.
            AwardPerk(awardedPerkList[0]);
            awardedPerkList.RemoveAt(0);
        } else if (awardedPerkList.Count > 0)
        {
            StartCoroutine("PerkCheckWait");
        }
    }

	void Update(){
		switch(currentState){
		case GameStates.STATE_LOADING:
			break;
		case GameStates.STATE_PLAYING:
			break;
		}

	}

}
