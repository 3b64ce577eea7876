using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part. Adds GameApp to a new GameObject, steps frames of 1/30 s and
/// reads one command a line from stdin:
///   step N | touch down|move|up X Y | click NAME | focus lost|gained | print | quit
/// Touch coordinates are screen pixels (origin bottom-left); after a touch or a click one frame is
/// stepped. Texts print as "node: text", buttons as "[node]" with "(off)" when not interactable.
/// </summary>
public static class Program
{
    const float FrameTime = 1f / 30f;

    public static void Main()
    {
        new GameObject("GameApp").AddComponent<GameApp>();
        Step(1);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] args = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (args.Length == 0)
            {
                continue;
            }
            try
            {
                if (!Run(args))
                {
                    break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("[host] " + e.Message);
            }
        }
        Engine.ApplicationQuit();
    }

    // Runs one command; false on quit.
    static bool Run(string[] args)
    {
        switch (args[0])
        {
            case "step":
                Step(args.Length > 1 ? int.Parse(args[1]) : 1);
                break;
            case "touch":
                TouchPhase phase = args[1] == "down" ? TouchPhase.Began : args[1] == "move" ? TouchPhase.Moved : args[1] == "up" ? TouchPhase.Ended : throw new ArgumentException("touch down|move|up X Y");
                Input.SetTouch(phase, new Vector2(float.Parse(args[2], CultureInfo.InvariantCulture), float.Parse(args[3], CultureInfo.InvariantCulture)));
                Step(1);
                break;
            case "click":
                Click(string.Join(" ", args.Skip(1)).Trim('"'));
                break;
            case "focus":
                if (args[1] == "lost")
                {
                    Input.ClearTouches();
                }
                Engine.ApplicationFocus(args[1] == "gained");
                break;
            case "print":
                Print();
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("[host] unknown command: " + args[0]);
                break;
        }
        return true;
    }

    // Frames keep real time (1/30 s each), so replies from the network arrive as they would in play.
    static void Step(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            Engine.Step(FrameTime);
            System.Threading.Thread.Sleep(Math.Max(0, (int)(FrameTime * 1000 - watch.ElapsedMilliseconds)));
        }
    }

    // The open views under the UI root, lowest sorting order first.
    static List<UIBase> OpenViews()
    {
        var views = new List<UIBase>();
        Transform root = SingleBase<UIManager>.getInstance.UIRoot;
        for (int i = 0; root != null && i < root.childCount; i++)
        {
            UIBase view = root.GetChild(i).GetComponent<UIBase>();
            if (view != null && view.gameObject.activeInHierarchy)
            {
                views.Add(view);
            }
        }
        return views.OrderBy(v => v.Canvas != null ? v.Canvas.sortingOrder : 0).ToList();
    }

    static void Click(string name)
    {
        foreach (UIBase view in Enumerable.Reverse(OpenViews()))
        {
            Button button = view.GetComponentsInChildren<Button>().FirstOrDefault(b => b.isActiveAndEnabled && b.gameObject.name == name);
            if (button == null)
            {
                continue;
            }
            if (!button.interactable)
            {
                Console.WriteLine("[host] button " + name + " is not interactable");
                return;
            }
            // A press: pointer down, a frame, pointer up, then the click.
            EventTrigger trigger = button.GetComponent<EventTrigger>();
            trigger?.Execute(EventTriggerType.PointerDown);
            Step(1);
            trigger?.Execute(EventTriggerType.PointerUp);
            button.onClick.Invoke();
            Step(1);
            return;
        }
        Console.WriteLine("[host] no active button " + name);
    }

    static void Print()
    {
        foreach (UIBase view in OpenViews())
        {
            Console.WriteLine("== " + view.gameObject.name + " (order " + (view.Canvas != null ? view.Canvas.sortingOrder : 0) + ")");
            foreach (Text text in view.GetComponentsInChildren<Text>())
            {
                if (text.enabled && text.text != "")
                {
                    Console.WriteLine("  " + text.gameObject.name + ": " + text.text.Replace("\n", " / "));
                }
            }
            foreach (Button button in view.GetComponentsInChildren<Button>())
            {
                if (button.enabled)
                {
                    Console.WriteLine("  [" + button.gameObject.name + "]" + (button.interactable ? "" : " (off)"));
                }
            }
        }
        GameManager game = SingletonMono<GameManager>.Instance;
        PlayerInfo player = SingleBase<PlayerInfo>.getInstance;
        Console.WriteLine("status: state " + (game != null ? game.GameState.ToString() : "-") + ", level " + player.CurrLevel
            + ", gold " + player.GetItemCount(ItemType.Gold) + ", HP " + player.HP + ", hero at " + SingletonMono<PlayerControl>.Instance.transform.position);
    }
}
