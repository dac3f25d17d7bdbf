// Stand-in for the Unity player (the host program): loads the first scene and turns typed lines
// into the player's hand. Everything past the first scene is the game's own code.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    // The pointer stays where the last line left it, as a finger does between down, drag and up.
    static GameObject dragging;
    static GameObject pressed;
    static Vector2 pointer;

    public static int Main()
    {
        Engine.LoadSceneObject<App>("App");
        Engine.Step();
        string line;
        while (!Engine.Quitted && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            if (words[0] == "quit")
            {
                Application.Quit();
                break;
            }
            run(words);
            Engine.Step();
        }
        return 0;
    }

    static void run(string[] words)
    {
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "wait":
                Engine.Advance(float.Parse(arg, CultureInfo.InvariantCulture));
                return;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg));
                return;
            case "pause":
                Engine.ApplicationPause(true);
                return;
            case "resume":
                Engine.ApplicationPause(false);
                return;
            case "dump":
                foreach (GameObject root in Engine.Roots)
                    dump(root.transform, root.name);
                return;
        }
        GameObject target = GameObject.Find(arg);
        if (target == null)
        {
            Console.WriteLine("no active object at " + arg);
            return;
        }
        Vector2 point = screenPoint(target);
        switch (words[0])
        {
            // Down, up and click all land before a single Engine.Step, while a real touch begins
            // and ends in different frames.
            case "tap":
                Engine.PointerDown(target, point);
                Engine.PointerUp(target, point);
                Engine.Click(target, point);
                break;
            case "down":
                pointer = point;
                pressed = target;
                Engine.PointerDown(target, point);
                break;
            case "up":
                Engine.PointerUp(target, pointer);
                if (dragging == target)
                    Engine.EndDrag(target, pointer);
                else if (pressed == target)
                    Engine.Click(target, pointer);
                dragging = null;
                pressed = null;
                break;
            // A drag starts on the target even with no earlier down, while Unity's event system
            // only drags an object that was pressed.
            case "drag":
                pointer = new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture));
                if (dragging != target)
                    Engine.BeginDrag(target, pointer);
                dragging = target;
                Engine.Drag(target, pointer);
                break;
            case "send":
                target.SendMessage(words[2]);
                break;
            default:
                Console.WriteLine("unknown command " + words[0]);
                break;
        }
    }

    static Vector2 screenPoint(GameObject target)
    {
        Camera cam = Camera.main;
        return cam != null ? (Vector2)cam.WorldToScreenPoint(target.transform.position) : (Vector2)target.transform.position;
    }

    static void dump(Transform t, string path)
    {
        if (!t.gameObject.activeSelf)
            return;
        StringBuilder line = new StringBuilder(path);
        Text text = t.GetComponent<Text>();
        if (text != null && !string.IsNullOrEmpty(text.text))
            line.Append(" text=\"").Append(text.text).Append('"');
        Slider slider = t.GetComponent<Slider>();
        if (slider != null)
            line.Append(" value=").Append(slider.value.ToString(CultureInfo.InvariantCulture));
        Toggle toggle = t.GetComponent<Toggle>();
        if (toggle != null)
            line.Append(" on=").Append(toggle.isOn);
        Image image = t.GetComponent<Image>();
        if (image != null && image.color.a < 1)
            line.Append(" alpha=").Append(image.color.a.ToString("0.##", CultureInfo.InvariantCulture));
        Animator animator = t.GetComponent<Animator>();
        if (animator != null && !string.IsNullOrEmpty(animator.State))
            line.Append(" animator=").Append(animator.State);
        Console.WriteLine(line);
        foreach (Transform child in t)
            dump(child, path + "/" + child.name);
    }
}
