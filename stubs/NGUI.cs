// Stand-in for NGUI, the menus' UI library: its widgets with only the members that the game's scripts call.
// Nothing is drawn: widgets keep their state. Localization.Get reads Resources/Localization ("Key = text" lines).
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int depth;
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
}

public class UIButton : MonoBehaviour
{
    public Color defaultColor = Color.white;
    public Color hover = Color.white;
    public Color pressed = Color.white;

    // The button's widget takes the colour of its normal state.
    public void UpdateColor(bool instant)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
            widget.color = defaultColor;
    }
}

// Lays its active children out in a row, cellWidth apart.
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    public void Reposition()
    {
        int cell = 0;
        for (int i = 0; i < transform.childCount; i++)
            if (transform.GetChild(i).gameObject.activeSelf)
                transform.GetChild(i).localPosition = new Vector3(cellWidth * cell++, 0, 0);
    }
}

public class UITable : UIGrid
{
}

public class UICamera : MonoBehaviour
{
}

public class TweenScale : MonoBehaviour
{
}

public static class Localization
{
    static Dictionary<string, string> texts;

    public static string Get(string key)
    {
        if (texts == null)
        {
            texts = new Dictionary<string, string>();
            foreach (string line in ((TextAsset)Resources.Load("Localization", typeof(TextAsset))).text.Split('\n'))
                if (line.Contains("="))
                    texts[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
        }
        string text;
        return texts.TryGetValue(key, out text) ? text : key;
    }
}
