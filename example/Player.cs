// The host's part: builds the levels and prefabs as the editor's scene files would, runs the player loop as an Android
// phone at 30 frames a second, and takes typed commands in place of touches and the back key.
using System;
using System.Linq;
using UnityEngine;

public static class Player
{
    /// <summary>
    /// Screen size comes from exactly two arguments, width then height. Any other count falls back
    /// to 640 by 960, and a pair that is not numeric makes int.Parse throw before anything starts.
    /// </summary>
    public static void Main(string[] args)
    {
        Start(args.Length == 2 ? int.Parse(args[0]) : 640, args.Length == 2 ? int.Parse(args[1]) : 960);
        string line;
        // Commands run until something calls Application.Quit, which sets isPlaying false, or
        // until standard input ends and ReadLine returns null.
        while (Application.isPlaying && (line = Console.ReadLine()) != null)
            Run(line);
    }

    /// <summary>
    /// Resets the static engine state so it can be called again with another screen size. The level
    /// list is cleared before the builders are added, so their indexes stay 0 for the menu, 1 for
    /// dress-up and 2 for the demo.
    /// </summary>
    public static void Start(int width, int height)
    {
        Screen.width = width;
        Screen.height = height;
        Application.platform = RuntimePlatform.Android;
        Application.isPlaying = true;
        Time.deltaTime = 1f / 30f;
        Application.levels.Clear();
        Application.levels.AddRange(new Action[] { BuildMenu, BuildDressUp, BuildDemo });

        // Both prefabs are built before any level, and this button has no message target and no
        // click method. Resources.Load finds them by these keys, and a later Start overwrites the
        // entries instead of adding new ones.
        var changeButton = Button("ChangeButton", 0f, 0f, null, "");
        changeButton.gameObject.AddComponent<ButtonID>().spriteButton = changeButton.GetComponent<tk2dSlicedSprite>();
        Resources.prefabs["ChangeButton"] = changeButton.gameObject;
        var glitter = new GameObject("Glitter");
        glitter.AddComponent<ParticleSystem>();
        Resources.prefabs["Glitter"] = glitter;

        // LoadLevel only records the index. The frame that follows clears every object, the two
        // prefabs included (they stay reachable through Resources.prefabs), then builds level 0
        // and calls Awake on its scripts, whose Start waits for the next frame.
        Application.LoadLevel(0);
        Application.Frame();
    }

    public static void Run(string line)
    {
        // The line splits into at most two trimmed pieces, so the argument keeps any inner spaces.
        // A blank line gives no words, which makes command null.
        var words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        string command = words.FirstOrDefault(), argument = words.ElementAtOrDefault(1);
        switch (command)
        {
            // tap is press then release. Each touch is followed by one frame, so scripts' Update
            // sees the pressed state before the release comes.
            case "tap": case "press": case "release":
                var item = Find(argument);
                // The lookup happens before any touch, and a miss runs no frame.
                if (item == null)
                {
                    Console.WriteLine("No active button " + argument);
                    return;
                }
                if (command != "release")
                {
                    item.TouchDown();
                    Application.Frame();
                }
                if (command != "press")
                {
                    item.TouchUp();
                    Application.Frame();
                }
                break;
            // Seconds become whole frames, rounded: wait 0.14 is 0.14 × 30 = 4.2, so 4 frames. A
            // negative number runs none, and text that is not a number falls through to Unknown
            // command.
            case "wait" when float.TryParse(argument, out float seconds):
                for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
                    Application.Frame();
                break;
            // Escape is held for one frame and then released for one, so Input.GetKeyDown reports
            // it once. Without the release frame, a key still noted as held last frame would not
            // read as a new press on the next back.
            case "back":
                Input.held.Add(KeyCode.Escape);
                Application.Frame();
                Input.held.Remove(KeyCode.Escape);
                Application.Frame();
                break;
            // An index that is not a number or lies outside the builder list falls to the default
            // case instead of failing inside Frame.
            case "level" when int.TryParse(argument, out int level) && level >= 0 && level < Application.levels.Count:
                Application.LoadLevel(level);
                Application.Frame();
                break;
            case "show":
                Show();
                break;
            case "quit":
                Application.Quit();
                break;
            case null:
                break;
            default:
                Console.WriteLine("Unknown command " + line.Trim());
                break;
        }
    }

    // An active button, by its object's name or by the sprite it shows.
    static tk2dUIItem Find(string name) =>
        Application.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<tk2dUIItem>())
            .FirstOrDefault(i => i != null && (i.gameObject.name == name || i.GetComponent<tk2dBaseSprite>()?.spriteName == name));

    /// <summary>
    /// Lists every active object in list order, one line each. Objects that are inactive, or that
    /// sit under an inactive parent, are left out.
    /// </summary>
    static void Show()
    {
        foreach (var o in Application.objects.Where(o => o.activeInHierarchy))
        {
            var t = o.transform;
            string line = $"{o.name} position {t.position} scale {t.localScale} rotation {t.eulerAngles.y:0.##}";
            if (o.GetComponent<tk2dBaseSprite>() is tk2dBaseSprite sprite)
                line += $" sprite {sprite.spriteName} alpha {sprite.color.a:0.##}";
            if (o.GetComponent<Renderer>() is Renderer renderer)
                line += " texture " + (renderer.material.mainTexture?.name ?? "none");
            // GetComponentsInChildren also returns children's sources. Keeping only those on this
            // object stops a child's audio from showing twice, since the child gets its own line.
            foreach (var audio in o.GetComponentsInChildren<AudioSource>().Where(a => a.gameObject == o))
                line += $" audio {audio.clip?.name} {(audio.isPlaying ? "playing" : "stopped")}";
            Console.WriteLine(line);
        }
    }

    /// <summary>
    /// The GameObject constructor puts the object into Application.objects, so creating it is
    /// enough for it to belong to the level being built.
    /// </summary>
    static GameObject Make(string name, float x = 0f, float y = 0f, float z = 0f, Transform parent = null)
    {
        var o = new GameObject(name);
        o.transform.position = new Vector3(x, y, z);
        o.transform.parent = parent;
        return o;
    }

    /// <summary>
    /// The object and its sprite share one name, so the player's Find matches either. An empty
    /// method name sends nothing, and a null target makes the item message its own object.
    /// </summary>
    static tk2dUIItem Button(string name, float x, float y, GameObject target, string click, string up = "")
    {
        var o = Make(name, x, y, -10f);
        var sprite = o.AddComponent<tk2dSlicedSprite>();
        sprite.SetSprite(name);
        sprite.dimensions = new Vector3(1f, 1f, 0f);
        var item = o.AddComponent<tk2dUIItem>();
        item.sendMessageTarget = target;
        item.SendMessageOnClickMethodName = click;
        item.SendMessageOnUpMethodName = up;
        return item;
    }

    static GameObject Camera()
    {
        var o = Make("Main Camera", 0f, 0f, -30f);
        // An orthographic size of 5 shows 10 world units from the bottom of the screen to the top.
        o.AddComponent<Camera>().orthographicSize = 5f;
        return o;
    }

    static Transform Picture(string name, Transform parent = null)
    {
        var o = Make(name, 0f, 0f, 5f, parent);
        o.AddComponent<Renderer>();
        return o.transform;
    }

    /// <summary>
    /// GetComponent&lt;AudioSource&gt; returns the source added first, so the chime has to be the
    /// second one.
    /// </summary>
    static void BuildMenu()
    {
        var camera = Camera();
        var menu = camera.AddComponent<MenuController>();
        camera.AddComponent<AudioSource>();
        menu.asChime = camera.AddComponent<AudioSource>();
        menu.asChime.clip = new AudioClip { name = "chime" };
        menu.acBg = new AudioClip { name = "music" };
        menu.pink = new Color(1f, 0.75f, 0.8f, 1f);
        menu.trBg = Make("Background", 0f, 0f, 10f).transform;
        menu.trCover = Make("Cover", 0f, 0f, -20f).transform;
        menu.trDollCenter = Make("DollCenter").transform;
        menu.trDoll1 = Make("Doll1", -2f).transform;
        menu.trDoll2 = Make("Doll2", -1f).transform;
        menu.trDoll3 = Make("Doll3", 1f).transform;
        menu.trDoll4 = Make("Doll4", 2f).transform;
        // On release the item sends its up message before its click, so PlayButtonUp reaches the
        // camera's scripts before LoadGame.
        var play = Button("Play", 0f, -3.5f, camera, "LoadGame", "PlayButtonUp");
        play.SendMessageOnDownMethodName = "PlayButtonDown";
        menu.spriteButtonPlay = play.GetComponent<tk2dSlicedSprite>();
        menu.trButtonMoreGames = Button("MoreGames", 0f, 4.3f, camera, "MoreAppsClicked").transform;
    }

    static void BuildDressUp()
    {
        var camera = Camera();
        var game = camera.AddComponent<GameController>();
        camera.AddComponent<DataController>();
        var music = camera.AddComponent<AudioSource>();
        music.clip = new AudioClip { name = "music" };
        music.loop = true;
        music.Play();
        game.trBg = Picture("Background");
        game.trCharacter = Make("Character").transform;
        // The ten category pictures are children of Character, so hiding Character hides them all
        // through activeInHierarchy.
        game.trAccessories = Picture("Accessories", game.trCharacter);
        game.trBags = Picture("Bags", game.trCharacter);
        game.trBody = Picture("Body", game.trCharacter);
        game.trDress = Picture("Dress", game.trCharacter);
        game.trHair = Picture("Hair", game.trCharacter);
        game.trEyes = Picture("Eyes", game.trCharacter);
        game.trMouth = Picture("Mouth", game.trCharacter);
        game.trShoes = Picture("Shoes", game.trCharacter);
        game.trSkirts = Picture("Skirts", game.trCharacter);
        game.trTops = Picture("Tops", game.trCharacter);
        game.spriteBar = Make("Bar", 0f, -4.4f, -9.5f).transform;
        game.spriteLogo = Make("Logo").transform;
        game.trButtonCam = Button("Cam", 0f, -4.4f, camera, "ButtonPressedCam").transform;
        game.trButtonSound = Button("Sound", 0f, -4.4f, camera, "ButtonPressedSound").transform;
        // The sound button shows sound-on-ipad instead of its own name, so a tap can name it
        // either Sound or sound-on-ipad.
        game.trButtonSound.GetComponent<tk2dSlicedSprite>().SetSprite("sound-on-ipad");
        game.trButtonMoreGames = Button("MoreGames", 0f, 4.3f, camera, "MoreAppsClicked").transform;
        game.trButtonRefreash = Button("Refresh", 0f, 0f, camera, "ButtonPressedRefreash").transform;
        game.spritePhotoSaveMsg = Make("PhotoSaveMsg", 0f, 0f, -15f).AddComponent<tk2dSprite>();
        game.spritePhotoSaveMsg.SetSprite("photo-saved");
        game.spriteCamFlash = Make("CamFlash", 0f, 0f, -25f).AddComponent<tk2dSprite>();
        game.spriteCamFlash.SetSprite("white");
        // Three points are placed under Glitters: i = 0 gives (-1, 1), i = 1 gives (0, 0) and i =
        // 2 gives (1, -1).
        game.goGlitterList = Make("Glitters");
        for (int i = 0; i < 3; i++)
            Make("GlitterPoint" + i, i - 1f, 1f - i, 0f, game.goGlitterList.transform);
    }

    static void BuildDemo()
    {
        Camera();
        var spinner = Make("Spinner");
        spinner.AddComponent<tk2dSprite>().SetSprite("Spinner");
        spinner.AddComponent<tk2dDemoButtonController>();
        // The spin buttons send only an up message, to the spinner's controller. Reload has no
        // target, so its Reload message goes to its own object, where the reload controller is
        // added.
        Button("SpinLeft", -2f, -3f, spinner, "", "SpinLeft");
        Button("SpinRight", 2f, -3f, spinner, "", "SpinRight");
        Button("Stop", 0f, -3f, spinner, "", "StopSpinning");
        Button("Reload", 0f, 3f, null, "Reload").gameObject.AddComponent<tk2dDemoReloadController>();
    }
}
