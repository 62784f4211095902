using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GarnoNo.Popup;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the engine and the player's finger do: the frames, the touches, the presses, the contacts and the screen.
/// </summary>
public static class Host
{
    public static void Start(string[] args)
    {
        Screen.width = 750;
        Screen.height = 1334;
        MoPub.NoAds = false;
        MoPub.GdprApplies = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--screen")
            {
                string[] size = args[++i].Split('x');
                Screen.width = int.Parse(size[0]);
                Screen.height = int.Parse(size[1]);
            }
            else if (args[i] == "--no-ads")
                MoPub.NoAds = true;
            else if (args[i] == "--gdpr")
                MoPub.GdprApplies = true;
        }
        Engine.BuildScene = SceneBuilder.Build;
        Engine.LoadScene();
        Engine.Frame();
    }

    public static void Execute(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;

        GameObject target = words.Length > 1 && words[0] != "wait" ? Find(words[1]) : null;
        if (words.Length > 1 && words[0] != "wait" && target == null)
        {
            Engine.Output("no active object at " + words[1]);
            return;
        }

        switch (words[0])
        {
            case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
            case "tap": Engine.Touch(); Engine.Frame(); break;
            case "press":
                if (Reachable(target))
                {
                    Engine.Press(target);
                    Engine.Frame();
                }
                else
                    Engine.Output("nothing to press at " + words[1]);
                break;
            case "hit": Engine.Hit(Find("Ball"), target); Engine.Frame(); break;
            case "scroll": Scroll(target.GetComponent<ScrollRect>(), float.Parse(words[2], CultureInfo.InvariantCulture)); break;
            case "screen": PrintScreen(); break;
            default: Engine.Output("unknown command " + words[0]); break;
        }
    }

    /// <summary>
    /// An object path from the scene's root; a part may end in #N for the N-th active object of that name.
    /// </summary>
    public static GameObject Find(string path)
    {
        IEnumerable<GameObject> level = Engine.Roots;
        GameObject found = null;
        foreach (string part in path.Split('/'))
        {
            string[] nameAndIndex = part.Split('#');
            int index = nameAndIndex.Length > 1 ? int.Parse(nameAndIndex[1]) : 1;
            found = level.Where(o => o.activeSelf && (o.name == nameAndIndex[0] || o.name == nameAndIndex[0] + "(Clone)")).ElementAtOrDefault(index - 1);
            if (found == null)
                return null;
            level = Children(found);
        }
        return found;
    }

    private static IEnumerable<GameObject> Children(GameObject go)
    {
        for (int i = 0; i < go.transform.childCount; i++)
            yield return go.transform.GetChild(i).gameObject;
    }

    /// <summary>
    /// What a finger reaches: nothing scaled to zero, and while popups are open only the topmost popup's own buttons.
    /// </summary>
    private static bool Reachable(GameObject target)
    {
        PopupBase top = PopupManager.Instance.GetComponentsInChildren<PopupBase>().LastOrDefault();
        bool underTop = top == null;
        for (Transform t = target.transform; t != null; t = t.parent)
        {
            if (ScaledToZero(t.gameObject))
                return false;
            underTop |= top != null && t == top.transform;
        }
        return underTop;
    }

    private static bool ScaledToZero(GameObject go)
    {
        return go.transform.localScale.x == 0f || go.transform.localScale.y == 0f;
    }

    /// <summary>
    /// Drags the content a few units a frame, as a finger does.
    /// </summary>
    private static void Scroll(ScrollRect scrollRect, float dy)
    {
        int steps = Mathf.Max(1, Mathf.RoundToInt(Mathf.Abs(dy) / 5f));
        for (int i = 0; i < steps; i++)
        {
            scrollRect.content.anchoredPosition += new Vector2(0, dy / steps);
            scrollRect.onValueChanged.Invoke(scrollRect.content.anchoredPosition);
            Engine.Frame();
        }
    }

    private static void PrintScreen()
    {
        foreach (GameObject root in Engine.Roots)
            Print(root, root.name);

        Engine.Output(string.Format("gems {0}, best {1}, road {2}, games {3}", Mathf.RoundToInt(SJUserDataManager.Instance.Currency),
            GameManager.Instance.BestScore, GameManager.Instance.CurrentLevelNumber + 1, GameManager.Instance.GameCount));
    }

    private static void Print(GameObject go, string path)
    {
        CanvasGroup group = go.GetComponent<CanvasGroup>();
        if (!go.activeSelf || ScaledToZero(go) || (group != null && group.alpha <= 0.01f))
            return;

        PopupBase popup = go.GetComponent<PopupBase>();
        if (popup != null)
            Engine.Output("popup " + popup.GetType().Name);

        TextMeshProUGUI text = go.GetComponent<TextMeshProUGUI>();
        if (text != null && text.alpha > 0.01f && !string.IsNullOrEmpty(text.text))
            Engine.Output(path + ": " + text.text);

        Button button = go.GetComponent<Button>();
        if (button != null)
            Engine.Output(path + (button.interactable ? " [button]" : " [button, off]"));

        var counts = new Dictionary<string, int>();
        foreach (GameObject child in Children(go).Where(c => c.activeSelf))
        {
            string name = child.name.Replace("(Clone)", "");
            counts[name] = counts.TryGetValue(name, out int n) ? n + 1 : 1;
            int total = Children(go).Count(c => c.activeSelf && c.name.Replace("(Clone)", "") == name);
            Print(child, path + "/" + name + (total > 1 ? "#" + counts[name] : ""));
        }
    }
}
