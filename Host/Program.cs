// Stands in for the Unity player: loads the main scene's root objects (Scene.txt), runs frames and feeds input from a script.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host
{
    const int FramesWithoutScript = 500;

    public static int Main(string[] args)
    {
        string server = null, data = "./data", script = null;
        int? seed = null;
        bool skipSplash = false, skipTutorial = false, ignoreShuffle = false, xray = false;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--server": server = args[++i]; break;
                case "--data": data = args[++i]; break;
                case "--seed": seed = int.Parse(args[++i]); break;
                case "--skip-splash": skipSplash = true; break;
                case "--skip-tutorial": skipTutorial = true; break;
                case "--ignore-shuffle": ignoreShuffle = true; break;
                case "--xray": xray = true; break;
                default:
                    if (args[i].StartsWith("--")) return Usage("unknown option " + args[i]);
                    script = args[i];
                    break;
            }
        }
        if (server == null) return Usage("--server URL is needed");

        HttpRequest.urlAddress = server.EndsWith("/") ? server : server + "/";
        EngineHost.ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
        Directory.CreateDirectory(data);
        EngineHost.DataPath = data;
        if (seed.HasValue) EngineHost.Seed(seed.Value);

        LoadScene();
        GameConfig config = UnityEngine.Object.FindObjectOfType<GameConfig>();
        config.m_SkipSplashScreen = skipSplash;
        config.m_SkipTutorial = skipTutorial;
        config.m_IgnoreShuffle = ignoreShuffle;
        config.m_XRayedCard = xray;

        if (script == null)
        {
            EngineHost.Step(FramesWithoutScript);
        }
        else
        {
            TextReader reader = script == "-" ? Console.In : new StreamReader(script);
            string line;
            while ((line = reader.ReadLine()) != null && Run(line.Trim()))
            {
            }
        }
        GameController game = UnityEngine.Object.FindObjectOfType<GameController>();
        View view = game.mainUI.viewStack.currentView;
        Console.WriteLine("host: state " + game.state + ", main UI view " + (view != null ? view.name : "none"));
        return 0;
    }

    static int Usage(string error)
    {
        Console.Error.WriteLine(error);
        Console.Error.WriteLine("usage: Host --server URL [--data DIR] [--seed N] [--skip-splash] [--skip-tutorial] [--ignore-shuffle] [--xray] [SCRIPT | -]");
        return 2;
    }

    // the main scene: its root objects (Scene.txt beside the program), then the references that placeholder wiring cannot make
    public static GameController LoadScene()
    {
        foreach (string root in SceneRoots(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Scene.txt"))))
        {
            EngineHost.AddToScene(root);
        }
        // The scene's one reference that placeholder wiring cannot make (it is not a child named after the field):
        // the main UI's map panel is the Battle view of its ViewStack. The placeholder made for it goes.
        MainUI mainUI = UnityEngine.Object.FindObjectOfType<GameController>().mainUI;
        UnityEngine.Object.Destroy(mainUI.mapPanel.gameObject);
        mainUI.mapPanel = (MapPanel)mainUI.viewStack.viewArr[MainNavTab.TabName.Battle.GetHashCode()];
        // The bag's tab bar switches the bag's own views (the wiring finds the main UI's, above it), and the jewel view
        // has one slot list per jewel sort (an array of components, which the wiring leaves empty).
        BagPanel bag = mainUI.viewStack.transform.Find("Bag").GetComponent<BagPanel>();
        bag.navTab.viewStack = bag.viewStack;
        JewelView jewelView = bag.viewStack.transform.Find("Jewel").GetComponent<JewelView>();
        jewelView.inlayListViews = new JewelInlayListView[3];
        for (int i = 0; i < jewelView.inlayListViews.Length; i++)
        {
            jewelView.inlayListViews[i] = jewelView.transform.Find(((JewelData.Sort)i).ToString()).GetComponent<JewelInlayListView>();
            jewelView.inlayListViews[i].sort = (JewelData.Sort)i;
        }
        return UnityEngine.Object.FindObjectOfType<GameController>();
    }

    // one root object a block: a line without indent starts the next root; lines starting with # are comments
    public static IEnumerable<string> SceneRoots(string[] lines)
    {
        List<string> block = new List<string>();
        foreach (string line in lines.Where(l => l.Trim() != "" && !l.StartsWith("#")))
        {
            if (!line.StartsWith(" ") && block.Count > 0)
            {
                yield return string.Join("\n", block);
                block.Clear();
            }
            block.Add(line);
        }
        if (block.Count > 0) yield return string.Join("\n", block);
    }

    // runs one script command; false on quit
    static bool Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return true;
        switch (w[0])
        {
            case "wait":
                EngineHost.Step(int.Parse(w[1]));
                break;
            case "tap":
                Vector2 at = new Vector2(F(w[1]), F(w[2]));
                Input.SetMouse(at, true);
                EngineHost.Step(2);
                Input.SetMouse(at, false);
                EngineHost.Step(2);
                break;
            case "drag":
                Vector2 from = new Vector2(F(w[1]), F(w[2])), to = new Vector2(F(w[3]), F(w[4]));
                Input.SetMouse(from, true);
                EngineHost.Step(2);
                for (int i = 1; i <= 10; i++)
                {
                    Input.SetMouse(from + (to - from) * (i / 10f), true);
                    EngineHost.Step(1);
                }
                Input.SetMouse(to, false);
                EngineHost.Step(2);
                break;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                EngineHost.Step(1);
                break;
            case "click":
                Click(w[1], w.Length > 2 ? string.Join(" ", w.Skip(2)) : null);
                EngineHost.Step(1);
                break;
            case "show":
                Show(w[1]);
                break;
            case "state":
                State();
                break;
            case "quit":
                return false;
            default:
                Console.Error.WriteLine("host: unknown command " + line);
                break;
        }
        return true;
    }

    // stands for a button wired in the editor: calls Type.Method on the active object of that type (Type#N: the Nth
    // active one, from 0, in the order they were made); a static method needs no object
    static void Click(string target, string arg)
    {
        int dot = target.LastIndexOf('.');
        string[] typeAndIndex = target.Substring(0, dot).Split('#');
        Type type = typeof(GameController).Assembly.GetType(typeAndIndex[0]);
        MethodInfo method = type?.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            .FirstOrDefault(m => m.Name == target.Substring(dot + 1) && m.GetParameters().Length == (arg == null ? 0 : 1));
        if (method == null)
        {
            Console.Error.WriteLine("host: no public method " + target + (arg == null ? "()" : "(arg)"));
            return;
        }
        UnityEngine.Object[] active = Active(type);
        int index = typeAndIndex.Length > 1 ? int.Parse(typeAndIndex[1]) : 0;
        if (!method.IsStatic && index >= active.Length)
        {
            Console.Error.WriteLine("host: no active " + target.Substring(0, dot));
            return;
        }
        object[] values = arg == null ? new object[0] : new object[] { ToArg(arg, method.GetParameters()[0].ParameterType) };
        try
        {
            method.Invoke(method.IsStatic ? null : active[index], values);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogException(e.InnerException);
        }
    }

    static UnityEngine.Object[] Active(Type type)
    {
        return (UnityEngine.Object[])typeof(UnityEngine.Object).GetMethod("FindObjectsOfType", Type.EmptyTypes).MakeGenericMethod(type).Invoke(null, null);
    }

    // what the player sees of the active objects of a type: their labels' texts
    static void Show(string typeName)
    {
        Type type = typeof(GameController).Assembly.GetType(typeName);
        UnityEngine.Object[] active = type == null ? new UnityEngine.Object[0] : Active(type);
        if (active.Length == 0) Console.WriteLine("host: no active " + typeName);
        for (int i = 0; i < active.Length; i++)
        {
            IEnumerable<string> texts = type.GetFields().Where(f => f.FieldType == typeof(UnityEngine.UI.Text) && f.GetValue(active[i]) != null)
                .Select(f => f.Name + " \"" + ((UnityEngine.UI.Text)f.GetValue(active[i])).text + "\"");
            Console.WriteLine("host: " + typeName + "#" + i + " " + string.Join(", ", texts));
        }
    }

    // the player's counts: coin, diamond, the bag's items and the jewels inlaid
    static void State()
    {
        IEnumerable<string> items = Enum.GetValues(typeof(Item.ItemType)).Cast<Item.ItemType>()
            .SelectMany(t => Session.itemManager.GetItemList(t)).Select(i => i.itemType + ":" + i.itemId + "x" + i.num);
        JewelManager jewels = ConfigHelper.GetManager<JewelManager>();
        IEnumerable<string> inlays = Enum.GetValues(typeof(JewelData.Sort)).Cast<JewelData.Sort>()
            .SelectMany(sort => Enumerable.Range(0, 3).Select(p => jewels.GetInlayDataByPos(sort, p))).Where(d => d != null)
            .Select(d => d.GetPosKey() + "=" + Session.itemManager.GetItem(d.itemId)?.itemId);
        Console.WriteLine("host: coin " + Session.myUserData.coin + ", diamond " + Session.myUserData.diamond
            + ", items " + string.Join(" ", items) + ", inlays " + string.Join(" ", inlays));
    }

    static float F(string s)
    {
        return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
    }

    static object ToArg(string arg, Type type)
    {
        if (type.IsEnum) return Enum.Parse(type, arg, true);
        return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
    }
}
