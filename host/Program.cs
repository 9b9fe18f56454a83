// The start of the app outside Unity: builds the main scene, runs the frame loop at the app's
// frame rate and turns the lines typed on standard input into input, one command per line.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Assets.Scripts.Business;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        private const string Usage =
            "usage: Host [--data <folder>] [--discovery <address>]\n" +
            "commands: <key or button> (Submit, Cancel, Play, NextMedia, UpArrow ...), click <path or text>,\n" +
            "          select <path or text>, type <text>, screen, quit";

        public static int Main(string[] args)
        {
            string data = Path.Combine(Environment.CurrentDirectory, "remote-data");
            string discovery = "127.0.0.1";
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
                else
                {
                    Console.WriteLine(Usage);
                    return 2;
                }
            }
            StandIn.PersistentDataPath = Path.GetFullPath(data);
            RenvetecBusiness.Instance.Configuration.DiscoveryAddress = discovery;
            MainScene.Build();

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

            int urlsShown = 0;
            while (!StandIn.QuitRequested)
            {
                while (lines.TryTake(out var line))
                {
                    if (!Run(line.Trim()))
                    {
                        return 0;
                    }
                }
                float frame = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
                StandIn.Step(frame);
                for (; urlsShown < StandIn.OpenedUrls.Count; urlsShown++)
                {
                    Console.WriteLine("opened URL: " + StandIn.OpenedUrls[urlsShown]);
                }
                Thread.Sleep(TimeSpan.FromSeconds(frame));
            }
            Console.WriteLine("the app quit");
            return 0;
        }

        /// <summary>Runs one command; false ends the program.</summary>
        public static bool Run(string line)
        {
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
                case "click":
                case "select":
                    var target = Find(rest);
                    if (target == null)
                    {
                        Console.WriteLine("no active object at " + rest);
                    }
                    else if (word == "select")
                    {
                        EventSystem.current.SetSelectedGameObject(target);
                    }
                    else
                    {
                        Click(target);
                    }
                    break;
                default:
                    StandIn.Press(line);
                    break;
            }
            return true;
        }

        /// <summary>A pointer press and release on the object, as a mouse click gives it.</summary>
        public static void Click(GameObject target)
        {
            var pointer = new PointerEventData(EventSystem.current);
            ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.ExecuteHierarchy(target, pointer, ExecuteEvents.pointerClickHandler);
        }

        /// <summary>
        /// The active object at that path from a scene root, or else the only active object whose
        /// path ends with it, or else the first active object whose text is exactly that (a list row).
        /// </summary>
        public static GameObject Find(string path)
        {
            var all = StandIn.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject).ToList();
            return all.FirstOrDefault(go => PathOf(go) == path)
                ?? all.Where(go => PathOf(go).EndsWith("/" + path)).Take(2).Count() switch
                {
                    1 => all.First(go => PathOf(go).EndsWith("/" + path)),
                    _ => all.FirstOrDefault(go => go.GetComponent<Text>()?.text == path)
                };
        }

        public static string PathOf(GameObject go)
        {
            return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
        }

        /// <summary>The active UI objects with their texts, values and pictures; the selected one is marked.</summary>
        public static string Screen()
        {
            var text = new StringBuilder();
            var selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
            foreach (var root in StandIn.Roots.Where(r => r.activeInHierarchy && r.GetComponentInChildren<RectTransform>() != null))
            {
                foreach (var t in root.GetComponentsInChildren<Transform>())
                {
                    var go = t.gameObject;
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
