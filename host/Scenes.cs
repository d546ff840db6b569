using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

/// <summary>
/// What Unity would load from the project's scene files and prefabs: the scenes Credits, Game, End, GameDry and
/// ApocScene, and every prefab or asset the scripts load through Resources, with their components, the fields
/// the inspector would set, the buttons and the animation events. Art is a blank placeholder sprite.
/// World units: the view is x -10..10, y -5..5; the sea's surface is at y -2; pivots of people and items are at their feet.
/// </summary>
public static class Scenes
{
    /// <summary>While set, Obj makes prefabs (kept out of the scene) rather than scene objects.</summary>
    static bool prefab;

    // Prefabs made once: the upgrade items (GameCont.Items: index = upgrade id, 0 never spawned; the Items
    // component gets 1..6), the Game scene's levels and the dry world's levels.
    static GameObject[] items, levels, dryLevels;

    public static void Register()
    {
        if (items == null) RegisterPrefabs();
        SceneManager.Register("Credits", Credits);
        SceneManager.Register("Game", Game);
        SceneManager.Register("End", End);
        SceneManager.Register("GameDry", GameDry);
        SceneManager.Register("ApocScene", () => { });
    }

    // ------------------------------------------------------------------ helpers

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, params Type[] comps)
    {
        GameObject go = prefab ? GameObject.Prefab(name) : new GameObject(name);
        foreach (Type t in comps) go.AddComponent(t);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component
    {
        T c = go.GetComponent<T>();
        return c != null ? c : go.AddComponent<T>();
    }

    static SpriteRenderer Art(GameObject go)
    {
        SpriteRenderer sr = Add<SpriteRenderer>(go);
        sr.sprite = new Sprite();
        return sr;
    }

    static Sprite[] Sprites(int n)
    {
        Sprite[] s = new Sprite[n];
        for (int i = 0; i < n; i++) s[i] = new Sprite();
        return s;
    }

    /// <summary>A box collider of w x h whose centre is offset (ox, oy) from the pivot.</summary>
    static BoxCollider2D Box(GameObject go, float w, float h, float ox = 0, float oy = 0, bool trigger = false)
    {
        BoxCollider2D b = go.AddComponent<BoxCollider2D>();
        b.size = new Vector2(w, h);
        b.offset = new Vector2(ox, oy);
        b.isTrigger = trigger;
        return b;
    }

    static Rigidbody2D Body(GameObject go, float mass = 1, float gravity = 1,
        RigidbodyConstraints2D constraints = RigidbodyConstraints2D.None, RigidbodyType2D type = RigidbodyType2D.Dynamic)
    {
        Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
        rb.bodyType = type;
        rb.mass = mass;
        rb.gravityScale = gravity;
        rb.constraints = constraints;
        return rb;
    }

    static ParticleSystem PS(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        return Obj(name, parent, x, y, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
    }

    static AudioSource Audio(string name, GameObject parent = null)
    {
        return Obj(name, parent, 0, 0, typeof(AudioSource)).GetComponent<AudioSource>();
    }

    static Text Txt(string name, GameObject parent, string text, bool active = true)
    {
        Text t = Obj(name, parent, 0, 0, typeof(Text)).GetComponent<Text>();
        t.text = text;
        t.gameObject.SetActive(active);
        return t;
    }

    static Button Btn(string name, GameObject parent, Action onClick)
    {
        Button b = Obj(name, parent, 0, 0, typeof(Button)).GetComponent<Button>();
        b.onClick.AddListener(onClick);
        return b;
    }

    /// <summary>An InputField with its text (textComponent, child NAME+"Text") and its placeholder.</summary>
    static InputField Field(string name, GameObject parent, int limit)
    {
        InputField f = Obj(name, parent, 0, 0, typeof(InputField)).GetComponent<InputField>();
        f.textComponent = Txt(name + "Text", f.gameObject, "");
        f.placeholder = Txt(name + "Placeholder", f.gameObject, "");
        f.characterLimit = limit;
        return f;
    }

    /// <summary>Solid land tagged "Ground": w wide, h deep, its top at y.</summary>
    static GameObject Ground(GameObject parent, float x, float top, float w, float h = 1)
    {
        GameObject g = Obj("Ground", parent, x, top);
        g.tag = "Ground";
        Art(g);
        Box(g, w, h, 0, -h / 2);
        return g;
    }

    /// <summary>A placeholder object carrying a spawner or effect script (with the editor sprite it destroys).</summary>
    static T Put<T>(string name, GameObject parent, float x, float y) where T : Component
    {
        GameObject go = Obj(name, parent, x, y);
        Art(go);
        return go.AddComponent<T>();
    }

    static Text[] CreditLines(GameObject parent, float preGap, float delay, params string[] lines)
    {
        Text[] texts = new Text[lines.Length];
        for (int i = 0; i < lines.Length; i++)
        {
            texts[i] = Txt("Credit " + i, parent, lines[i], false);
            creditInfo info = texts[i].gameObject.AddComponent<creditInfo>();
            info.preGap = preGap;
            info.delay = delay;
        }
        return texts;
    }

    // ------------------------------------------------------------------ prefabs and assets (Resources)

    /// <summary>A floating item: a dynamic body with a box at its feet, tagged PickUp.</summary>
    static GameObject Item(string name, float w = 0.6f, float h = 0.35f, float mass = 0.5f)
    {
        GameObject go = Obj(name);
        go.tag = "PickUp";
        Art(go);
        Body(go, mass);
        Box(go, w, h, 0, h / 2);
        return go;
    }

    static void RegisterPrefabs()
    {
        prefab = true;
        try
        {
            // light enough that the ConstantForce2D GameCont gives bottles from the right beats the current
            GameObject bottle = Item("Bottle", 0.3f, 0.3f, 0.1f);
            bottle.AddComponent<Bottle>();
            Resources.Register("Items/Bottle", bottle);
            Resources.Register("Items/Floppy", Item("Floppy", 0.35f, 0.35f));
            GameObject motorboat = Item("Motorboat", 1.6f, 0.5f);
            motorboat.AddComponent<Motorboat_item>();
            Resources.Register("Items/Motorboat", motorboat);
            GameObject gas = Item("Gas", 0.4f, 0.5f);
            Resources.Register("Items/Gas", gas);
            items = new[] { Item("Driftwood"), Item("Hull", 1.2f, 0.4f), Item("Pole", 1.6f, 0.2f),
                Item("Canvas Sail", 0.8f, 0.3f), Item("Radio", 0.5f, 0.4f), motorboat, gas };

            GameObject drone = Obj("Drone", null, 0, 0, typeof(DroneController));
            Art(drone);
            Box(drone, 1, 0.5f, 0, 0, true);
            Resources.Register("Drone", drone);

            // A grounded drone standing in the sea, frozen until its anchor breaks. Its solid part is under its feet
            // (top at the surface: the boat and a swimmer pass over it; broken, it falls back and floats on it);
            // its body above is a trigger, within reach.
            GameObject dd = Obj("DroneDown");
            Art(dd);
            Body(dd, 5, 0, RigidbodyConstraints2D.FreezeAll);
            Box(dd, 0.8f, 0.5f, 0, -0.25f);
            Box(dd, 0.8f, 0.9f, 0, 0.45f, true);
            DroneDown down = dd.AddComponent<DroneDown>();
            down.anchorConnection = dd.AddComponent<DistanceJoint2D>();
            down.bottomLegs = new[] { Obj("Leg L", dd, -0.3f, 0, typeof(HingeJoint2D)).GetComponent<HingeJoint2D>(),
                                      Obj("Leg R", dd, 0.3f, 0, typeof(HingeJoint2D)).GetComponent<HingeJoint2D>() };
            down.deadDust = PS("DeadDust", dd);
            down.sposh = PS("Sposh", dd);
            down.steam = PS("Steam", dd, 0, 0.9f);
            down.sparks = PS("Sparks", dd, 0, 0.5f);
            Resources.Register("DroneDown", dd);

            GameObject floppySpawner = Obj("floppySpawner", null, 2, -1.7f, typeof(FloppySpawner));
            Art(floppySpawner);
            Resources.Register("floppySpawner", floppySpawner);
            Resources.Register("GrassSpawner", Obj("GrassSpawner", null, 0, -2.1f, typeof(Grass)));
            GameObject grass = Obj("Grass", null, 0, 0, typeof(Animator));
            Art(grass);
            Resources.Register("Grass", grass);
            foreach (string art in new[] { "Stick", "Rock1", "Rock2", "Rock3", "Bottle_Empty", "Pole_Attached", "Sail Side", "Radio_Boat" })
            {
                GameObject go = Obj(art);
                Art(go);
                Resources.Register(art, go);
            }
            Resources.Register("Monolith", Put<Monolith>("Monolith", null, 0, 0).gameObject);

            GameObject screen = Obj("Screen", null, 0, 0, typeof(ScreenController));
            Art(screen);
            // down to 2.1 under its pivot: it reaches the man on the boat or swimming from every height GameCont
            // puts it at, and stays above the dry world's ground (else DryPlayerCont's ground ray hits it last)
            Box(screen, 2, 3.6f, 0, -0.3f, true);
            Resources.Register("Screen", screen);

            GameObject thrown = Obj("ThrowingBottle");
            Art(thrown);
            Body(thrown, 1);
            Box(thrown, 0.3f, 0.3f, 0, 0, true);
            Resources.Register("ThrowingBottle", thrown);

            Bird bird = Put<Bird>("Bird", null, 0, 0);
            bird.frames = Sprites(2);
            bird.flapFrames = Sprites(3);
            bird.PS = PS("Feathers", bird.gameObject);
            Body(bird.gameObject, 1, 0, RigidbodyConstraints2D.None, RigidbodyType2D.Kinematic);
            Box(bird.gameObject, 1.5f, 1.5f, 0, 0.3f, true);
            Resources.Register("Bird", bird.gameObject);

            Resources.Register("Sail", Put<WavySprite>("Sail", null, 0, 0).gameObject);
            Motor motor = Put<Motor>("Motor", null, 0, 0);
            motor.PSGas = PS("Motor_Smoke", motor.gameObject, -0.3f, 0.3f);
            motor.PSSplash = PS("Splash", motor.gameObject, 0, -0.4f);
            Resources.Register("Motor", motor.gameObject);

            PhysicsMaterial2D landBoat = new PhysicsMaterial2D();
            landBoat.name = "LandBoat";
            Resources.Register("LandBoat", landBoat);

            foreach (string fx in new[] { "Upgrade", "RobotExplosion", "MagicExplosion", "SpellItemFX" })
                Resources.Register("FX/" + fx, PS(fx).gameObject);

            // Level 21: the neon door at the end of the way.
            GameObject level21 = Obj("Level 21", null, 0, 0, typeof(LevelController));
            neonDoor door = Put<neonDoor>("NeonDoor", level21, 4, -2);
            Box(door.gameObject, 1.5f, 3, 0, 1.5f, true);
            door.greyFade = door.gameObject.AddComponent<Animator>();
            door.whiteout = Art(Obj("Whiteout", door.gameObject));
            door.whiteout.color = new Color(1, 1, 1, 0);
            Resources.Register("Levels/Level 21", level21);

            Resources.Register("levels/controlroom", ControlRoom());
            levels = Levels();
            dryLevels = DryLevels();
        }
        finally
        {
            prefab = false;
        }
    }

    /// <summary>The control room under the waystation: the PC with ERWIN OS, the Switch (frozen until the OS
    /// enables it), the running taps and their water.</summary>
    static GameObject ControlRoom()
    {
        GameObject room = Obj("controlroom");
        ControlRoomController crc = room.AddComponent<ControlRoomController>();
        room.AddComponent<LevelController>();   // spawnItem false: nothing washes up indoors
        Ground(room, 0, -1.5f, 20, 1);
        crc.waterPS = new[] { PS("Tap L", room, -2, 2), PS("Tap R", room, 2, 2) };
        // the room holds the man: a wall at each end of its floor
        foreach (float x in new[] { -10.25f, 10.25f })
            Box(Obj("Wall", room, x, -1.5f), 0.5f, 12, 0, 6);
        // the Switch: a solid lever pinned at its foot (a HingeJoint2D with no connected body). Left of the PC and of
        // where the man lands, so that he comes at it from its right: walking left into it turns it counter-clockwise
        // to ControlRoomController's mark (rotation.z * 10 > 9, about 130 degrees); frozen, it stops him
        GameObject sw = Obj("Switch", room, -8, -1.5f, typeof(HingeJoint2D));
        Art(sw);
        Body(sw, 1, 0, RigidbodyConstraints2D.FreezeAll);
        Box(sw, 0.3f, 1, 0, 0.5f);
        crc.theSwitch = sw;
        GameObject water = Obj("Water", room, 0, -2.5f);
        Art(water);
        GameObject wavy = Obj("WavySprite", room, 0, -2, typeof(WavySprite));
        Art(wavy);
        crc.water = new[] { water, wavy };
        GameObject pc = Obj("PC", room, -5, -1.5f, typeof(PCCont));
        Art(pc);
        Box(pc, 1.5f, 2, 0, 1, true);
        return room;
    }

    // ------------------------------------------------------------------ Credits, End, ApocScene

    static void Credits()
    {
        GameObject canvas = Obj("Canvas");
        CreditsController cc = Obj("Credits", null, 0, 0, typeof(CreditsController), typeof(AudioSource)).GetComponent<CreditsController>();
        cc.texts = CreditLines(canvas, 0.5f, 1.5f, "somewhere at sea", "a man in a small boat", "messages from strangers drift by",
            "headphones recommended", "TAB to write, ESC to quit");
        cc.OOD = Txt("OutOfDate", canvas, "This version is out of date. Please update the game.", false);
    }

    static void End()
    {
        GameObject canvas = Obj("Canvas");
        EndCreditsController ec = Obj("EndCredits", null, 0, 0, typeof(EndCreditsController)).GetComponent<EndCreditsController>();
        ec.texts = CreditLines(canvas, 0.5f, 2f, "the taps are closed", "the sea drains away", "the connection between worlds is severed",
            "thank you for playing");
    }

    // ------------------------------------------------------------------ Game

    static GameObject Level(string name, bool spawnItem = true)
    {
        GameObject go = Obj(name);
        go.AddComponent<LevelController>().spawnItem = spawnItem;
        return go;
    }

    static void Lights(GameObject level, params float[] xs)
    {
        foreach (float x in xs) Put<blinkingLight>("Buoy Light", level, x, -1.6f).delay = 0.5f;
    }

    static void Spawners<T>(string name, GameObject level, float y, params float[] xs) where T : Component
    {
        foreach (float x in xs) Put<T>(name, level, x, y);
    }

    /// <summary>GameCont.Levels: 0 the open sea, 6 the waystation, 11 the start; 7 and 9 are land (the boat beaches
    /// on them and must be carried).</summary>
    static GameObject[] Levels()
    {
        GameObject[] L = new GameObject[12];
        L[0] = Level("Level 0");
        L[1] = Level("Level 1");                                    // birds on buoys
        Spawners<BirdSpawner>("BirdSpawner", L[1], -1.9f, -4, 1.5f, 6);
        L[2] = Level("Level 2");                                    // grounded drones
        Spawners<DroneSpawner>("DroneSpawner", L[2], -2f, -1, 5);
        L[3] = Level("Level 3");                                    // gas cans and lights
        Spawners<GasSpawner>("GasSpawner", L[3], -1.7f, 2, 6);
        Lights(L[3], -3, 4);
        L[4] = Level("Level 4");                                    // a dead body afloat, a monolith
        DeadBody body = Put<DeadBody>("DeadBody", L[4], 2, -2);
        body.sprites = Sprites(2);
        body.PS = PS("Flies", body.gameObject, 0, 0.3f);
        Box(body.gameObject, 1.2f, 0.3f, 0, -0.15f);
        Put<Monolith>("Monolith", L[4], 6, -1);
        L[5] = Level("Level 5");                                    // grass and floppies
        Spawners<Grass>("GrassSpawner", L[5], -2.1f, 0, 0);
        Spawners<FloppySpawner>("floppySpawner", L[5], -1.7f, 0, 5);
        L[6] = Waystation();
        L[7] = Level("Level 7");                                    // land: an island to the right edge
        Ground(L[7], 5, -1.6f, 10);
        Spawners<Grass>("GrassSpawner", L[7], -2.1f, 0);
        Spawners<BirdSpawner>("BirdSpawner", L[7], -1.6f, 7);
        L[8] = Level("Level 8");                                    // a monolith and a drone
        Put<Monolith>("Monolith", L[8], 3, -1.5f);
        Spawners<DroneSpawner>("DroneSpawner", L[8], -2f, -2);
        L[9] = Level("Level 9");                                    // land: a sandbank mid-way
        Ground(L[9], 4, -1.7f, 6);
        Lights(L[9], 6);
        L[10] = Level("Level 10");                                  // birds, gas, floppies
        Spawners<BirdSpawner>("BirdSpawner", L[10], -1.9f, 3);
        Spawners<GasSpawner>("GasSpawner", L[10], -1.7f, -2);
        Spawners<FloppySpawner>("floppySpawner", L[10], -1.7f, 6);
        L[11] = Level("Level 11");                                  // the start: a light and perhaps a disk
        Lights(L[11], 5);
        Spawners<FloppySpawner>("floppySpawner", L[11], -1.7f, 2);
        return L;
    }

    /// <summary>Levels[6]: the waystation, its door (trigger, "waystation" with WaystationController and its glow)
    /// and the KeyText counter over it.</summary>
    static GameObject Waystation()
    {
        GameObject level = Level("Level 6", false);
        level.AddComponent<Waystation>();
        Box(level, 2.5f, 3, 3, -0.5f, true);
        Art(Obj("Building", level, 3, -2));
        GameObject door = Obj("waystation", level, 3, -2, typeof(WaystationController));
        Box(door, 1.5f, 2.5f, 0, 1.25f, true);
        GameObject glow = Obj("Glow", door, 0, 1);
        Art(glow);
        glow.SetActive(false);
        Text keyText = Txt("KeyText", level, "");
        keyText.transform.localPosition = new Vector3(3, 1.5f, 0);
        keyText.gameObject.AddComponent<KeyText>();
        door.GetComponent<WaystationController>().glow = glow;
        return level;
    }

    static void Game()
    {
        GameObject gcGO = Obj("GameController", null, 0, 0, typeof(GameCont), typeof(DBManager), typeof(SpellAfects), typeof(Items));
        GameCont gc = gcGO.GetComponent<GameCont>();
        DBManager dbm = gcGO.GetComponent<DBManager>();
        gcGO.GetComponent<Items>().items = items[1..];

        // camera, sky, clouds, day and night, weather
        GameObject cam = Obj("Main Camera", null, 0, 0, typeof(CRTEffect), typeof(cameraWobble));
        CloudParalax background = Obj("Background", null, 0, 0, typeof(CloudParalax)).GetComponent<CloudParalax>();
        background.layers = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            background.layers[i] = Obj("Clouds " + i, background.gameObject, -6 * i, 3.5f - 0.5f * i);
            Art(background.layers[i]);
        }
        DayNight dn = Obj("DayNight", null, 0, 0, typeof(DayNight)).GetComponent<DayNight>();
        dn.dayFX = cam.GetComponent<CRTEffect>();
        dn.sky = Art(Obj("Sky"));
        dn.rain = gc.rain = PS("Rain", null, 0, 5);
        dn.stars = gc.stars = PS("Stars", null, 0, 3);
        dn.nightLayer = Obj("NightLayer");
        Art(dn.nightLayer);
        dn.clouds_night = new[] { Art(Obj("Night Cloud 0", dn.nightLayer, -4, 3)), Art(Obj("Night Cloud 1", dn.nightLayer, 5, 3.5f)) };
        dn.lightMask = Obj("LightMask");
        Art(dn.lightMask);
        dn.clouds = background.layers;

        // the sea: its current carries what rests on it to the right
        GameObject sea = Obj("Sea", null, 0, -4);
        sea.tag = "Water";
        Art(sea);
        Box(sea, 60, 4);
        sea.AddComponent<SurfaceEffector2D>().speed = 0.7f;

        // the boat, the man on it, the layer of the level
        GameObject boat = Obj("Boat", null, -7.8f, -0.933f);
        BoatController bc = boat.AddComponent<BoatController>();
        bc.sprites = Sprites(2);
        boat.AddComponent<SpriteRenderer>().sprite = bc.sprites[0];
        Rigidbody2D boatBody = Body(boat, 3.25f);
        boatBody.drag = 2.5f;
        PolygonCollider2D hull = boat.AddComponent<PolygonCollider2D>();
        hull.size = new Vector2(2.2f, 0.5f);
        hull.offset = new Vector2(0, -0.82f);

        GameObject guy = Obj("Guy", null, -7.8f, -1.5f, typeof(Animator), typeof(AudioSource));
        SpriteRenderer guyArt = Art(guy);
        Body(guy, 1, 1, RigidbodyConstraints2D.FreezeRotation);
        Box(guy, 0.5f, 1, 0, 0.5f);
        PlayerController pc = guy.AddComponent<PlayerController>();
        pc.isActive = false;

        GameObject layer = Obj("LevelLayer");

        // sounds
        AudioSource explosions = Audio("Explosions"), drones = Audio("Drones"), wings = Audio("Wings"), rushing = Audio("Rushing Water");
        gc.rainsounds = Audio("Rain Sounds");
        Music music = Obj("Music", null, 0, 0, typeof(Music), typeof(AudioSource)).GetComponent<Music>();
        music._music = music.GetComponent<AudioSource>();
        music._sfx = new[] { explosions, drones, wings, rushing, gc.rainsounds, guy.GetComponent<AudioSource>() };

        // the message panel (reading)
        GameObject canvas = Obj("Canvas");
        GameObject read = Obj("MessagePanel", canvas, 0, 0, typeof(Animator));
        gc.messagePanel = read;
        gc.ReadMessageAnimation = read.GetComponent<Animator>();
        gc.letterImage = Obj("Letter", read);
        Art(gc.letterImage);
        gc.UITextOutput = Txt("MessageOutput", read, "");
        gc.UINameOutput = Txt("NameOutput", read, "");
        gc.UIViewOutput = Txt("ViewsOutput", read, "");
        Btn("Close", read, () => gc.CloseMessage(false));
        Btn("Destroy", read, () => { gc.DestoryMessageButton(); gc.CloseMessage(true); });

        // the write panel: its animator's SEND clip ends in animationEnd.CloseWriteMessage
        GameObject writeAnim = Obj("WriteMessage", canvas, 0, 0, typeof(Animator), typeof(animationEnd));
        writeAnim.GetComponent<animationEnd>().GC = gc;
        gc.writeMessageAnimation = writeAnim.GetComponent<Animator>();
        gc.writeMessageAnimation.AddEvent("SEND", 1f, "CloseWriteMessage");
        GameObject write = Obj("WritePanel", writeAnim);
        gc.writeMessagePanel = write;
        gc.inputTextField = Field("MessageInput", write, 300);
        gc.inputText = gc.inputTextField.textComponent;
        gc.inputNameField = Field("NameInput", write, 20);
        gc.remainingCharText = Txt("RemainingChars", write, "");
        Btn("Send", write, gc.SendMessageButton);
        dbm.UITextInput = gc.inputTextField.textComponent;
        dbm.UINameInput = gc.inputNameField.textComponent;

        gc.screenText = Txt("ScreenText", canvas, "", false);
        Text doorText = Txt("DoorText", canvas, "", false);
        gc.doorText = doorText.gameObject;
        dbm.DoorOutput = doorText;
        gc.quitText = Txt("QuitText", canvas, "Press Return to quit");
        gc.quitText.enabled = false;

        // ERWIN OS, off until the PC is used
        OperatingSystem os = Obj("OS", canvas, 0, 0, typeof(OperatingSystem)).GetComponent<OperatingSystem>();
        os.DBM = dbm;
        os.GC = gc;
        os.output = Txt("OSOutput", os.gameObject, "");
        os.input = Field("OSInput", os.gameObject, 10);
        gc.OS = os.gameObject;
        os.gameObject.SetActive(false);

        // the clock, the disk counter
        GameObject clock = Obj("Clock", null, -8.5f, 4, typeof(Clock), typeof(Animator));
        Art(clock);
        clock.GetComponent<Clock>().clockFaces = Sprites(5);
        gc.clock = clock;
        DiskCounter counter = Obj("DiskCounter", canvas, 0, 0, typeof(DiskCounter), typeof(Animator), typeof(Text)).GetComponent<DiskCounter>();
        counter.player = pc;

        // the grey fader: its opening fade starts the game (CutscenePlayer waits for a key, then switches its own
        // object off: a child, so that GreyFader stays to be found), its other clips end the game
        GameObject fader = Obj("GreyFader", null, 0, 0, typeof(Animator), typeof(GreyFadeController));
        Art(fader);
        GreyFadeController grey = fader.GetComponent<GreyFadeController>();
        grey.player = Obj("Cutscene", fader, 0, 0, typeof(CutscenePlayer)).GetComponent<CutscenePlayer>();
        grey.player.player = pc;
        Animator fade = fader.GetComponent<Animator>();
        fade.AddEvent("GreyFadeIn", 2f, "StartGame");
        fade.AddEvent("FadeToGreyEnd", 3f, "EndGame");
        fade.AddEvent("FadeToWhite", 2f, "Neon");
        fade.Play("GreyFadeIn");

        LiftUpCont lift = Obj("LiftUp", null, 0, 0, typeof(LiftUpCont), typeof(Animator)).GetComponent<LiftUpCont>();
        Art(lift.gameObject);
        lift.player = guyArt;
        lift.GetComponent<Animator>().AddEvent("Climb", 1f, "reenable");
        pc.liftUp = lift;

        Anomaly anomaly = Obj("Anomaly", null, 0, 0, typeof(Anomaly)).GetComponent<Anomaly>();
        anomaly.box = Obj("Box", anomaly.gameObject);
        Art(anomaly.box);
        anomaly.gameObject.SetActive(false);
        gcGO.GetComponent<SpellAfects>().anomaly = anomaly;

        Art(Obj("DoorAfterGlow"));
        Obj("AnalyticsController", null, 0, 0, typeof(AnalyticsController), typeof(AnalyticsEventTracker));

        // GameCont's own fields
        gc.DBM = dbm;
        gc.Boat = boat;
        gc.Man = guy;
        gc.Background = background;
        gc.Levels = levels;
        gc.LevelLayer = layer.transform;
        gc.Items = items;
        gc.publicSpells = new[] { "LETUM", "UMBRA", "NAVIS", "DONUM", "DESES" };
        gc.spellDescs = new[] { "Death: the world starts over.", "Shadow: night falls at once.", "Ship: the boat is thrown forward.",
            "Gift: something washes up.", "Idle: the drones gather." };
        gc.textPrompts = new[] { "Write something to a stranger...", "What would you tell the next sailor?", "How was your day?",
            "Say something kind." };
        gc.badwords = new[] { "DAMN", "SHIT", "FUCK", "BITCH" };   // upper case; not HELL: it would catch "Hello"
    }

    // ------------------------------------------------------------------ GameDry

    static GameObject[] DryLevels()
    {
        GameObject plain = Obj("Dry Level 0");
        GameObject rock = Obj("Dry Level 1");
        Ground(rock, 3, -3.35f, 1.5f, 0.5f);
        GameObject monolith = Obj("Dry Level 2");
        Put<Monolith>("Monolith", monolith, 4, -3.85f);
        return new[] { plain, rock, monolith };
    }

    static void GameDry()
    {
        DryGameCont dgc = Obj("GameController", null, 0, 0, typeof(DryGameCont)).GetComponent<DryGameCont>();
        Ground(null, 0, -3.85f, 40);
        GameObject guy = Obj("Guy", null, -6, -3.85f, typeof(Animator), typeof(AudioSource));
        Art(guy);
        Body(guy, 1, 1, RigidbodyConstraints2D.FreezeRotation);
        // his box starts 0.01 over his feet: DryPlayerCont's ground ray from his feet must not hit himself (Unity's
        // raycasts skip the man's layer; the stand-in has no layers)
        Box(guy, 0.5f, 1, 0, 0.51f);
        dgc.Man = guy.AddComponent<DryPlayerCont>();
        dgc.LevelLayer = Obj("LevelLayer");
        dgc.DryLevels = dryLevels;
        dgc.Background = Obj("Background", null, 0, 0, typeof(CloudParalax)).GetComponent<CloudParalax>();
        dgc.Background.layers = new[] { Obj("Clouds 0", dgc.Background.gameObject, 0, 3.5f), Obj("Clouds 1", dgc.Background.gameObject, -6, 3) };
        foreach (GameObject l in dgc.Background.layers) Art(l);
        dgc.quitText = Txt("QuitText", Obj("Canvas"), "Press Return to quit");
        dgc.quitText.enabled = false;
    }
}
