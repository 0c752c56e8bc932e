using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's host for the scene: runs frames of 1/60 s, presses, drags and releases the
/// mouse over named objects as the event system would, and reads the screen as lines.
/// </summary>
public class Host
{
    public readonly CurlingScene scene;

    public Host()
    {
        scene = CurlingScene.Load();
        Frame();
    }

    public static void Frame() => Engine.Frame(1 / 60f);

    public void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++) Frame();
    }

    // A tap presses and releases over two frames. False when nothing of that name is on screen.
    public bool Tap(string name) => Drag(name, 0, 0, 0);

    // Presses on the object, moves by dx, dy pixels in equal steps over the frames, releases.
    public bool Drag(string name, float dx, float dy, int frames = 10)
    {
        if (!Press(name)) return false;
        for (int i = 0; i < frames; i++) Move(dx / frames, dy / frames);
        Release();
        return true;
    }

    // Presses on the object for a frame. Only an enabled button can be selected; a press on
    // anything else selects nothing.
    public bool Press(string name)
    {
        GameObject target = Shown(name);
        if (target == null) return false;
        Button button = target.GetComponent<Button>();
        scene.eventSystem.SetSelectedGameObject(button != null && button.enabled ? target : null);
        Input.mousePosition = new Vector3(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2, 0);
        Input.mouseHeld = true;
        Frame();
        return true;
    }

    // Moves the held mouse for a frame.
    public void Move(float dx, float dy)
    {
        Input.mousePosition += new Vector3(dx, dy, 0);
        Frame();
    }

    public void Release()
    {
        Input.mouseHeld = false;
        Frame();
    }

    // The object of that name that shows, or null.
    public GameObject Shown(string name) => Shown().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);

    // Objects that show: active, under no disabled canvas and not scaled to nothing. A UI element
    // beside the screen, such as a player card swiped away, is not seen.
    IEnumerable<Transform> Shown() => Shown(scene.root.transform);

    static IEnumerable<Transform> Shown(Transform t)
    {
        Canvas canvas = t.GetComponent<Canvas>();
        if (!t.gameObject.activeSelf || t.localScale.x == 0 || (canvas != null && !canvas.enabled)) yield break;
        if (!(t is RectTransform) || Math.Abs(t.position.x) < UnityEngine.Screen.width / 2) yield return t;
        for (int i = 0; i < t.childCount; i++)
        {
            foreach (Transform child in Shown(t.GetChild(i))) yield return child;
        }
    }

    // One line a thing that shows, keyed by where it is, then the stones and the game state.
    public Dictionary<string, string> Screen()
    {
        var lines = new Dictionary<string, string>();
        foreach (Transform t in Shown())
        {
            string key = Path(t);
            GameObject go = t.gameObject;
            Button button = go.GetComponent<Button>();
            if (button != null) lines[key + " button"] = go.name + " [button" + (button.enabled ? "]" : ", disabled]");
            Text text = go.GetComponent<Text>();
            if (text != null && text.text != "") lines[key + " text"] = go.name + ": " + text.text.Replace("\n", " / ") + (IsWhite(text.color) ? "" : " (in " + Show(text.color) + ")");
            Image image = go.GetComponent<Image>();
            if (image != null)
            {
                var parts = new List<string>();
                if (image.sprite != null) parts.Add("sprite " + image.sprite.name);
                if (!IsWhite(image.color)) parts.Add("colour " + Show(image.color));
                if (image.fillAmount != 1) parts.Add("fill " + image.fillAmount.ToString("0.00"));
                if (parts.Count > 0) lines[key + " image"] = go.name + " image: " + string.Join(", ", parts);
            }
            Animator animator = go.GetComponent<Animator>();
            if (animator != null && (animator.stateName != null || animator.bools.Count > 0))
            {
                IEnumerable<string> parts = animator.bools.Select(b => b.Key + " " + (b.Value ? "on" : "off"));
                if (animator.stateName != null) parts = parts.Prepend(animator.stateName + " at " + animator.normalizedTime.ToString("0.00"));
                lines[key + " animator"] = go.name + " animation: " + string.Join(", ", parts);
            }
        }
        GameEventHandler game = GameEventHandler.instance;
        foreach (CurlingStone stone in game.curlingStones.Where(s => s))
        {
            Vector3 p = stone.transform.position;
            lines["stone " + stone.name] = stone.name + ": " + (stone.isPlayerStone ? "player" : "opponent") + " stone at x " + p.x.ToString("0.00") + ", z " + p.z.ToString("0.00") + (stone.inHouse ? ", in the house" : "");
        }
        Vector3 c = Camera.main.transform.position;
        lines["~game"] = "game: " + game.mCurrentState + ", end " + Math.Min(game.currentEnd + 1, 4) + " of 4, stones thrown: player " + game.playerStoneAmount + ", opponent " + game.npcStoneAmount
            + "; time x" + Time.timeScale + "; sound " + (AudioListener.pause ? "muted" : "on") + "; music " + (scene.music.isPlaying ? "playing" : "stopped")
            + "; camera at x " + c.x.ToString("0.0") + ", y " + c.y.ToString("0.0") + ", z " + c.z.ToString("0.0");
        return lines;
    }

    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    static bool IsWhite(Color c) => c.r == 1 && c.g == 1 && c.b == 1 && c.a == 1;

    static string Show(Color c) => "(" + string.Join(", ", new[] { c.r, c.g, c.b, c.a }.Select(v => v.ToString("0.##"))) + ")";
}
