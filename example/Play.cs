// The engine's part, on the engine stand-in in stubs/: builds scene 0 (a menu) and, when a script loads level 1, the
// race; runs frames of 1/60 s; passes clicks and triggers on; and prints one line of what the scene shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Keeps the current scene's scripts for Do, Click and Line. The scene itself belongs to the static
/// Engine, so a new Play ends the last one. player, runner, track and coin stay null until Step
/// finds that level 1 has been loaded.
/// </summary>
public class Play
{
    public const float Frame = 1f / 60;
    public LevelMoveHorse horses;
    public RCCCarChange vehicles;
    public movesphere player;
    public moveHorse runner;
    public TileManager1 track;
    public coinRotate coin;

    /// <summary>
    /// Arguments containing '=' become preferences, and the rest are actions run in order, each
    /// printing a line. A missing or unknown menu name returns 2.
    /// </summary>
    public static int Main(string[] args)
    {
        if (args.Length == 0 || args[0] != "horses" && args[0] != "vehicles")
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- horses|vehicles [KEY=VALUE ...] ACTION ...");
            return 2;
        }
        var play = new Play(args[0], args.Skip(1).Where(a => a.Contains('=')).ToArray());
        Console.WriteLine(play.Line());
        foreach (var action in args.Skip(1).Where(a => !a.Contains('=')))
            Console.WriteLine(play.Do(action));
        return 0;
    }

    /// <summary>Builds scene 0 with the menu ("horses" or "vehicles") and runs its first frame.</summary>
    public Play(string menu, params string[] prefs)
    {
        // Clears any earlier Play's objects and coroutines and sets level 0. It must come before
        // the first new GameObject, which registers itself in Engine.objects.
        Application.LoadLevel(0);
        // Values are read with the invariant culture, so "CS=12.9" gives 12.9 on any locale.
        // PlayerPrefs is static, and LoadLevel leaves it as it is.
        foreach (var pref in prefs.Select(p => p.Split('=')))
            PlayerPrefs.SetFloat(pref[0], float.Parse(pref[1], CultureInfo.InvariantCulture));
        // Camera.main finds the camera by this tag. The horse menu's script sits on this object,
        // so its transform is the camera's.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        if (menu == "horses")
        {
            horses = camera.AddComponent<LevelMoveHorse>();
            var cubes = Enumerable.Range(0, 4).Select(i => At(new GameObject("Cube" + (i + 1)), i)).ToArray();
            (horses.Cube1, horses.Cube2, horses.Cube3, horses.Cube4) = (cubes[0], cubes[1], cubes[2], cubes[3]);
            horses.PrevButtton = Add<Button>("PrevButtton").gameObject;
            horses.NextButtton = Add<Button>("NextButtton").gameObject;
        }
        else
        {
            vehicles = Add<RCCCarChange>("Vehicle Menu");
            for (int i = 0; i < 4; i++)
            {
                var car = Add<RCCCarControllerV2>("Vehicle" + (i + 1));
                At(car.gameObject, i);
                // MenuTests expects the menu's first frame to turn these flags off.
                car.canControl = car.runEngineAtAwake = car.engineRunning = true;
            }
            vehicles.prev = Add<Button>("prev").gameObject;
            vehicles.next = Add<Button>("next").gameObject;
            vehicles.btnSound = Add<Image>("btnSound").gameObject;
        }
        // Fill runs before the first Step, whose frame sends Awake and Start, so the scripts see
        // no empty public object fields.
        Fill();
        Step();
    }

    /// <summary>One action (a click, "hit:TAG" or "wait:SECONDS"), its frames, and the line after them.</summary>
    public string Do(string action)
    {
        var frames = 1;
        if (action.StartsWith("hit:"))
        {
            // "hit:Life" makes an object named and tagged Life, with a Collider, and passes it to
            // OnTriggerEnter. The object stays in the scene, where tests find it by tag.
            var trigger = new GameObject(action.Substring(4)) { tag = action.Substring(4) }.AddComponent<Collider>();
            // In a menu both horses are null, so a hit just runs one frame.
            foreach (var horse in new MonoBehaviour[] { player, runner }.Where(h => h != null))
                horse.gameObject.SendMessage("OnTriggerEnter", trigger);
        }
        else if (action.StartsWith("wait:"))
            frames = Math.Max(1, (int)Math.Round(float.Parse(action.Substring(5), CultureInfo.InvariantCulture) / Frame));
        else
            Click(action);
        // A wait runs round(SECONDS / Frame) frames, at least one: wait:1.4 runs 84, and wait:0
        // runs one.
        for (int i = 0; i < frames; i++)
            Step();
        return Line();
    }

    /// <summary>A click reaches the script only while its button is shown and interactable.</summary>
    void Click(string method)
    {
        // Methods without a button, such as OnSelect, map to null and are always delivered.
        var button = method switch
        {
            "Next" => horses?.NextButtton, "prev" => horses?.PrevButtton,
            "OnNext" => vehicles?.next, "OnPrevious" => vehicles?.prev,
            "OnLeft" => player?.btnLeft, "OnRight" => player?.btnRight,
            _ => null
        };
        // With no Button component the ?. gives null, not false, so only an inactive object or
        // interactable false drops the click. At index 0 "prev" is dropped.
        if (button != null && (!button.activeSelf || button.GetComponent<Button>()?.interactable == false))
            return;
        // The player comes first because horses still holds the menu script after level 1 loads.
        MonoBehaviour target = player != null ? player : horses != null ? horses : vehicles;
        target.gameObject.SendMessage(method);
    }

    void Step()
    {
        // A script's LoadLevel(1) only clears the scene, so the race is built here on the next
        // Step. The null check builds it once.
        if (Application.loadedLevel == 1 && player == null)
        {
            player = Horse<movesphere>("Player");
            // Set before Fill, which would otherwise give anim an Animation on a separate object.
            player.anim = player.GetComponent<Animation>();
            runner = Horse<moveHorse>("Runner");
            track = Add<TileManager1>("Track");
            // The prefabs are not children of the track, so Tiles leaves them out.
            track.tilePrefebs = new[] { new GameObject("Tile1"), new GameObject("Tile2"), new GameObject("Tile3") };
            coin = Add<coinRotate>("Coin");
            coin.isRotateY = true;
            Fill();
            // Fill's new objects start active, so these are hidden before the race's first Awake
            // and Start.
            foreach (var image in new[] { player.PowerImg1, player.PowerImg2, player.PowerImg3 })
                image.SetActive(false);
        }
        Engine.RunFrame(Frame);
    }

    public string Line()
    {
        var head = $"level {Application.loadedLevel} HorseSelect {GlobalData.HorseSelect} HorseNo {GlobalData.HorseNo}";
        if (player != null)
        {
            var p = player;
            return $"{head} velocity {p.GetComponent<Rigidbody>().velocity} PowerCount {p.PowerCount} Life {GlobalData.Life}"
                + $" LateAdd {GlobalData.LateAdd} LBoost {GlobalData.LBoost} timeScale {Time.timeScale}"
                + $" materials {p.currentRenderer1.material?.name},{p.currentRenderer3.material?.name},{p.currentRenderer4.material?.name}"
                + $" animation {Animating(p)} sounds {Playing(p.HorseRun, p.BGSOUND, p.Booster, p.Getpoint, p.HitSound1)}"
                + $" shown {Shown(p.btnLeft, p.btnRight, p.btnLeft1, p.btnRight1, p.PowerImg1, p.PowerImg2, p.PowerImg3, p.ImgBoost2, p.ImgBoost3, p.Particals, p.LFCanvas, p.PointPart)}"
                + $" tiles {Tiles().Length} coin {coin.transform.eulerAngles.y:0.##}"
                + $" runner {runner.GetComponent<Rigidbody>().velocity} {Animating(runner)}";
        }
        if (horses != null)
            return $"{head} index {horses.moveIndx} camera {horses.transform.position} clickable {Clickable(horses.PrevButtton, horses.NextButtton)}"
                + $" shown {Shown(horses.loading)} sounds {Playing(horses.BtnSound)}";
        var v = vehicles;
        return $"{head} camera {Camera.main.transform.position} clickable {Clickable(v.prev, v.next)}"
            + $" shown {Shown(v.loading, v.H1Speed, v.H2Speed, v.H3Speed, v.H4Speed)} coins {v.countCoinText.text} best {v.HighScoreText.text}"
            + $" sounds {Playing(v.LS_BG, v.LS_BGRun, v.BtnSound)} sprite {v.btnSound.GetComponent<Image>().sprite.name} url {Application.openedURL ?? "-"}";
    }

    /// <summary>The track's tiles, in the order they were laid.</summary>
    public GameObject[] Tiles() => Engine.objects.Where(o => o.transform.parent == track.transform).ToArray();

    /// <summary>
    /// An empty list prints "-", so each part of the line stays one word.
    /// </summary>
    static string Names(Object[] objects) => objects.Length == 0 ? "-" : string.Join(",", objects.Select(o => o.name));
    static string Shown(params GameObject[] objects) => Names(objects.Where(o => o.activeSelf).ToArray());
    static string Clickable(params GameObject[] buttons) => Names(buttons.Where(b => b.GetComponent<Button>().interactable).ToArray());
    static string Playing(params AudioSource[] sounds) => Names(sounds.Where(s => s.isPlaying).ToArray());
    /// <summary>
    /// Any clip other than these two, or none, prints "-".
    /// </summary>
    static string Animating(Component horse) =>
        new[] { "horse_jump", "horse_galloping" }.FirstOrDefault(horse.GetComponent<Animation>().IsPlaying) ?? "-";

    static T Add<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

    static Transform At(GameObject thing, int index)
    {
        thing.transform.position = new Vector3(10 * index, 0, 0);
        return thing.transform;
    }

    static T Horse<T>(string name) where T : Component
    {
        var horse = new GameObject(name);
        horse.AddComponent<Animation>();
        horse.AddComponent<Rigidbody>();
        horse.AddComponent<CharacterController>();
        return horse.AddComponent<T>();
    }

    /// <summary>As the engine's scene loading does: each Inspector field left empty gets a plain object named after it.</summary>
    static void Fill()
    {
        // Each null public field of a scene MonoBehaviour is filled. A Component type gets a new
        // object of the field's name holding that component, GameObject gets a new object, and
        // other engine Objects such as Material get a new instance. Strings and arrays stay null.
        foreach (var script in Object.FindObjectsOfType<MonoBehaviour>())
            foreach (var field in script.GetType().GetFields().Where(f => f.GetValue(script) == null))
            {
                var type = field.FieldType;
                var value = typeof(Component).IsAssignableFrom(type) ? new GameObject(field.Name).AddComponent(type)
                    : type == typeof(GameObject) ? new GameObject(field.Name)
                    : typeof(Object).IsAssignableFrom(type) ? (Object)Activator.CreateInstance(type) : null;
                if (value == null) continue;
                // Naming the component too makes Names print the field name.
                value.name = field.Name;
                field.SetValue(script, value);
            }
    }
}
