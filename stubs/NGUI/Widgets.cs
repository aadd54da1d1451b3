// Stand-in for the UI library (NGUI-style): the widgets and helpers the game calls, keeping state only (nothing is drawn).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UISprite : MonoBehaviour
{
    public string spriteName;
    public float alpha = 1;
    public int depth;
    public string atlas;   // Resources path of a placeholder atlas: one sprite name a line
    float fill = 1;

    public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
}

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UITexture : MonoBehaviour
{
    public Texture mainTexture;
    [NonSerialized] Material own;

    public Material material => own ??= new Material();
}

// Cycles the sprite's spriteName through the atlas names that start with namePrefix.
public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;
    public string namePrefix = "";
    public bool loop = true;
    List<string> names = new List<string>();
    string builtFor;   // atlas and prefix the list was built for
    int index;
    float elapsed;
    bool playing = true;

    public int frames => Names.Count;
    public bool isPlaying => playing;

    List<string> Names
    {
        get
        {
            var sprite = GetComponent<UISprite>();
            string key = sprite?.atlas + "\n" + namePrefix;
            if (key != builtFor)
            {
                builtFor = key;
                names = new List<string>();
                if (sprite?.atlas != null && Resources.Load(sprite.atlas) is TextAsset list)
                    foreach (var line in list.text.Split('\n'))
                    {
                        string n = line.Trim();
                        if (n.Length > 0 && n.StartsWith(namePrefix ?? "", StringComparison.Ordinal)) names.Add(n);
                    }
                names.Sort(StringComparer.Ordinal);
            }
            return names;
        }
    }

    void Update()
    {
        var list = Names;
        if (!playing || list.Count <= 1 || framesPerSecond <= 0) return;
        elapsed += Time.deltaTime;
        float step = 1f / framesPerSecond;
        // Every frame step that is due is taken in one Update here, whereas NGUI's
        // UISpriteAnimation advances at most one sprite per Update.
        while (playing && elapsed >= step)
        {
            elapsed -= step;
            if (++index >= list.Count) { index = 0; playing = loop; }
            if (playing) GetComponent<UISprite>().spriteName = list[index];
        }
    }

    public void Reset()
    {
        playing = true;
        index = 0;
        if (Names.Count > 0) GetComponent<UISprite>().spriteName = names[0];
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }

    public static UIEventListener Get(GameObject go) => go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
}

/// <summary>
/// This stub only holds the three sprite names; unlike NGUI, it never swaps the sprite on hover or
/// press.
/// </summary>
public class UIImageButton : MonoBehaviour
{
    public string normalSprite, hoverSprite, pressedSprite;
}

public class UIDraggablePanel : MonoBehaviour
{
    Vector3 start;

    void Awake() { start = transform.localPosition; }

    // Scrolls the list back to where it started.
    public void ResetPosition() { transform.localPosition = start; }
}
