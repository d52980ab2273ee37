// The engine's part, as the scene files would hold it: each build index's objects, components and
// field values, and which control calls which handler. All the game's logic stays in src/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Vehicles.Ball;

/// <summary>
/// Builds each scene's objects in code when the scene manager loads an index, and turns typed
/// commands into clicks, control changes, input and time steps. The builders share the wired table
/// and each clears it first, so only the loaded scene's handlers can run.
/// </summary>
public static class Scenes
{
    /// <summary>The handler each control of the loaded scene calls, by the control's name.</summary>
    public static readonly Dictionary<string, Action> wired = new Dictionary<string, Action>();

    /// <summary>
    /// Program calls this before loading index 0, so it must run before any LoadScene; index 0 is
    /// the menu, and 1 and 2 are the two variants of the game scene.
    /// </summary>
    public static void Register()
    {
        SceneManager.AddScene(0, Menu);
        SceneManager.AddScene(1, () => Game(true));
        SceneManager.AddScene(2, () => Game(false));
    }

    /// <summary>
    /// A null parent leaves the object at the root; otherwise it is put under the parent's
    /// transform.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, params Type[] types)
    {
        var go = new GameObject(name, types);
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>
    /// UI objects get a RectTransform ahead of their component, and the caller receives the
    /// component of type T rather than the object.
    /// </summary>
    static T Ui<T>(string name, GameObject parent) where T : Component
    {
        return Obj(name, parent, typeof(RectTransform), typeof(T)).GetComponent<T>();
    }

    /// <summary>
    /// Passing active false builds the panel hidden, as the loading, pause, options, winner and
    /// lost panels start out.
    /// </summary>
    static GameObject Panel(string name, GameObject parent, bool active = true)
    {
        GameObject go = Ui<Image>(name, parent).gameObject;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Callers never need the Button component, so it is dropped and only the wiring by name
    /// matters.
    /// </summary>
    static void Button(string name, GameObject parent, Action handler)
    {
        Control<Button>(name, parent, handler);
    }

    /// <summary>
    /// The handler is stored under the control's name and replaces any earlier one of that name, so
    /// names must differ within a scene for Click and Set to reach the right handler.
    /// </summary>
    static T Control<T>(string name, GameObject parent, Action handler) where T : Component
    {
        wired[name] = handler;
        return Ui<T>(name, parent);
    }

    /// <summary>
    /// Look reports the Animator's last trigger, so animated icons show up once something triggers
    /// them.
    /// </summary>
    static Image Animated(string name, GameObject parent)
    {
        Image image = Ui<Image>(name, parent);
        image.gameObject.AddComponent<Animator>();
        return image;
    }

    /// <summary>
    /// The clip has seconds times 44100 samples at 44100 Hz on one channel, so it lasts the given
    /// seconds: 120 s gives 5292000 samples.
    /// </summary>
    static AudioSource Sound(string name, GameObject parent, float seconds)
    {
        AudioSource source = Obj(name, parent, typeof(AudioSource)).GetComponent<AudioSource>();
        source.clip = AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        return source;
    }

    /// <summary>
    /// Gives MainMenu every panel, text, icon, control and sound it expects; the four panels share
    /// one canvas.
    /// </summary>
    static void Menu()
    {
        // Drops the previous scene's handlers before this scene's are wired.
        wired.Clear();
        MainMenu menu = Obj("Menu", null, typeof(MainMenu)).GetComponent<MainMenu>();
        GameObject canvas = Obj("Canvas", null, typeof(RectTransform));
        // Each panel is kept in a local for parenting its controls and is also given to the menu.
        GameObject main = menu.mainMenu = Panel("MainPanel", canvas);
        GameObject options = menu.optionsMenu = Panel("OptionsPanel", canvas);
        GameObject about = menu.aboutMenu = Panel("AboutPanel", canvas);
        GameObject layouts = menu.ctrlLayoutMenu = Panel("CtrlLayoutPanel", canvas);
        menu.mileageText = Ui<Text>("Mileage", main);
        menu.introText = Ui<Text>("IntroText", canvas).gameObject;
        menu.traka = Obj("Traka", null);
        menu.toonSportsCar = Obj("ToonSportsCar", null);
        menu.ikona1 = Animated("Icon1", main);
        menu.ikona2 = Animated("Icon2", main);
        menu.ikona3 = Animated("Icon3", main);
        menu.ikona4 = Animated("Icon4", main);

        // The name field is not wired, so Set writes its text but calls no handler for it.
        menu.optionsName = Ui<InputField>("Name", options);
        // These controls are wired, so Set calls the handler right after writing the new value,
        // much as a change event would.
        menu.sliderMusic = Control<Slider>("Music", options, menu.OnMusicValueChanged);
        menu.sliderSound = Control<Slider>("Sound", options, menu.OnSoundValueChanged);
        menu.toogleTilt = Control<Toggle>("Tilt", options, menu.OnTiltChange);
        menu.sliderSensitivity = Control<Slider>("Sensitivity", options, menu.OnSensitivityValueChanged);
        // Index i of each array goes to the field with the same number, from Layout0Image and
        // Layout0Preview up to Layout5Image and Layout5Preview.
        Image[] img = Enumerable.Range(0, 6).Select(i => Ui<Image>("Layout" + i + "Image", layouts)).ToArray();
        Image[] preview = Enumerable.Range(0, 6).Select(i => Ui<Image>("Layout" + i + "Preview", layouts)).ToArray();
        menu.ctrLayoutImg0 = img[0]; menu.ctrLayoutImg1 = img[1]; menu.ctrLayoutImg2 = img[2];
        menu.ctrLayoutImg3 = img[3]; menu.ctrLayoutImg4 = img[4]; menu.ctrLayoutImg5 = img[5];
        menu.ctrLayoutImgPreview0 = preview[0]; menu.ctrLayoutImgPreview1 = preview[1]; menu.ctrLayoutImgPreview2 = preview[2];
        menu.ctrLayoutImgPreview3 = preview[3]; menu.ctrLayoutImgPreview4 = preview[4]; menu.ctrLayoutImgPreview5 = preview[5];

        // The bar is a child of the loading image, which starts hidden, so the bar shows only with
        // it.
        menu.loadingImage = Panel("LoadingImage", canvas, false);
        menu.loadingBar = Ui<Slider>("LoadingBar", menu.loadingImage);
        menu.pingAudio = Sound("Ping", menu.gameObject, 0.3f);
        menu.clickAudio = Sound("Click", menu.gameObject, 0.2f);
        // The clip lengths decide how long each sound plays on the engine's clock, and only the
        // music starts at once.
        menu.bgMusic = Sound("BgMusic", menu.gameObject, 120f);
        menu.bgMusic.Play();

        // The two play buttons differ only in the number passed to playClickAsync.
        Button("Play", main, () => menu.playClickAsync(1));
        Button("PlayRandom", main, () => menu.playClickAsync(2));
        Button("Settings", main, menu.settingsClick);
        Button("About", main, menu.aboutClick);
        Button("Quit", main, menu.quitClick);
        Button("Geo", main, menu.OnGeoClick);
        Button("Multiplayer", main, menu.multiPlayerClick);
        Button("OptionsOK", options, menu.OnOptionsOKClick);
        Button("Advanced", options, menu.OnOptionsAdvancedClick);
        Button("AboutOK", about, menu.OnAboutOKClick);
        Button("CtrlLayoutOK", layouts, menu.OnCtrlLayoutOKClick);
        // Copying i into layout gives each lambda its own number; capturing i would make every
        // button pass 6.
        for (int i = 0; i < 6; i++)
        {
            int layout = i;
            Button("Layout" + i, layouts, () => menu.OnLayoutButtonClick(layout));
        }

        // These two objects carry only their component and get no fields set here.
        Obj("Admanager", null, typeof(Admanager));
        Obj("FBManager", null, typeof(FBManager));
    }

    /// <summary>Index 1 plays pack 1 level 1 from the level file; index 2 a generated track.</summary>
    static void Game(bool fromFile)
    {
        // After this clear, the lost panel's Restart and WatchVideo are the only wired controls in
        // the game scene.
        wired.Clear();
        Manager m = Obj("Manager", null, typeof(Manager)).GetComponent<Manager>();
        // Index 1 becomes pack 1 level 1, and index 2 becomes pack 2 level 5; these numbers also
        // pick the best-time key and the pickup group.
        m.levelpackselected = fromFile ? 1 : 2;
        m.levelselected = fromFile ? 1 : 5;
        m.levelName = fromFile ? "Meadow" : "Random road";
        m.levelFileName = fromFile ? "level1" : "RND05";
        m.tilechar = 'A';
        m.curved = 1f;
        m.amplituda = 0.5f;
        m.iterator = 0.1f;
        // The file level gets 3 lives, 3 jumps and a clock that counts down from 30. The generated
        // track gets 0 of each, so its clock counts up.
        m.numberOfLives = fromFile ? 3 : 0;
        m.numberOfJumps = fromFile ? 3 : 0;
        m.originalInicijalnaStoperica = fromFile ? 30 : 0;
        // Ball physics values are the same for both indexes.
        m.d_mass = 1f;
        m.d_drag = 0.3f;
        m.d_angularDrag = 0.5f;
        m.d_movePower = 6f;
        m.d_maxAngularVelocity = 25f;
        m.d_jumpPower = 1f;
        m.bojatekstaT = new Color(1, 1, 1, 1);
        m.bojatekstaG = new Color(1, 0.9f, 0, 1);
        m.bojatekstaM = new Color(0, 1, 0.4f, 1);
        m.ranknames = new[] { "Beginner", "Learner", "Driver", "Racer", "Pilot", "Expert", "Master", "Champion", "Legend" };
        m.metalImpact = Sound("MetalImpact", m.gameObject, 0.5f);
        m.inGameMusic = Sound("InGameMusic", m.gameObject, 120f);
        m.inGameMusic.Play();

        m.track = Obj("Track", null, typeof(tiles)).GetComponent<tiles>();
        m.track.transform.position = new Vector3(-6, 0, 0);
        // The collider is a flat rectangle 100 wide and 2110 long, from z -10 to 2100, set one
        // unit down. Triangles 0,1,2 and 0,2,3 split it along one diagonal.
        m.ColliderTrack = Obj("ColliderTrack", null, typeof(MeshCollider));
        m.ColliderTrack.transform.position = new Vector3(0, -1, 0);
        m.ColliderTrack.GetComponent<MeshCollider>().sharedMesh = new Mesh
        {
            vertices = new[] { new Vector3(-50, 0, -10), new Vector3(-50, 0, 2100), new Vector3(50, 0, 2100), new Vector3(50, 0, -10) },
            triangles = new[] { 0, 1, 2, 0, 2, 3 }
        };

        // Rigidbody, Ball and BallUserControl share one object, so each GetComponent below finds
        // its part there, and the camera follows that transform.
        GameObject ballObject = Obj("Ball", null, typeof(Rigidbody), typeof(Ball), typeof(BallUserControl));
        ballObject.transform.position = new Vector3(0, 1, 2);
        Ball ball = ballObject.GetComponent<Ball>();
        // The array index becomes both the name's number and the slot in SFXSound: Sfx3 is at
        // index 3 and lasts 1.5 s.
        float[] clips = { 1f, 0.3f, 0.5f, 1.5f, 2.2f, 3f, 6f, 11f, 0.4f };
        ball.SFXSound = clips.Select((length, i) => Sound("Sfx" + i, ballObject, length)).ToArray();
        ball.m_Particle = Obj("Sparks", null, typeof(ParticleSystem));

        GameObject hud = Obj("Hud", null, typeof(RectTransform));
        // The same BallUserControl goes to the Manager, whose Start calls StartujIgru on it, and
        // to the local that fills the HUD fields.
        BallUserControl control = m.ball = ballObject.GetComponent<BallUserControl>();
        control.autic = Obj("Car", null);
        control.infLivesPicture = Ui<Image>("InfiniteLives", hud).gameObject;
        control.infJumpsPicture = Ui<Image>("InfiniteJumps", hud).gameObject;
        control.speedMtrNeedle = Ui<Image>("SpeedNeedle", hud).gameObject;
        control.fireworks = Obj("Fireworks", null, typeof(ParticleSystem));
        control.pausebutton = Ui<Button>("PauseButton", hud).gameObject;
        control.stopericaText = Ui<Text>("Clock", hud);
        control.milesToGoText = Ui<Text>("MilesToGo", hud);
        control.statText = Ui<Text>("Stat", hud);
        control.statMileage = Ui<Text>("StatMileage", hud);
        control.speedtext = Ui<Text>("Speed", hud);
        // Ten hearts and ten jump icons, each with an Animator, so Look can report the trigger
        // last set on any of them.
        control.srca = Enumerable.Range(0, 10).Select(i => Animated("Heart" + i, hud).gameObject).ToArray();
        ball.skok = Enumerable.Range(0, 10).Select(i => Animated("JumpIcon" + i, hud).gameObject).ToArray();

        // The MainCamera tag lets Camera.main find this rig, and its FreeLookCam follows the ball.
        GameObject rig = m.freeLookCamera = Obj("Camera", null, typeof(Camera), typeof(FreeLookCam));
        rig.tag = "MainCamera";
        rig.transform.position = new Vector3(0, 3, -4);
        rig.GetComponent<FreeLookCam>().m_Target = ballObject.transform;

        m.pickupsContainer = Obj("Pickups", null, typeof(PickupContainerManager));
        // The group names follow pack_level, as PickupContainerManager.LoadAddOns matches them:
        // index 1 matches 1_1 and index 2 matches 2_5. Each group holds an ExtraTime and an
        // ExtraLife.
        foreach (string group in new[] { "1_1", "1_2", "2_5" })
        {
            GameObject g = Obj(group, m.pickupsContainer);
            Obj("ExtraTime", g);
            Obj("ExtraLife", g);
        }

        m.levelPackTileText = Ui<Text>("LevelPack", hud);
        m.levelPackTileText.text = fromFile ? "Pack 1" : "Random";
        m.flashText = Ui<Text>("Flash", hud);
        m.notifyText = Ui<Text>("Notice", hud);
        // These panels start hidden; Manager's lose and win handlers turn on the lost and winner
        // panels.
        m.pausemenuPanel = Panel("PauseMenu", hud, false);
        m.optionsMenu = Panel("OptionsMenu", hud, false);
        m.winnerPanel = Panel("Winner", hud, false);
        m.lostPanel = Panel("Lost", hud, false);
        m.lostText = Ui<Text>("LostText", m.lostPanel);
        Button("Restart", m.lostPanel, m.youLostOnRestartLevelClick);
        Button("WatchVideo", m.lostPanel, m.youLostOnWatchVideoClick);
        // The three level buttons carry a Button but are not wired, so clicking Level1 prints that
        // no such button is on screen.
        for (int i = 1; i <= 3; i++)
        {
            GameObject level = Obj("Level" + i, hud, typeof(RectTransform), typeof(Button), typeof(ButtonTextFlash));
            Ui<Text>("Level" + i + "Label", level).text = i.ToString();
        }
    }

    /// <summary>One typed command, as the README lists them.</summary>
    public static void Command(string line)
    {
        // The line splits into at most three words and repeated spaces are dropped, so the third
        // word keeps the rest of the line: "set Name Ann Lee" gives set, Name and "Ann Lee".
        string[] w = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        // A blank line does nothing.
        if (w.Length == 0) return;
        // A missing argument, an unparsable number or a lookup of an unknown key prints the line
        // back and keeps the loop going. Other exceptions still propagate.
        try
        {
            switch (w[0])
            {
                case "click": Click(w[1]); break;
                case "set": Set(w[1], w[2]); break;
                case "key": Input.PressKey(w[1]); break;
                case "axis": Input.SetAxis(w[1], Number(w[2])); break;
                case "hold": Input.SetButton(w[1], true); break;
                case "release": Input.SetButton(w[1], false); break;
                // wait runs the engine for the given seconds.
                case "wait": Engine.Run(Number(w[1])); break;
                // After loading, one frame runs, as Main does after loading index 0.
                case "load": SceneManager.LoadScene(int.Parse(w[1])); Engine.Frame(); break;
                case "look": Look(); break;
                // Main's loop checks Application.hasQuit before each read.
                case "quit": Application.Quit(); break;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is KeyNotFoundException)
        {
            Console.WriteLine("can't do: " + line);
        }
    }

    static float Number(string s)
    {
        // The invariant culture makes a dot the decimal mark whatever the machine's locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static void Click(string name)
    {
        // The handler runs only when an object of that name is found, carries a Button and was
        // wired in the current scene; any other case prints a message.
        GameObject go = GameObject.Find(name);
        if (go != null && go.GetComponent<Button>() != null && wired.ContainsKey(name)) wired[name]();
        else Console.WriteLine("no button " + name + " on screen");
    }

    static void Set(string name, string value)
    {
        GameObject go = GameObject.Find(name);
        Slider slider = go != null ? go.GetComponent<Slider>() : null;
        Toggle toggle = go != null ? go.GetComponent<Toggle>() : null;
        InputField field = go != null ? go.GetComponent<InputField>() : null;
        // A non-interactable slider is refused before anything is written, and its handler does
        // not run.
        if (slider != null && !slider.interactable)
        {
            Console.WriteLine(name + " is locked");
            return;
        }
        // The first of slider, toggle or field found takes the value, in that order. A toggle
        // turns on only for "on" or "true", so "yes" turns it off.
        if (slider != null) slider.value = Number(value);
        else if (toggle != null) toggle.isOn = value == "on" || value == "true";
        else if (field != null) field.text = value;
        else
        {
            Console.WriteLine("no control " + name + " to set");
            return;
        }
        // The wired handler runs only after the value is written; an unwired control such as the
        // name field just keeps its new value.
        if (wired.ContainsKey(name)) wired[name]();
    }

    /// <summary>Prints every active object with a UI part, and its state.</summary>
    static void Look()
    {
        // Active components are grouped by their object. An image counts only while enabled, an
        // animator only after a trigger, and a particle system only after a play. An object with
        // no part to show prints nothing.
        foreach (IGrouping<GameObject, Component> go in Engine.Active<Component>().GroupBy(c => c.gameObject))
        {
            var parts = new List<string>();
            foreach (Component c in go)
            {
                if (c is Text t) parts.Add("\"" + t.text + "\"");
                else if (c is InputField f) parts.Add("field \"" + f.text + "\"");
                else if (c is Slider s) parts.Add(string.Format(CultureInfo.InvariantCulture, "slider {0:0.00}{1}", s.value, s.interactable ? "" : " locked"));
                else if (c is Toggle tg) parts.Add(tg.isOn ? "on" : "off");
                else if (c is Button) parts.Add("button");
                else if (c is Image i && i.enabled) parts.Add("shown");
                else if (c is Animator a && a.lastTrigger != null) parts.Add("trigger " + a.lastTrigger);
                else if (c is ParticleSystem p && p.plays > 0) parts.Add("played " + p.plays);
                else if (c is Rigidbody rb) parts.Add(string.Format(CultureInfo.InvariantCulture, "at {0}, {1:0.0} m/s", rb.transform.position, rb.velocity.magnitude));
            }
            if (parts.Count > 0) Console.WriteLine(go.Key.name + ": " + string.Join(", ", parts));
        }
    }
}
