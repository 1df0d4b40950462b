// What every scene of the host builds alike: plain objects, UI elements and the SoundManager object.
// Art and audio are blank placeholders named for their use.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Common
{
    /// <summary>
    /// Returns a new AudioClip that carries only the given name; every sound field set below and in
    /// the mission files is filled this way.
    /// </summary>
    public static AudioClip Clip(string name) { return new AudioClip { name = name }; }
    public static Sprite Sprite(string name) { return new Sprite { name = name }; }

    /// <summary>
    /// Passing false to SetParent keeps the local values, so localPosition is relative to the
    /// parent; with a null parent the object sits at the scene root and localPosition is its world
    /// position.
    /// </summary>
    public static GameObject Obj(string name, Transform parent, Vector3 localPosition)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        g.transform.localPosition = localPosition;
        return g;
    }

    /// <summary>A UI element; its position is its place on the screen in pixels.</summary>
    public static GameObject Ui(string name, Transform parent, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        // In Unity, adding a RectTransform replaces the plain Transform, so the parenting and
        // position below act on the UI rect.
        g.AddComponent<RectTransform>();
        if (parent != null) g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    public static Text Label(string name, Transform parent, string text = "", float x = 0, float y = 0)
    {
        // Label, Picture and Button all start from Ui, so their x and y are pixel offsets from the
        // parent.
        Text t = Ui(name, parent, x, y).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Picture(string name, Transform parent, string sprite = null, float x = 0, float y = 0)
    {
        Image im = Ui(name, parent, x, y).AddComponent<Image>();
        // With no sprite name the Image keeps no sprite; the mission aim area is built that way.
        if (sprite != null) im.sprite = Sprite(sprite);
        return im;
    }

    public static Button Button(string name, Transform parent, UnityAction onClick, float x = 0, float y = 0)
    {
        GameObject g = Ui(name, parent, x, y);
        g.AddComponent<Image>();
        Button b = g.AddComponent<Button>();
        // A null handler leaves the button with no click listener; the mission Fire button is
        // built like this and gets its input through PointerRelay instead.
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    public static Slider Slider(string name, Transform parent, UnityAction<float> onChanged)
    {
        Slider s = Ui(name, parent).AddComponent<Slider>();
        // Every slider built here has the range 0 to 100, including the menu's volume and aim
        // sliders and the XP bars.
        s.minValue = 0;
        s.maxValue = 100;
        if (onChanged != null) s.onValueChanged.AddListener(onChanged);
        return s;
    }

    /// <summary>The SoundManager object of every scene, with its clips, its AudioSource and AdsCaller.</summary>
    public static SoundManager SoundManager()
    {
        var g = new GameObject("SoundManager");
        g.AddComponent<AudioSource>();
        SoundManager m = g.AddComponent<SoundManager>();
        m.bombExplosion = Clip("bombExplosion");
        m.oilTankExplosion = Clip("oilTankExplosion");
        m.grenadeExplosion = Clip("grenadeExplosion");
        m.normalDoorOpen = Clip("normalDoorOpen");
        m.footstep = Clip("footstep");
        m.xpLevel = Clip("xpLevel");
        m.LevelClearSound = Clip("LevelClearSound");
        m.GameOverSound = Clip("GameOverSound");
        m.click = Clip("click");
        g.AddComponent<AdsCaller>().gameId = "0000000";
        return m;
    }
}
