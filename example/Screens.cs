/*
 * Builds one of two test scenes from plain GameObjects, sets each script's public fields and hooks
 * up its button listeners, then drives the scene with text commands. Build empties the engine
 * first, so every build starts from an empty object list and a null main camera. Command finds
 * objects by name in Engine.objects, acts on one of their components, and prints any exception
 * message. The show command walks the hierarchy from its roots and prints one line per object with
 * its component state.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for the start and the tests: builds a screen of the scripts, with every
/// public field they use set, and carries out the typed commands.
/// </summary>
public static class Screens
{
    public static void Build(string screen)
    {
        Engine.Reset();
        // Any name other than "settings", null included, builds the photo screen.
        if (screen == "settings")
        {
            Settings();
        }
        else
        {
            Photo();
        }
    }

    static GameObject Child(string name, Transform parent)
    {
        GameObject o = new GameObject(name);
        // Setting parent adds the object to the parent's child list, which Show and the
        // activeInHierarchy check rely on; a null parent leaves it a root.
        o.transform.parent = parent;
        return o;
    }

    /// <summary>
    /// The new() constraint matches AddComponent's; with no parent the object becomes a root.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        return Child(name, parent).AddComponent<T>();
    }

    static Sprite Blank(int size)
    {
        // The sprite covers the whole size-by-size texture, so Show prints it as, for example,
        // 64x64.
        return Sprite.Create(new Texture2D(size, size), new Rect(0, 0, size, size), Vector2.zero);
    }

    static void Photo()
    {
        // Camera.main must be set here, because the blender is attached to its GameObject two
        // lines down.
        Camera.main = Add<Camera>("Main Camera");
        CameraController camera = Add<CameraController>("CameraController");
        camera.m_fgr = Camera.main.gameObject.AddComponent<ForegroundBlender>();
        Button take = Add<Button>("TakePictureButton", camera.transform);
        // The button calls the controller's TakeAPicture, so the command "click TakePictureButton"
        // runs it.
        take.onClick.AddListener(camera.TakeAPicture);
        camera.TakePictureButton = take.gameObject;
        camera.ProgressBar = Child("ProgressBar", camera.transform);
        camera.CaptureScreenCountDown = Add<Image>("CaptureScreenCountDown");
        camera.CountDownPic = new[] { Blank(64), Blank(64), Blank(64), Blank(64) };
        camera.CaptreSound = new AudioClip { name = "CaptreSound" };
        camera.CaptreSoundTimeDown = new AudioClip { name = "CaptreSoundTimeDown" };
        camera.PreViewPicture = Add<Image>("PreViewPicture");
        // YULAN is created with a RectTransform so that the cast two lines down succeeds, and it
        // starts 1080 units below its origin.
        GameObject preview = new GameObject("YULAN", typeof(RectTransform));
        preview.transform.localPosition = new Vector3(0, -1080, 0);
        camera.YULAN = (RectTransform)preview.transform;
        // The TanKuang component takes its QRImage from a child of the same object.
        preview.AddComponent<TanKuang>().QRImage = Add<Image>("QRImage", preview.transform);
        // Clicking YULAN calls the controller's OnClick.
        preview.AddComponent<Button>().onClick.AddListener(camera.OnClick);
        camera.m_tdtext = Add<Text>("m_tdtext");
        // These three are root objects with no components; the controller only receives their
        // GameObjects.
        camera.m_string = Child("m_string", null);
        camera.m_go = Child("m_go", null);
        camera.m_About = Child("m_About", null);

        GlobuleColorScript balls = Add<GlobuleColorScript>("Balls");
        // Twenty colours, with red rising and green falling in steps of 0.05; for example, i = 10
        // gives (0.5, 0.5, 0.5).
        balls.colors = Enumerable.Range(0, 20).Select(i => new Color(i / 20f, 1 - i / 20f, 0.5f)).ToArray();
        for (int i = 0; i < 3; i++)
        {
            Image ball = Add<Image>("Ball" + i, balls.transform);
            // The balls sit 3 units apart along x, at 0, 3 and 6, and each has a child named Glow.
            ball.transform.localPosition = new Vector3(i * 3, 0, 0);
            Child("Glow", ball.transform);
        }

        SwimIMG swim = Add<SwimIMG>("SwimIMG");
        // Each quad's Renderer starts with a material that has no texture, so Show prints "texture
        // none" until a script sets one.
        swim.firstIMG = Add<Renderer>("Quad").transform;
        swim.secomdIMG = Add<Renderer>("Quad2").transform;
    }

    static void Settings()
    {
        // Every settings control is a child of SilderSet, so show prints them indented under it;
        // the message box's button and text sit one level deeper.
        SilderSet set = Add<SilderSet>("SilderSet");
        Transform t = set.transform;
        set.ShowFontSize = Add<Text>("ShowFontSize", t);
        set.FontSizeSlider = Add<Slider>("FontSizeSlider", t);
        set.ShowFontSpeed = Add<Text>("ShowFontSpeed", t);
        set.FontSpeedSlider = Add<Slider>("FontSpeedSlider", t);
        set.FontContent = Add<InputField>("FontContent", t);
        set.SaveBtn = Add<Button>("SaveBtn", t);
        set.ShowIMG = Add<Image>("ShowIMG", t);
        set.WinWidthIF = Add<InputField>("WinWidthIF", t);
        set.WinHeightIF = Add<InputField>("WinHeightIF", t);
        set.WithoutBorder = Add<Toggle>("WithoutBorder", t);
        set.TopMost = Add<Toggle>("TopMost", t);
        set.backIF = Add<InputField>("backIF", t);
        set.MessageBox = Child("MessageBox", t);
        set.MessageBoxBtn = Add<Button>("MessageBoxBtn", set.MessageBox.transform);
        set.MessageBoxContent = Add<Text>("MessageBoxContent", set.MessageBox.transform);
    }

    /// <summary>b, click NAME, type NAME TEXT, slide NAME VALUE, toggle NAME or show.</summary>
    public static void Command(string line)
    {
        // Splitting into at most three words keeps the spaces in typed text: "type FontContent
        // hello world" sets the text "hello world".
        string[] w = line.Trim().Split(new[] { ' ' }, 3);
        // Names match exactly and the first match wins. An unknown name leaves o null, and the
        // NullReferenceException that follows is caught and printed below.
        GameObject o = w.Length > 1 ? Engine.objects.Find(x => x.name == w[1]) : null;
        try
        {
            switch (w[0])
            {
                case "b":
                    // The key counts as pressed only until the end of the next Engine.Frame, which
                    // clears the pressed keys.
                    Engine.Press(KeyCode.B);
                    break;
                case "click":
                    o.GetComponent<Button>().onClick.Invoke();
                    break;
                case "type":
                    // A type command with no text empties the field.
                    o.GetComponent<InputField>().text = w.Length > 2 ? w[2] : "";
                    break;
                case "slide":
                    // A missing value makes w[2] throw, and that is caught below. The invariant
                    // culture reads "0.5" the same way on any locale.
                    o.GetComponent<Slider>().value = float.Parse(w[2], CultureInfo.InvariantCulture);
                    break;
                case "toggle":
                    // Flips the current state rather than setting a given one.
                    o.GetComponent<Toggle>().isOn = !o.GetComponent<Toggle>().isOn;
                    break;
                case "show":
                    // Starts from the roots only, since Show recurses into the children.
                    Engine.objects.Where(x => x.transform.parent == null).ToList().ForEach(x => Show(x, ""));
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
        catch (Exception e)
        {
            // Each failure is printed and swallowed, so one bad command does not end a run.
            Console.WriteLine(line + ": " + e.Message);
        }
    }

    static void Show(GameObject o, string indent)
    {
        // Uses activeSelf, so a child under an inactive parent still prints as active.
        string s = indent + o.name + (o.activeSelf ? " active" : " inactive");
        Text text = o.GetComponent<Text>();
        InputField input = o.GetComponent<InputField>();
        Slider slider = o.GetComponent<Slider>();
        Toggle toggle = o.GetComponent<Toggle>();
        Image image = o.GetComponent<Image>();
        Renderer renderer = o.GetComponent<Renderer>();
        s += text != null ? " text \"" + text.text + "\"" : "";
        s += input != null ? " input \"" + input.text + "\"" : "";
        s += slider != null ? " value " + slider.value : "";
        s += toggle != null ? " isOn " + toggle.isOn : "";
        // An image with a sprite prints its texture size; otherwise it prints its colour.
        s += image != null ? (image.sprite != null ? " sprite " + image.sprite.texture.width + "x" + image.sprite.texture.height : " color " + image.color) : "";
        s += renderer != null ? " texture " + (renderer.material.mainTexture == null ? "none" : renderer.material.mainTexture.width + "x" + renderer.material.mainTexture.height) + " scale " + o.transform.localScale : "";
        // Only RectTransforms print their position, for example YULAN at (0, -1080, 0).
        s += o.transform is RectTransform ? " at " + o.transform.localPosition : "";
        Console.WriteLine(s);
        // Children print in the order they were parented, two spaces deeper for each level.
        for (int i = 0; i < o.transform.childCount; i++)
        {
            Show(o.transform.GetChild(i).gameObject, indent + "  ");
        }
    }
}
