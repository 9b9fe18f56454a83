// The start of the app outside Unity: builds the main scene, runs the frame loop at the app's
// frame rate and turns the lines typed on standard input into input, one command per line.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Assets.Scripts.Business;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Main owns the frame loop, and Run and the helpers it calls are public, so the same commands
    /// can also be driven without standard input.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Main prints this and returns 2 for any unknown argument, for a flag given last without
        /// its value, or for a --screen value that ParseScreen rejects.
        /// </summary>
        private const string Usage =
            "usage: Host [--data <folder>] [--discovery <address>] [--screen <width>x<height>@<dpi>]\n" +
            "commands: <key or button> (Submit, Cancel, Play, NextMedia, UpArrow ...), click <path or text>,\n" +
            "          hold <path>, select <path or text>, type <text>, send <object> <method> [argument],\n" +
            "          open <Resources path>, swipe <direction>, screen, quit";

        public static int Main(string[] args)
        {
            // With no flags the data folder is "remote-data" under the working directory, the
            // discovery address is the loopback one, and screen stays null, so the screen is left
            // as StandIn starts it.
            string data = Path.Combine(Environment.CurrentDirectory, "remote-data");
            string discovery = "127.0.0.1";
            int[] screen = null;
            // Each flag consumes its value through ++i, and the i + 1 < args.Length checks send a
            // flag in last place to the usage branch instead of reading past the array.
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length)
                {
                    data = args[++i];
                }
                else if (args[i] == "--discovery" && i + 1 < args.Length)
                {
                    discovery = args[++i];
                }
                else if (args[i] == "--screen" && i + 1 < args.Length && (screen = ParseScreen(args[i + 1])) != null)
                {
                    // The --screen condition has already parsed and stored the value, so this only
                    // steps over it; if ParseScreen had returned null, the whole condition would
                    // fail and usage would be printed.
                    i++;
                }
                else
                {
                    Console.WriteLine(Usage);
                    return 2;
                }
            }
            // These are set before MainScene.Build, so any scene object that reads the data path
            // or the discovery address while it Awakes sees the chosen values.
            StandIn.PersistentDataPath = Path.GetFullPath(data);
            RenvetecBusiness.Instance.Configuration.DiscoveryAddress = discovery;
            if (screen != null)
            {
                // The device's screen, which the app measures as it starts.
                StandIn.SetScreen(screen[0], screen[1], screen[2]);
            }
            MainScene.Build();

            // The reader thread blocks on Console.ReadLine so the frame loop never waits for
            // input; at end of input it queues "quit", so a piped script ends the program, and
            // IsBackground stops a pending read from keeping the process alive.
            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    lines.Add(line);
                }
                lines.Add("quit");
            }) { IsBackground = true }.Start();

            // These counters hold how many entries of StandIn.OpenedUrls and StandIn.AndroidCalls
            // are already printed, so each frame prints only the newer ones, and fullScreen holds
            // the last reported state so that only changes are printed.
            int urlsShown = 0;
            int androidCallsShown = 0;
            bool fullScreen = UnityEngine.Screen.fullScreen;
            // Each pass runs every queued command, then steps one frame, then reports, then
            // sleeps, so a command's effects are handled in the very next step.
            while (!StandIn.QuitRequested)
            {
                while (lines.TryTake(out var line))
                {
                    // Run returns false only for "quit", which returns 0 at once without "the app
                    // quit"; that line is printed only when the app itself asks StandIn to quit.
                    if (!Run(line.Trim()))
                    {
                        return 0;
                    }
                }
                // This is recomputed each pass, so a frame-rate change by the app applies to the
                // next frame; for example 60 gives about 0.0167 s, while 0 or a negative value
                // falls back to 30 fps, about 0.0333 s.
                float frame = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
                StandIn.Step(frame);
                for (; urlsShown < StandIn.OpenedUrls.Count; urlsShown++)
                {
                    Console.WriteLine("opened URL: " + StandIn.OpenedUrls[urlsShown]);
                }
                for (; androidCallsShown < StandIn.AndroidCalls.Count; androidCallsShown++)
                {
                    Console.WriteLine("Android call: " + StandIn.AndroidCalls[androidCallsShown]);
                }
                if (fullScreen != UnityEngine.Screen.fullScreen)
                {
                    fullScreen = UnityEngine.Screen.fullScreen;
                    Console.WriteLine(fullScreen ? "full screen" : "windowed");
                }
                // The sleep is the full frame length on top of the time spent in the frame, so the
                // loop runs at most at the target rate.
                Thread.Sleep(TimeSpan.FromSeconds(frame));
            }
            Console.WriteLine("the app quit");
            return 0;
        }

        /// <summary>A screen given as width x height @ dpi (e.g. 1080x1920@400), or null.</summary>
        private static int[] ParseScreen(string text)
        {
            // "1080x1920@400" splits into width, height and dpi; "1080x1920" gives two parts and
            // "0x1920@400" fails the positive check, so both return null.
            var parts = text.Split('x', '@');
            return parts.Length == 3 && parts.All(p => int.TryParse(p, out var n) && n > 0) ? parts.Select(int.Parse).ToArray() : null;
        }

        /// <summary>Runs one command; false ends the program.</summary>
        public static bool Run(string line)
        {
            // "click Canvas/LoadingBar" gives word "click" and rest "Canvas/LoadingBar", and a
            // line with no space gives an empty rest; Main trims lines first, so a blank line
            // reaches the empty case and does nothing.
            string word = line.Split(' ')[0];
            string rest = line.Length > word.Length ? line.Substring(word.Length + 1) : string.Empty;
            switch (word)
            {
                case "":
                    break;
                case "quit":
                    return false;
                case "screen":
                    Console.Write(Screen());
                    break;
                case "type":
                    StandIn.Type(rest);
                    break;
                case "open":
                    // A prefab held by the scene on the main canvas (views that nothing in the app loads).
                    var prefab = Resources.Load<GameObject>(rest);
                    // Resources.Load returns null when nothing loadable as a GameObject is at that
                    // path, and then only the message is printed.
                    if (prefab == null)
                    {
                        Console.WriteLine("no prefab at " + rest);
                    }
                    else
                    {
                        prefab.Instanciate(RootController.Instance.Canvas.gameObject);
                    }
                    break;
                case "click":
                case "hold":
                case "select":
                    // The three commands share the lookup and the not-found message: select only
                    // moves the EventSystem selection without any pointer events, hold runs about
                    // a second of frames, and click sends its events at once.
                    var target = Find(rest);
                    if (target == null)
                    {
                        Console.WriteLine("no active object at " + rest);
                    }
                    else if (word == "select")
                    {
                        EventSystem.current.SetSelectedGameObject(target);
                    }
                    else if (word == "hold")
                    {
                        Hold(target);
                    }
                    else
                    {
                        Click(target);
                    }
                    break;
                case "send":
                    // A limit of three parts keeps spaces in the argument, so "send Popup Show a
                    // b" calls Show with "a b"; when an argument is given, it is passed as a
                    // string.
                    var parts = rest.Split(' ', 3);
                    var receiver = Find(parts[0]);
                    // The length check comes before the receiver check, so a missing method name
                    // prints the usage text even when the object exists.
                    if (parts.Length < 2)
                    {
                        Console.WriteLine("send <object> <method> [argument]");
                    }
                    else if (receiver == null)
                    {
                        Console.WriteLine("no active object at " + parts[0]);
                    }
                    else
                    {
                        receiver.SendMessage(parts[1], parts.Length > 2 ? parts[2] : null);
                    }
                    break;
                case "swipe":
                    // A finger across a third of the screen from its middle (screen y grows upwards).
                    var middle = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
                    // On a 1080x1920 screen the middle is (540, 960) and the length is 640, so
                    // "up" ends at (540, 1600); left and right also use a third of the height, and
                    // any other word yields zero and prints the usage.
                    var length = UnityEngine.Screen.height / 3f;
                    var way = rest switch
                    {
                        "up" => new Vector2(0, length),
                        "down" => new Vector2(0, -length),
                        "left" => new Vector2(-length, 0),
                        "right" => new Vector2(length, 0),
                        _ => Vector2.zero
                    };
                    if (way == Vector2.zero)
                    {
                        Console.WriteLine("swipe up|down|left|right");
                    }
                    else
                    {
                        StandIn.Swipe(middle, middle + way);
                    }
                    break;
                default:
                    // Any word that isn't a command passes the whole line to StandIn.Press, so key
                    // and button names such as Submit or UpArrow go through as typed.
                    StandIn.Press(line);
                    break;
            }
            return true;
        }

        /// <summary>A pointer press and release on the object, as a mouse click gives it.</summary>
        public static void Click(GameObject target)
        {
            // One PointerEventData is shared by the three events, and ExecuteHierarchy sends each
            // one to the first object, from the target upwards, that handles it, so clicking a
            // button's caption reaches the button; no frame runs between press and release.
            var pointer = new PointerEventData(EventSystem.current);
            ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.pointerClickHandler);
        }

        /// <summary>
        /// A pointer pressed on the object and released a second later, past the long-press time, as
        /// a held mouse button gives it; the frames run meanwhile.
        /// </summary>
        public static void Hold(GameObject target)
        {
            var pointer = new PointerEventData(EventSystem.current);
            ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.pointerDownHandler);
            // At 30 fps, held grows by 1/30 until it reaches 1, which is about thirty frames
            // (float rounding can add one); frames step and real time passes, so timed code sees a
            // held press, and commands queued meanwhile wait until Hold returns.
            float frame = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
            for (float held = 0; held < 1; held += frame)
            {
                StandIn.Step(frame);
                Thread.Sleep(TimeSpan.FromSeconds(frame));
            }
            ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.pointerClickHandler);
        }

        /// <summary>
        /// The active object at that path from a scene root, or else the only active object whose
        /// path ends with it, or else the first active object whose text shows it (a row's caption).
        /// </summary>
        public static GameObject Find(string path)
        {
            // GetComponentsInChildren with its default skips inactive objects, so only active
            // objects are searched, first by exact path, then by a unique path suffix after "/",
            // then by a Text whose text equals the argument.
            var all = StandIn.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject).ToList();
            // If a suffix such as "NoInternetWarner/Warning" matches two objects, Only gives null
            // and the search falls through to the text match.
            return all.FirstOrDefault(go => PathOf(go) == path)
                ?? Only(all.Where(go => PathOf(go).EndsWith("/" + path)))
                ?? all.FirstOrDefault(go => go.GetComponent<Text>()?.text == path);
        }

        /// <summary>
        /// Take(2) stops after a second match, so the check is true only for exactly one match, and
        /// the query is enumerated again for First.
        /// </summary>
        private static GameObject Only(System.Collections.Generic.IEnumerable<GameObject> found) =>
            found.Take(2).Count() == 1 ? found.First() : null;

        /// <summary>
        /// Names are joined with "/" from the scene root down, as in "Canvas/LoadingBar"; siblings
        /// with the same name get the same path, and an exact-path lookup takes the first of them.
        /// </summary>
        public static string PathOf(GameObject go)
        {
            return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
        }

        /// <summary>The active UI objects with their texts, values and pictures; the selected one is marked.</summary>
        public static string Screen()
        {
            var text = new StringBuilder();
            // EventSystem.current is checked because this can run while no EventSystem is active,
            // and then nothing is marked.
            var selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
            // Only active roots with a RectTransform below them are listed, so roots such as the
            // camera or the EventSystem are left out.
            foreach (var root in StandIn.Roots.Where(r => r.activeInHierarchy && r.GetComponentInChildren<RectTransform>() != null))
            {
                foreach (var t in root.GetComponentsInChildren<Transform>())
                {
                    var go = t.gameObject;
                    // Each line starts with "* " for the selected object or two spaces otherwise,
                    // then the path, then any text, input, toggle, picture or slider value that is
                    // present.
                    var line = new StringBuilder((go == selected ? "* " : "  ") + PathOf(go));
                    var label = go.GetComponent<Text>();
                    if (label != null && !string.IsNullOrEmpty(label.text))
                    {
                        line.Append(" \"" + label.text + "\"");
                    }
                    var input = go.GetComponent<InputField>();
                    if (input != null)
                    {
                        line.Append(" [input \"" + input.text + "\"]");
                    }
                    var toggle = go.GetComponent<Toggle>();
                    if (toggle != null)
                    {
                        line.Append(toggle.isOn ? " [on]" : " [off]");
                    }
                    var image = go.GetComponent<Image>();
                    if (image != null && image.enabled && image.sprite != null)
                    {
                        var sprite = image.sprite;
                        // A sprite with no name is shown by its texture size, such as "[picture
                        // 256x256]".
                        line.Append(" [picture " + (string.IsNullOrEmpty(sprite.name) ? sprite.texture.width + "x" + sprite.texture.height : sprite.name) + "]");
                    }
                    var slider = go.GetComponent<Slider>();
                    if (slider != null)
                    {
                        line.Append(" [" + slider.value + "]");
                    }
                    text.AppendLine(line.ToString());
                }
            }
            return text.ToString();
        }
    }
}
