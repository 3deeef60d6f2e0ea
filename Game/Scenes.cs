/*
 * Builds the game's five scenes in code for Engine. Register maps scene numbers to builder
 * methods. Each builder creates GameObjects, adds the game's components and fills their fields
 * with other objects and with blank sprites, clips and textures. Each blank asset carries a name
 * that Program.Look prints. Street makes a fresh prefab set, wires it into its managers and
 * returns it, so BeggingLoop can build the whole street and then attach its begging UI to the same
 * prefabs. Button handlers that need components made later in a builder capture local variables
 * that are assigned further down.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// The pointer enter / exit wiring of a UI object, as the scene's event triggers hold it.
/// </summary>
public class HoverActions : MonoBehaviour
{
    /// <summary>
    /// Program.Hover invokes these two events directly, and Scenes.Hover adds one listener to each.
    /// </summary>
    public UnityEvent enter = new UnityEvent();
    public UnityEvent exit = new UnityEvent();
}

/// <summary>
/// Builds scenes 0-4 and their prefabs in code, as the engine's scene files would (see SCENES.md).
/// Objects are made in the order of their Start calls. Art, clips and textures are blank
/// placeholders named after their field.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.AddScene(0, Title);
        // Street returns its Prefabs, so it is wrapped in a lambda that drops the return value.
        Engine.AddScene(1, () => Street());
        Engine.AddScene(2, End);
        Engine.AddScene(3, BeggingLoop);
        Engine.AddScene(4, Samples);
    }

    // ---- helpers ----

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        // SetParent with worldPositionStays false, followed by localPosition, means x, y and z are
        // relative to the parent when there is one and to the world otherwise.
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Ui(string name, GameObject parent, float x = 0, float y = 0)
    {
        GameObject go = Make(name, parent, x, y);
        // The RectTransform marks the object as UI. Program.Look reads its Text, Button and Image
        // but never puts it in the world view list.
        go.AddComponent<RectTransform>();
        return go;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        // With the default empty text, Look skips the label until something writes to it.
        Text t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Button Btn(string name, GameObject parent, UnityAction click, string label = null)
    {
        Button b = Ui(name, parent).AddComponent<Button>();
        // A null click adds no listener. The perk and inventory buttons rely on this and get their
        // behaviour from components or listeners added afterwards.
        if (click != null) b.onClick.AddListener(click);
        // The label is a child named after the button plus "Text", for example MenuButtonText, so
        // Look prints it as a separate text line.
        if (label != null) Label(name + "Text", b.gameObject, label);
        return b;
    }

    static void Hover(GameObject go, UnityAction enter, UnityAction exit)
    {
        HoverActions h = go.AddComponent<HoverActions>();
        h.enter.AddListener(enter);
        h.exit.AddListener(exit);
    }

    /// <summary>
    /// Each asset carries only its name. That name is what Look prints for sprites and main
    /// textures and what Program prints for heard clips.
    /// </summary>
    static Sprite Art(string name) { return new Sprite { name = name }; }
    static AudioClip Clip(string name) { return new AudioClip { name = name }; }
    static Texture2D Tex(string name) { return new Texture2D(32, 32) { name = name }; }

    static SpriteRenderer Shown(GameObject go, string sprite)
    {
        SpriteRenderer r = go.AddComponent<SpriteRenderer>();
        // The sprite is named after the argument, so the object shows in Look as "[name]" while
        // its colour is visible.
        r.sprite = Art(sprite);
        return r;
    }

    static BoxCollider Box(GameObject go, float x, float y, float z)
    {
        BoxCollider c = go.AddComponent<BoxCollider>();
        // Only the size is set. The centre stays at the object's origin unless the caller moves
        // it.
        c.size = new Vector3(x, y, z);
        return c;
    }

    static TheAnimator Animated(GameObject go, string name)
    {
        TheAnimator a = go.AddComponent<TheAnimator>();
        // Texture names are the prefix plus the state and frame, for example tramp gives
        // trampIdle, trampWalk1 and trampWalk2. Walk, wash, squat and guitar get two frames; idle
        // and sleep get one.
        a.animationSpeed = 0.15f;
        a.idleTextures = new Texture[] { Tex(name + "Idle") };
        a.walkTextures = new Texture[] { Tex(name + "Walk1"), Tex(name + "Walk2") };
        a.sleepTextures = new Texture[] { Tex(name + "Sleep") };
        a.washTextures = new Texture[] { Tex(name + "Wash1"), Tex(name + "Wash2") };
        a.squatTextures = new Texture[] { Tex(name + "Squat1"), Tex(name + "Squat2") };
        a.guitarTextures = new Texture[] { Tex(name + "Guitar1"), Tex(name + "Guitar2") };
        return a;
    }

    static GameObject MainCamera(float y, float z = -10)
    {
        GameObject cam = Make("Main Camera", null, 0, y, z);
        // The MainCamera tag is what Camera.main finds. Program uses that camera for pointing and
        // for the view's centre and depth.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        return cam;
    }

    static void Music()
    {
        GameObject music = Make("Music");
        // The music object is tagged MUSIC and carries DontDestroy.
        music.tag = "MUSIC";
        music.AddComponent<AudioSource>().clip = Clip("music");
        music.AddComponent<DontDestroy>();
    }

    static Manager FadeAndManager()
    {
        // The fade sprite sits at z -5, between a -10 camera and objects at z 0. It starts fully
        // transparent, so Look does not show it.
        GameObject fade = Make("Fade", null, 0, 0, -5);
        Shown(fade, "fade").color = Color.clear;
        fade.AddComponent<AutoSpriteFade>().isNightSprite = true;
        GameObject go = Make("Manager");
        go.AddComponent<AudioSource>();
        Manager manager = go.AddComponent<Manager>();
        // The manager fades through the AutoSpriteFade on the fade object built just above.
        manager.fadeSprite = fade.GetComponent<AutoSpriteFade>();
        manager.buttonPress = Clip("buttonPress");
        manager.sceneChangeSound = Clip("sceneChangeSound");
        return manager;
    }

    // ---- prefabs, shared by scenes 1 and 3 ----

    sealed class Prefabs
    {
        /// <summary>
        /// People holds the ten pedestrians in the order of the names in MakePrefabs. Street relies
        /// on this: index 8 is Child and index 9 is Police.
        /// </summary>
        public GameObject MessageBubble, PersonBubble, ChoiceBubbles, TrashMessage, BenchMessage, ExitMessage, Note;
        public GameObject[] People;
        public GameObject StrayDog, Trash, Bench, Fountain, Lamp, Tree, EmptyStreet, BuildingStreet, Sunbeam;
        public GameObject[] Backgrounds, Decorations;
    }

    static Prefabs MakePrefabs()
    {
        // Every object made inside this block is created while Engine.MakingPrefabs is in effect.
        // The using disposes it even on the return inside the block, so objects made after
        // MakePrefabs returns fall outside it.
        using (Engine.MakingPrefabs())
        {
            Prefabs p = new Prefabs();
            p.MessageBubble = Bubble("MessageBubble", false);
            p.PersonBubble = Bubble("PersonBubble", true);
            p.ChoiceBubbles = Make("ChoiceBubbles");
            ChoiceBubbles choice = p.ChoiceBubbles.AddComponent<ChoiceBubbles>();
            // The choice bubbles hold both bubble prefabs, the plain one and the white person one.
            choice.theMessageBubble = p.MessageBubble;
            choice.thePersonMessageBubble = p.PersonBubble;
            // The three pop-ups share one layout and differ only in their event type.
            p.TrashMessage = PopUp("TrashMessage", PopUpMessage.eventType.TRASH);
            p.BenchMessage = PopUp("BenchMessage", PopUpMessage.eventType.BENCH);
            p.ExitMessage = PopUp("ExitMessage", PopUpMessage.eventType.EXIT);

            p.Note = Make("Note");
            Shown(p.Note, "note");
            // A 0.5 by 0.5 collider gives the music note a click target.
            Box(p.Note, 0.5f, 0.5f, 0.1f);
            p.Note.AddComponent<MusicNote>();

            string[] people = { "Person1", "Person2", "Person3", "Person4", "Person5", "Person6", "Person7", "Person8", "Child", "Police" };
            p.People = new GameObject[people.Length];
            // Each pedestrian gets a texture set named after it, for example Person3Idle.
            for (int i = 0; i < people.Length; i++) p.People[i] = Walker(people[i], p, false);
            p.StrayDog = Walker("StrayDog", p, true);

            // Collider sizes differ by object: trash 1x1, bench 2x1 and fountain 1.5x1.5. Usable
            // also names each sprite after the lowercase object name.
            p.Trash = Usable("Trash", 1, 1, 1);
            Trash trash = p.Trash.AddComponent<Trash>();
            trash.trashMessage = p.TrashMessage;
            // Trash and bench each get their own texture, though both are named cursoritem.
            trash.cursoritem = Tex("cursoritem");
            p.Bench = Usable("Bench", 2, 1, 1);
            Bench bench = p.Bench.AddComponent<Bench>();
            bench.benchMessage = p.BenchMessage;
            bench.cursoritem = Tex("cursoritem");
            p.Fountain = Usable("Fountain", 1.5f, 1.5f, 1);
            p.Fountain.AddComponent<Fountain>();

            p.Lamp = Make("Lamp");
            LampSprite lamp = p.Lamp.AddComponent<LampSprite>();
            lamp.theRenderer = Shown(p.Lamp, "off");
            // The off sprite is the one shown at first. The on sprite is a separate asset.
            lamp.off = lamp.theRenderer.sprite;
            lamp.on = Art("on");
            GameObject lampLight = Make("LampLight", p.Lamp, 0, 1.5f);
            lampLight.tag = "lampLight";
            // The lamp's light starts disabled.
            lampLight.AddComponent<Light>().enabled = false;

            p.Tree = Make("Tree");
            Shown(p.Tree, "tree");
            p.Tree.AddComponent<RandomSpriteFlip>();
            p.Backgrounds = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                p.Backgrounds[i] = Make("BackgroundBuilding" + (i + 1));
                Shown(p.Backgrounds[i], "backgroundBuilding" + (i + 1));
                p.Backgrounds[i].AddComponent<RandomSpriteFlip>();
                p.Backgrounds[i].AddComponent<Billboard>();
            }
            p.Decorations = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                p.Decorations[i] = Make("Decoration" + (i + 1));
                RandomDecor decor = p.Decorations[i].AddComponent<RandomDecor>();
                decor.theRenderer = Shown(p.Decorations[i], "decoration" + (i + 1));
                // Each decoration gets three sprites named with a, b and c suffixes, for example
                // decoration2a to decoration2c.
                decor.possibleSprites = new[] { Art("decoration" + (i + 1) + "a"), Art("decoration" + (i + 1) + "b"), Art("decoration" + (i + 1) + "c") };
            }

            p.EmptyStreet = Make("EmptyStreet");
            Shown(p.EmptyStreet, "emptyStreet");
            // The building street holds the three-building section that Street3 builds.
            p.BuildingStreet = Street3();

            p.Sunbeam = Make("Sunbeam");
            Shown(p.Sunbeam, "sunbeam");
            p.Sunbeam.AddComponent<Sunbeam>();
            return p;
        }
    }

    static GameObject Bubble(string name, bool isWhite)
    {
        GameObject go = Make(name);
        // A bubble starts invisible, with a clear sprite and a disabled 3x1 collider, so Look
        // neither shows nor counts it as clickable.
        Shown(go, name).color = Color.clear;
        Box(go, 3, 1, 0.1f).enabled = false;
        TextMesh text = Make("BubbleText", go).AddComponent<TextMesh>();
        // The bubble's text lives on a child object named BubbleText.
        text.fontSize = 30;
        MessageBubble bubble = go.AddComponent<MessageBubble>();
        bubble.theText = text;
        bubble.isWhite = isWhite;
        return go;
    }

    static GameObject PopUp(string name, PopUpMessage.eventType kind)
    {
        GameObject go = Make(name);
        Shown(go, name);
        PopUpMessage message = go.AddComponent<PopUpMessage>();
        message.currentEvent = kind;
        // The title and body are children at local y 0.6 and 0.1, so they print as separate text
        // lines.
        message.titleText = Make("Title", go, 0, 0.6f).AddComponent<TextMesh>();
        message.bodyText = Make("Body", go, 0, 0.1f).AddComponent<TextMesh>();
        // Yes sits 0.8 to the right and No 0.8 to the left, both 0.6 down, each with a 1x0.4
        // collider for clicking.
        message.yesButtonObject = PopUpChoice("Yes", go, 0.8f, true);
        message.noButtonObject = PopUpChoice("No", go, -0.8f, false);
        return go;
    }

    static GameObject PopUpChoice(string name, GameObject parent, float x, bool isYes)
    {
        GameObject go = Make(name, parent, x, -0.6f);
        Box(go, 1, 0.4f, 0.1f);
        go.AddComponent<PopUpButton>().isYes = isYes;
        // The child text shows the button's own name, "Yes" or "No".
        Make(name + "Text", go).AddComponent<TextMesh>().text = name;
        return go;
    }

    static GameObject Walker(string name, Prefabs p, bool isDog)
    {
        GameObject go = Make(name);
        // A scale of 2 doubles the 0.4x1 collider to 0.8x2 in world units, and that is the size
        // Program.ColliderCentre and Look work with.
        go.transform.localScale = new Vector3(2, 2, 1);
        go.AddComponent<MeshRenderer>();
        Animated(go, name);
        go.AddComponent<Interactable>();
        Box(go, 0.4f, 1, 1);
        go.AddComponent<AudioSource>();
        Person person = go.AddComponent<Person>();
        person.walkSpeed = 1.4f;
        person.isDog = isDog;
        person.clickSound = Clip("clickSound");
        person.cashSound = Clip("cashSound");
        person.badNewsClip = Clip("badNewsClip");
        person.mouseTextureBeg = Tex("mouseTextureBeg");
        person.mouseTextureNeutral = Tex("mouseTextureNeutral");
        // Every walker gets the same PersonBubble and ChoiceBubbles prefabs.
        person.theMessageBubble = p.PersonBubble.GetComponent<MessageBubble>();
        person.theChoiceBubbles = p.ChoiceBubbles;
        return go;
    }

    static GameObject Usable(string name, float x, float y, float z)
    {
        GameObject go = Make(name);
        // The sprite takes the lowercase name, so Trash shows as [trash].
        Shown(go, name.ToLowerInvariant());
        Box(go, x, y, z);
        go.AddComponent<Interactable>();
        return go;
    }

    /// <summary>A street section of three buildings whose roles are drawn at Start.</summary>
    static GameObject Street3()
    {
        GameObject go = Make("BuildingStreet");
        Shown(go, "buildingStreet");
        // Facade x positions, shared with the collider centres below, so each collider lines up
        // with its facade's door at local y -2.5.
        float[] xs = { -7.8f, 0f, 7.8f };
        BoxCollider[] colliders = new BoxCollider[3];
        for (int i = 0; i < 3; i++)
        {
            // All three colliders sit on the street object itself. ColliderCentre and Look treat
            // each one separately, and Building gets them in the same index order as theBuildings
            // and theDoors.
            colliders[i] = Box(go, 0.4f, 3, 1);
            colliders[i].center = new Vector3(xs[i], -2.5f, 0);
        }
        go.AddComponent<NewBuilding>();
        Building b = go.AddComponent<Building>();
        b.theColliders = colliders;
        b.theBuildings = new GameObject[3];
        b.theDoors = new SpriteRenderer[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject facade = Make("Facade" + (i + 1), go, xs[i]);
            Shown(facade, "normalBuilding");
            facade.AddComponent<ShouldFlip>();
            b.theBuildings[i] = facade;
            // The door sits at z -0.1, just in front of its facade.
            b.theDoors[i] = Shown(Make("Door", facade, 0, -2.5f, -0.1f), "normalDoor");
            GameObject window = Make("Window", facade, 0, 1.5f, -0.1f);
            WindowLight light = window.AddComponent<WindowLight>();
            light.theRenderer = Shown(window, "window");
            // The window's sprite and its light both start disabled.
            light.theRenderer.enabled = false;
            light.theLight = Make("WindowLamp", window).AddComponent<Light>();
            light.theLight.enabled = false;
        }
        // Building gets one sprite per role in two sets, plus one door sprite and some textures
        // per role.
        b.shopBuilding = Art("shopBuilding"); b.shelterBuilding = Art("shelterBuilding"); b.jobBuilding = Art("jobBuilding");
        b.policeBuilding = Art("policeBuilding"); b.clinicBuilding = Art("clinicBuilding"); b.houseBuilding = Art("houseBuilding");
        b.normalBuilding = Art("normalBuilding");
        b.shopBuilding2 = Art("shopBuilding2"); b.shelterBuilding2 = Art("shelterBuilding2"); b.jobBuilding2 = Art("jobBuilding2");
        b.policeBuilding2 = Art("policeBuilding2"); b.clinicBuilding2 = Art("clinicBuilding2"); b.houseBuilding2 = Art("houseBuilding2");
        b.normalBuilding2 = Art("normalBuilding2");
        b.shopDoor = Art("shopDoor"); b.shelterDoor = Art("shelterDoor"); b.jobDoor = Art("jobDoor"); b.policeDoor = Art("policeDoor");
        b.clinicDoor = Art("clinicDoor"); b.houseDoor = Art("houseDoor"); b.normalDoor = Art("normalDoor");
        b.workTexture = Tex("workTexture"); b.shopTexture = Tex("shopTexture");
        b.shelterTexture = Tex("shelterTexture"); b.clinicTexture = Tex("clinicTexture");
        return go;
    }

    // ---- scene 1: the street ----

    static Prefabs Street()
    {
        // Each call makes a fresh set of prefabs and returns that same set to the caller.
        Prefabs p = MakePrefabs();
        // Both are assigned further down. The MENU and STOP lambdas read them only when clicked,
        // by which point both are set.
        TimeManager timeManager = null;
        Tramp tramp = null;

        // 1, 2
        GameObject cam = MainCamera(1.6f, -750);
        cam.AddComponent<CamMover>();
        cam.AddComponent<PostProcessingBehaviour>();
        // A 10000-wide collider at z 30 lies behind everything else. Look lists it as clickable
        // while the camera stays within about 5000 units of x 0.
        Box(Make("Street", null, 0, 0, 30), 10000, 40, 1);

        // 3
        GameObject canvas = Ui("Canvas", null);
        Label("CashText", canvas);
        // The time label starts at 07:00.
        Text timeText = Label("TimeText", canvas, "07:00");
        Text warningText = Label("WarningText", canvas);
        // A clear colour hides the warning from Look until code gives it alpha.
        warningText.color = Color.clear;
        // Each bar is a bare Image named after its field, with no Button, so Look lists it under
        // images.
        foreach (string bar in new[] { "hungerBar", "happinessBar", "hygieneBar", "DogHungerBar" }) Ui(bar, canvas).AddComponent<Image>();
        Btn("MenuButton", canvas, () => timeManager.activatePauseMenu(), "MENU");
        GameObject busking = Ui("BuskingGroup", canvas);
        CanvasGroup buskingGroup = busking.AddComponent<CanvasGroup>();
        // Alpha 0 hides the busking texts and the STOP button from Look's lists until the group's
        // alpha is raised.
        buskingGroup.alpha = 0;
        Ui("buskingBar", busking).AddComponent<Image>();
        Text buskingMultiText = Label("BuskingMultiText", busking, "Multiplier: X1");
        Btn("StopBusking", busking, () => tramp.stopBusking(), "STOP");
        GameObject papers = Ui("PapersGroup", canvas);
        CanvasGroup papersGroup = papers.AddComponent<CanvasGroup>();
        papersGroup.alpha = 0;
        // The papers group also starts at alpha 0, and papersCanvas gets the PapersText label.
        papers.AddComponent<papersCanvas>().paperCountText = Label("PapersText", papers);

        // 4
        GameObject fader = Make("Fader", cam, 0, 0, 5);
        fader.tag = "FADER";
        Shown(fader, "fader").color = Color.clear;
        GameObject sun = Make("Sun", null, 0, 10, 0);
        // The sun is turned 100 degrees about y.
        sun.transform.localRotation = Quaternion.Euler(0, 100, 0);
        sun.AddComponent<Light>();
        sun.AddComponent<Sunlight>();
        Light lightning = Make("Lightning").AddComponent<Light>();
        // The lightning light starts disabled.
        lightning.enabled = false;
        ParticleSystem rain = Make("Rain").AddComponent<ParticleSystem>();
        ParticleSystem heavyRain = Make("HeavyRain").AddComponent<ParticleSystem>();
        Music();
        GameObject streetSounds = Make("StreetSounds");
        streetSounds.tag = "SFX";
        streetSounds.AddComponent<AudioSource>().clip = Clip("streetSounds");

        // 5
        GameManager gm = Make("GameManager").AddComponent<GameManager>();
        // Each street kind gets a single prefab, the empty street or the building street.
        gm.emptyScenes = new[] { p.EmptyStreet };
        gm.resScenes = new[] { p.BuildingStreet };
        gm.backgroundBuildings = p.Backgrounds;
        gm.decorations = p.Decorations;
        gm.trash = p.Trash;
        gm.fountain = p.Fountain;
        gm.bench = p.Bench;
        gm.treeForeground = p.Tree;
        gm.lamp = p.Lamp;
        // One flag for each value of GameManager.thePerks, all starting false.
        gm.perkCollection = new bool[Enum.GetValues(typeof(GameManager.thePerks)).Length];
        gm.warningText = warningText;

        // 6
        GameObject trampObject = Make("Tramp", null, 0, -1.04f, 2.5f);
        trampObject.transform.localScale = new Vector3(2, 2, 1);
        trampObject.AddComponent<MeshRenderer>();
        Animated(trampObject, "tramp");
        Box(trampObject, 0.5f, 2, 2).center = new Vector3(0, -0.5f, 0);
        // The tramp gets two AudioSources; the first becomes theAudio and the second
        // theOtherAudio.
        AudioSource theAudio = trampObject.AddComponent<AudioSource>();
        AudioSource theOtherAudio = trampObject.AddComponent<AudioSource>();
        tramp = trampObject.AddComponent<Tramp>();
        tramp.moveSpeed = 1.2f;
        tramp.theAudio = theAudio;
        tramp.theOtherAudio = theOtherAudio;
        tramp.theMessageBubble = p.MessageBubble.GetComponent<MessageBubble>();
        tramp.exitMessage = p.ExitMessage;
        tramp.theNote = p.Note;
        tramp.buskingGroup = buskingGroup;
        tramp.papersGroup = papersGroup;
        tramp.buskingMultiText = buskingMultiText;
        tramp.guitarSound = Clip("guitarSound");
        tramp.eatClip = Clip("eatClip");
        tramp.cashClip = Clip("cashClip");
        // The game manager takes the tramp object.
        gm.theTramp = trampObject;

        // 7
        GameObject startScreen = Ui("StartScreen", canvas);
        // The start screen holds StartText, which gets the door clip.
        Label("StartText", startScreen).gameObject.AddComponent<StartText>().doorClip = Clip("doorClip");

        // 8
        GameObject timeObject = Make("TimeManager");
        timeObject.AddComponent<AudioSource>();
        // This assignment is what the MENU button's lambda reads.
        timeManager = timeObject.AddComponent<TimeManager>();
        timeManager.timeText = timeText;
        timeManager.warningText = warningText;
        timeManager.theSunLight = sun;
        timeManager.rainParticles1 = rain;
        timeManager.rainParticles2 = heavyRain;
        timeManager.lightning = lightning;
        timeManager.thunderClip = Clip("thunderClip");
        // The colours for each time of day are fixed here, with pure white at noon.
        timeManager.dawnColour = new Color(1f, 0.7f, 0.5f);
        timeManager.dawnColour2 = new Color(1f, 0.9f, 0.8f);
        timeManager.noonColour = Color.white;
        timeManager.duskColour = new Color(1f, 0.6f, 0.4f);
        timeManager.duskColour2 = new Color(0.6f, 0.4f, 0.5f);
        timeManager.nightColour = new Color(0.2f, 0.2f, 0.4f);

        // 9
        Make("TutorialManager").AddComponent<TutorialManager>();
        PedestrianManager pedestrians = Make("PedestrianManager").AddComponent<PedestrianManager>();
        // The indexes follow the names in MakePrefabs: 0 to 7 are Person1 to Person8, 8 is Child
        // and 9 is Police. The stray dog is separate.
        pedestrians.person1 = p.People[0]; pedestrians.person2 = p.People[1]; pedestrians.person3 = p.People[2];
        pedestrians.person4 = p.People[3]; pedestrians.person5 = p.People[4]; pedestrians.person6 = p.People[5];
        pedestrians.person7 = p.People[6]; pedestrians.person8 = p.People[7];
        pedestrians.child = p.People[8]; pedestrians.police = p.People[9]; pedestrians.dog = p.StrayDog;

        // 10
        GameObject dogObject = Make("Dog", null, -2, -1.85f, 2.6f);
        Shown(dogObject, "dog").enabled = false;
        dogObject.AddComponent<Animator>();
        dogObject.AddComponent<AudioSource>();
        Box(dogObject, 1, 1, 1);
        Dog dog = dogObject.AddComponent<Dog>();
        dog.woofs = new[] { Clip("woof1"), Clip("woof2") };
        dog.cursoritem = Tex("cursoritem");
        SunbeamManager sunbeams = Make("SunbeamManager").AddComponent<SunbeamManager>();
        sunbeams.sunbeam = p.Sunbeam;
        // The sunbeam manager gets a range of -100 to 100.
        sunbeams.levelMinWidth = -100;
        sunbeams.levelMaxWidth = 100;

        // 11
        foreach (float x in new[] { -6f, 4f, 12f })
        {
            GameObject bird = Make("Bird", null, x, 9, 3);
            Shown(bird, "bird");
            bird.AddComponent<Animator>();
            Box(bird, 0.3f, 0.3f, 3).isTrigger = true;
            Make("BirdSound", bird).AddComponent<AudioSource>().clip = Clip("birdClip");
            bird.AddComponent<Bird>();
        }
        foreach (float x in new[] { -300f, -700f })
        {
            GameObject car = Make("Car", null, x, -2.2f, 6);
            Shown(car, "car");
            car.AddComponent<Car>();
            Make("CarSound", car).AddComponent<AudioSource>().clip = Clip("carClip");
        }

        // 12
        GameObject shopPanel = Menu("ShopCanvas", "SHOPMENU", "ShopPanel");
        BuildingMenu shop = shopPanel.AddComponent<BuildingMenu>();
        // The cast holds because Ui gave the panel a RectTransform.
        shop.thePanel = (RectTransform)shopPanel.transform;
        shop.items = new[] { Label("Item1", shopPanel), Label("Item2", shopPanel), Label("Item3", shopPanel) };
        shop.itemDescriptions = new[] { Label("Item1Info", shopPanel), Label("Item2Info", shopPanel), Label("Item3Info", shopPanel) };
        // Shop prices are fixed here; all whole dollars except the 2.5 sausage.
        shop.sandwichPrice = 3; shop.sausagePrice = 2.5f; shop.fruitPrice = 1; shop.crispsPrice = 1; shop.dogfoodPrice = 2; shop.beerPrice = 3;
        shop.mealdealPrice = 5; shop.deodorantPrice = 2; shop.cigPrice = 5; shop.clothesPrice = 15; shop.sleepingBagPrice = 20; shop.guitarPrice = 25;
        shop.eatClip = Clip("eatClip");
        Btn("BuyItem1", shopPanel, shop.buyItem1, "BUY");
        Btn("BuyItem2", shopPanel, shop.buyItem2, "BUY");
        Btn("BuyItem3", shopPanel, shop.buyItem3, "BUY");
        Btn("ShopLeave", shopPanel, shop.leaveButton, "LEAVE");

        GameObject shelterPanel = Menu("ShelterCanvas", "SHELTERMENU", "ShelterPanel");
        ShelterMenu shelter = shelterPanel.AddComponent<ShelterMenu>();
        shelter.thePanel = (RectTransform)shelterPanel.transform;
        shelter.theBackgroundRenderer = shelterPanel.AddComponent<Image>();
        shelter.theText = Label("ShelterText", shelterPanel);
        // The shelter keeps its REST button's object in theRestButton.
        shelter.theRestButton = Btn("Rest", shelterPanel, shelter.restButton, "REST").gameObject;
        Btn("ShelterLeave", shelterPanel, shelter.leaveButton, "LEAVE");

        GameObject jobsPanel = Menu("JobsCanvas", "JOBSMENU", "JobsPanel");
        jobsPanel.AddComponent<AudioSource>();
        JobsMenu jobs = jobsPanel.AddComponent<JobsMenu>();
        jobs.thePanel = (RectTransform)jobsPanel.transform;
        jobs.theBackgroundRenderer = jobsPanel.AddComponent<Image>();
        jobsPanel.AddComponent<Animator>();
        jobs.buttonClip = Clip("buttonClip");
        jobs.badClip = Clip("badClip");
        jobs.jobTitleText = Label("JobTitle", jobsPanel);
        jobs.theDescriptionText = Label("JobText", jobsPanel);
        // The jobs menu keeps its APPLY and QUIT JOB buttons as objects.
        jobs.applyButton = Btn("Apply", jobsPanel, jobs.applyButtonPressed, "APPLY").gameObject;
        jobs.quitButton = Btn("QuitJob", jobsPanel, jobs.QuitButtonPressed, "QUIT JOB").gameObject;
        Btn("JobsLeave", jobsPanel, jobs.leaveButton, "LEAVE");

        GameObject clinicPanel = Menu("ClinicCanvas", "CLINICMENU", "ClinicPanel");
        ClinicMenu clinic = clinicPanel.AddComponent<ClinicMenu>();
        clinic.thePanel = (RectTransform)clinicPanel.transform;
        clinic.theBackgroundRenderer = clinicPanel.AddComponent<Image>();
        // The clinic's text and button both state a $5 price. The button object is stored in the
        // field named theRestButton.
        clinic.theText = Label("ClinicText", clinicPanel, "Feeling unwell? A cure costs $5.");
        clinic.theRestButton = Btn("Cure", clinicPanel, clinic.buy, "CURE $5").gameObject;
        Btn("ClinicLeave", clinicPanel, clinic.leaveButton, "LEAVE");

        // 13
        timeManager.thePauseMenu = PauseMenu(cam);

        // 14
        GameObject night = Ui("NightEvent", null);
        night.SetActive(false);
        night.AddComponent<CanvasGroup>().alpha = 0;
        night.AddComponent<AudioSource>();
        NightEvent nightEvent = night.AddComponent<NightEvent>();
        nightEvent.titleText = Label("NightTitle", night);
        nightEvent.bodyText = Label("NightBody", night);
        // The three night-event buttons are Yes, No and Continue.
        nightEvent.posButton = Btn("Yes", night, nightEvent.yesButton, "YES");
        nightEvent.negButton = Btn("No", night, nightEvent.noButton, "NO");
        nightEvent.conButton = Btn("Continue", night, nightEvent.resumeButton, "CONTINUE");
        timeManager.nightEvent = night;
        // The same prefabs wired above are returned, which BeggingLoop uses.
        return p;
    }

    /// <summary>A menu canvas (faded out, not interactable) holding its panel, off screen at x -520.</summary>
    static GameObject Menu(string canvasName, string tag, string panelName)
    {
        // The menu canvas carries the given tag.
        GameObject canvas = Ui(canvasName, null);
        canvas.tag = tag;
        CanvasGroup group = canvas.AddComponent<CanvasGroup>();
        group.alpha = 0;
        group.interactable = false;
        // The panel is placed at local x -520 inside its canvas.
        return Ui(panelName, canvas, -520);
    }

    static PauseMenu PauseMenu(GameObject cam)
    {
        // With alpha 0, interaction off and raycasts off, Look hides the whole pause menu and
        // Program.Button reports buttons as "under PauseMenu".
        GameObject go = Ui("PauseMenu", null);
        CanvasGroup group = go.AddComponent<CanvasGroup>();
        group.alpha = 0;
        group.interactable = group.blocksRaycasts = false;
        go.AddComponent<AudioSource>().clip = Clip("menuClick");
        PauseMenu menu = go.AddComponent<PauseMenu>();
        // Each column starts far off its resting spot, and the matching position field holds where
        // it belongs: perks at x -1400 for -400, items at y -1000 for 0, buttons at x 1400 for
        // 400, options at y 1000 for 0.
        menu.leftColumn = Ui("PerksColumn", go, -1400);
        menu.leftPosition = new Vector3(-400, 0, 0);
        menu.centreColumn = Ui("ItemsColumn", go, 0, -1000);
        menu.centrePosition = Vector3.zero;
        menu.rightColumn = Ui("ButtonsColumn", go, 1400);
        menu.rightPosition = new Vector3(400, 0, 0);
        menu.optionsObject = Ui("Options", go, 0, 1000);
        menu.optionsPosition = Vector3.zero;

        Text perkInfo = Label("PerkInfo", menu.leftColumn, "Hover over a perk for a description");
        // One button for each perkType value, named Perk_ plus the value's name.
        Array perkTypes = Enum.GetValues(typeof(PerkButton.perkType));
        Sprite[] perkImages = new Sprite[perkTypes.Length];
        // The sprites are indexed by position, perk0, perk1 and so on.
        for (int i = 0; i < perkImages.Length; i++) perkImages[i] = Art("perk" + i);
        menu.perks = new PerkButton[perkTypes.Length];
        for (int i = 0; i < perkTypes.Length; i++)
        {
            Button b = Btn("Perk_" + perkTypes.GetValue(i), menu.leftColumn, null);
            PerkButton perk = b.gameObject.AddComponent<PerkButton>();
            perk.thePerk = (PerkButton.perkType)perkTypes.GetValue(i);
            perk.buttonImage = b.gameObject.AddComponent<Image>();
            perk.descriptionText = perkInfo;
            perk.questionMarkText = Label(b.name + "Mark", b.gameObject);
            perk.lockedImage = Art("locked");
            perk.unlockedImages = perkImages;
            // Hovering a perk button calls updateInfo on enter and ResetText on exit.
            Hover(b.gameObject, perk.updateInfo, perk.ResetText);
            menu.perks[i] = perk;
        }

        Text itemInfo = Label("ItemInfo", menu.centreColumn, "Hover over an item for a description");
        // Only three inventory items get buttons, and their order sets the indexes in menu.items.
        InventoryButton.ItemType[] itemTypes = { InventoryButton.ItemType.GUITAR, InventoryButton.ItemType.SLEEPING_BAG, InventoryButton.ItemType.PAPERS };
        menu.items = new InventoryButton[itemTypes.Length];
        for (int i = 0; i < itemTypes.Length; i++)
        {
            Button b = Btn("Item_" + itemTypes[i], menu.centreColumn, null);
            InventoryButton item = b.gameObject.AddComponent<InventoryButton>();
            item.theItem = itemTypes[i];
            item.buttonImage = b.gameObject.AddComponent<Image>();
            item.descriptionText = itemInfo;
            item.questionMarkText = Label(b.name + "Mark", b.gameObject);
            item.lockedImage = Art("locked");
            item.unlockedImages = new[] { Art("item" + itemTypes[i]) };
            Hover(b.gameObject, item.changeText, item.mouseExited);
            // Only the guitar and papers buttons get click listeners; sleeping bag has none.
            if (itemTypes[i] == InventoryButton.ItemType.GUITAR) b.onClick.AddListener(item.startBusking);
            if (itemTypes[i] == InventoryButton.ItemType.PAPERS) b.onClick.AddListener(item.startSellingPapers);
            menu.items[i] = item;
        }

        Btn("Resume", menu.rightColumn, menu.leaveButton, "RESUME");
        Btn("OptionsButton", menu.rightColumn, menu.OptionsButton, "OPTIONS");
        // The reset button's label is created here and kept in theResetText, instead of being
        // created by Btn.
        Button reset = Btn("Reset", menu.rightColumn, menu.ResetButton);
        menu.theResetText = Label("ResetText", reset.gameObject, "RESET GAME");
        Btn("Quit", menu.rightColumn, menu.quit, "QUIT");

        menu.SFXSlider = Ui("SFXSlider", menu.optionsObject).AddComponent<Slider>();
        menu.MusicSlider = Ui("MusicSlider", menu.optionsObject).AddComponent<Slider>();
        menu.MasterSlider = Ui("MasterSlider", menu.optionsObject).AddComponent<Slider>();
        // All three volume sliders start at 1.
        menu.SFXSlider.value = menu.MusicSlider.value = menu.MasterSlider.value = 1;
        menu.grainToggle = Ui("GrainToggle", menu.optionsObject).AddComponent<Toggle>();
        Btn("Back", menu.optionsObject, menu.BackButton, "BACK");
        return menu;
    }

    // ---- scene 0: title; scene 2: end ----

    static void Title()
    {
        // The title camera is at y 0 and the default z of -10.
        MainCamera(0);
        Music();
        Manager manager = FadeAndManager();
        GameObject canvas = Ui("Canvas", null);
        // The title fades once, and "Click to start" uses the default AutoTextFade settings.
        Label("Title", canvas, "SURVIVE THE STREETS").gameObject.AddComponent<AutoTextFade>().fadeOnce = true;
        Label("ClickToStart", canvas, "Click to start").gameObject.AddComponent<AutoTextFade>();
        Btn("Twitter", canvas, manager.openTwitter, "Twitter");
        // The loading bar is a world sprite at -3, -4, stretched to 2 by 0.2.
        GameObject bar = Make("LoadingBar", null, -3, -4);
        bar.transform.localScale = new Vector3(2, 0.2f, 1);
        Shown(bar, "loadingBar");
        bar.AddComponent<LoadingBar>();
    }

    static void End()
    {
        MainCamera(0);
        Music();
        FadeAndManager();
        GameObject canvas = Ui("Canvas", null);
        // The end text's AutoTextFade has isMenuText set.
        Label("EndText", canvas, "Thank you for playing the demo.\n\nClick to return to the title.").gameObject.AddComponent<AutoTextFade>().isMenuText = true;
    }

    // ---- scene 3: the street with the earlier begging loop ----

    static void BeggingLoop()
    {
        // The whole street is built first. A second fade and manager pair and the begging UI then
        // go on top.
        Prefabs p = Street();
        FadeAndManager();
        GameObject canvas = Ui("BeggingCanvas", null);
        GameObject go = Make("BeggingManager");
        go.AddComponent<AudioSource>();
        BeggingManager begging = go.AddComponent<BeggingManager>();
        // The begging manager gets the Person on the first pedestrian prefab, not on a pedestrian
        // spawned in the street.
        begging.personInstance = p.People[0].GetComponent<Person>();
        begging.cashText = Label("CashLabel", canvas);
        begging.happiness = Label("HappinessLabel", canvas);
        begging.hungerText = Label("HungerLabel", canvas);
        begging.dogText = Label("DogLabel", canvas);
        begging.errorClip = Clip("errorClip");
        begging.successClip = Clip("successClip");
        // The night sprite is at z -4 and y 1.6, in line with the street camera. It starts clear.
        GameObject night = Make("Night", null, 0, 1.6f, -4);
        Shown(night, "night").color = Color.clear;
        AutoSpriteFade nightFade = night.AddComponent<AutoSpriteFade>();
        nightFade.isNightSprite = true;
        nightFade.fadeOnce = true;
        // The night fades once to a dark blue at alpha 0.85.
        nightFade.fadeToColour = new Color(0.05f, 0.05f, 0.15f, 0.85f);
        begging.NighttimeSprite = nightFade;
        begging.textBackground1 = Ui("TextBackground1", canvas).AddComponent<Image>();
        begging.textBackground2 = Ui("TextBackground2", canvas).AddComponent<Image>();
        begging.textBackground3 = Ui("TextBackground3", canvas).AddComponent<Image>();
        begging.textBackground4 = Ui("TextBackground4", canvas).AddComponent<Image>();
        // The dog sprite takes the Dog object's position, -2, -1.85, 2.6.
        begging.theDog = Shown(Make("DogSprite", null, -2, -1.85f, 2.6f), "dogSprite");
        begging.eventPanel = Ui("EventPanel", canvas).AddComponent<Image>();
        begging.eventText = Label("EventText", canvas);
        // All five event buttons start hidden, through EventButton.
        begging.confirmButton = EventButton("Confirm", canvas, begging.eventConfirm);
        begging.cancelButton = EventButton("Cancel", canvas, begging.eventCancel);
        begging.menuButton1 = EventButton("BuyFood", canvas, begging.buyFood);
        begging.menuButton2 = EventButton("BuyDogFood", canvas, begging.buyDogFood);
        begging.menuButton3 = EventButton("Done", canvas, begging.menuDone);
    }

    /// <summary>A button with an Image and a child Text, hidden until generateEvent or the night shop shows it.</summary>
    static Button EventButton(string name, GameObject canvas, UnityAction click)
    {
        // The label is the name in capitals, for example CONFIRM.
        Button b = Btn(name, canvas, click, name.ToUpperInvariant());
        // The Image, the Button and the child Text are all disabled. Look lists none of them, and
        // Program.Button answers "is not enabled".
        b.gameObject.AddComponent<Image>().enabled = false;
        b.enabled = false;
        b.GetComponentInChildren<Text>().enabled = false;
        return b;
    }

    // ---- scene 4: the sample scripts' test scene ----

    static void Samples()
    {
        MainCamera(0);
        GameObject wheel = Make("Wheel", null, -3, 0, 0);
        MeshRenderer wheelRenderer = wheel.AddComponent<MeshRenderer>();
        // The wheel has a Rigidbody and uses its own MeshRenderer as motionVectorRenderer.
        wheel.AddComponent<Rigidbody>();
        ExampleWheelController controller = wheel.AddComponent<ExampleWheelController>();
        controller.acceleration = 20;
        controller.motionVectorRenderer = wheelRenderer;

        GameObject player = Make("Player", null, 3, 0, 0);
        player.AddComponent<BoxCollider>();
        player.AddComponent<MeshRenderer>();
        // The player has a BoxCollider, so `click Player` finds it.
        player.AddComponent<PlayerMovement>();

        GameObject speaker = Make("Speaker", null, 0, -3, 0);
        speaker.AddComponent<AudioSource>().clip = Clip("clip");
        PlaySound sound = speaker.AddComponent<PlaySound>();

        GameObject canvas = Ui("Canvas", null);
        // PLAY calls PlayCompleteSound with the string "0.5".
        Btn("PlaySound", canvas, () => sound.PlayCompleteSound("0.5"), "PLAY");
        Text dialogue = Label("Dialogue", canvas);
        Typewriter typewriter = dialogue.gameObject.AddComponent<Typewriter>();
        // The Typewriter gets three lines to type on the Dialogue label.
        typewriter.lines = new[] { "Hello there.", "This line types itself, a few letters at a time.", "That is all for now." };
        AdvanceOnKeypressOrMouseInput advance = dialogue.gameObject.AddComponent<AdvanceOnKeypressOrMouseInput>();
        // Space or mouse button 0, the left button, advances the dialogue.
        advance.useKeyCode = true;
        advance.keyCode = KeyCode.Space;
        advance.useMouseButton = true;
        advance.mouseButton = 0;
    }
}
