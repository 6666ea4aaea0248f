// Unity's part of the run: feeds the host's commands (taps, microphone, keys, focus) to the stand-in engine and runs its frames.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    public static GameMain Start()
    {
        GameMain gameMain = SceneBuilder.Build();
        EngineLoop.Frame();
        return gameMain;
    }

    // Runs one command line; false once the game has quit.
    public static bool Execute(string line, TextWriter output)
    {
        // Splitting on whitespace into at most two parts keeps the rest of the line as one
        // argument, so "slide Panel/Bar 0.5" gives "slide" and "Panel/Bar 0.5".
        string[] words = line.Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with "#" are skipped, and no frame runs.
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return true;
        }
        string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
        switch (words[0])
        {
            case "tap":
                GameObject target = FindActive(arg);
                if (target == null)
                {
                    output.WriteLine("no active object at " + arg);
                    return true;
                }
                ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
                break;
            case "mic":
                // "off" passes null to the microphone; any other argument is passed on as it is.
                Microphone.Feed(arg == "off" ? null : arg);
                break;
            case "key":
                // Keys are cleared first so that at most one key is held after the command, and
                // "none" leaves no key held.
                Input.ClearKeys();
                if (arg != "none")
                {
                    Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), arg), true);
                }
                break;
            case "slide":
                // The split is at the last space, so the path itself may hold spaces: "Menu/Vol
                // Bar 0.25" gives the path "Menu/Vol Bar" and the value 0.25.
                int space = arg.LastIndexOf(' ');
                GameObject sliderObj = FindActive(arg.Substring(0, space));
                if (sliderObj == null)
                {
                    output.WriteLine("no active object at " + arg.Substring(0, space));
                    return true;
                }
                sliderObj.GetComponent<Slider>().value = float.Parse(arg.Substring(space + 1), CultureInfo.InvariantCulture);
                break;
            case "wait":
                // The engine runs for the given seconds, and the command returns without the extra
                // frame below.
                EngineLoop.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                return true;
            case "focus":
                EngineLoop.SetFocus(arg != "off");
                break;
            case "screen":
                // The screen is printed without advancing the engine.
                PrintScreen(output);
                return true;
            case "quit":
                EngineLoop.Quit();
                return false;
            default:
                output.WriteLine("unknown command: " + words[0]);
                return true;
        }
        // Commands that change input end here with one frame, so their effect shows before the
        // next command.
        EngineLoop.Frame();
        return true;
    }

    // The active object whose hierarchy path ends with the given path; the newest one when several do.
    public static GameObject FindActive(string path)
    {
        // A "/" is put before both paths so that matches fall on whole names: "UI/Menu" matches
        // "Canvas/UI/Menu" but not "Canvas/XUI/Menu".
        return EngineLoop.AllObjects.LastOrDefault(go => go.activeInHierarchy
            && ("/" + PathOf(go.transform)).EndsWith("/" + path, StringComparison.Ordinal));
    }

    static string PathOf(Transform t)
    {
        // Names are joined from the root down, for example "Canvas/UI/Menu".
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    // The text renderer: active panels with their active texts, the hero's state and position, the cherries.
    public static void PrintScreen(TextWriter output)
    {
        GameObject ui = GameObject.Find("Canvas/UI");
        // Only the direct children of Canvas/UI count as panels.
        foreach (Transform panel in ui.transform)
        {
            if (!panel.gameObject.activeSelf)
            {
                continue;
            }
            output.WriteLine("[" + panel.name + "]");
            foreach (Text text in panel.GetComponentsInChildren<Text>())
            {
                if (!string.IsNullOrEmpty(text.text))
                {
                    // The text's path is written relative to its panel: for
                    // "Canvas/UI/Menu/Title", the panel "Canvas/UI/Menu" leaves "Title".
                    output.WriteLine("  " + PathOf(text.transform).Substring(PathOf(panel).Length).TrimStart('/') + ": " + text.text);
                }
            }
        }
        GameMain gameMain = Single<Global>.m_Instance.mGameMain;
        Vector3 pos = gameMain.HeroObj.transform.position;
        // Positions are written with two decimals in the invariant culture, and " hidden" is added
        // when the hero object is inactive.
        output.WriteLine(string.Format(CultureInfo.InvariantCulture, "hero: {0} at ({1:0.00}, {2:0.00}){3}",
            gameMain.Hero.m_Machine.m_CurStateName, pos.x, pos.y, gameMain.HeroObj.activeInHierarchy ? "" : " hidden"));
        output.WriteLine("cherries: " + Single<Global>.m_Instance.mPlayerData.GetCherryNum());
    }
}
