// Stand-in of the Unity player, and the program's start: loads scene 0, runs frames and takes typed commands
// (click, type, wait, show, send, quit) in place of a screen and a mouse.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    public class GamePlayer
    {
        readonly TextWriter output;
        public readonly GameServer.Server server;

        public GamePlayer(TextWriter output) : this(output, new GameServer.Server()) { }
        public GamePlayer(TextWriter output, GameServer.Server server)
        {
            this.output = output;
            this.server = server;
        }

        public static int Main(string[] args)
        {
            var player = new GamePlayer(Console.Out);
            player.Start();
            TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
            string line;
            while ((line = input.ReadLine()) != null)
                if (!player.Execute(line)) break;
            return 0;
        }

        // Starts the server stand-in, points the version check's host at it, and loads scene 0.
        public void Start()
        {
            server.Start();
            Environment.SetEnvironmentVariable("WWW_HOSTS", "versioncheck.example=" + server.BaseUrl);
            EngineLoop.Reset();
            SceneManager.scenesInBuild.Clear();
            SceneManager.scenesInBuild.AddRange(Scenes.build);
            SceneManager.builder = scene =>
            {
                output.WriteLine("scene " + scene.buildIndex + " " + scene.name + " loaded at " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s");
                if (Scenes.table.TryGetValue(scene.name, out Action build)) build();
                else Debug.LogError("Scene '" + scene.name + "' is not in the player's scene table");
            };
            SceneManager.LoadScene(0);
            EngineLoop.Frame();
        }

        // Runs one command line; false on quit. As in Unity, an exception of a handler is logged and the game goes on.
        public bool Execute(string line)
        {
            try { return Run(line); }
            catch (Exception e) { Debug.LogException(e); return true; }
        }

        bool Run(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return true;
            switch (words[0])
            {
                case "quit": server.Dispose(); return false;
                case "wait": EngineLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                case "show": Show(words.Length > 1 ? line.Trim().Substring(5).Trim() : null); break;
                case "click": With(Rest(line, 1), Click); break;
                case "send":
                    string rest = Rest(line, 1);
                    int cut = rest.LastIndexOf(' ');
                    With(rest.Substring(0, cut), go => go.SendMessage(rest.Substring(cut + 1)));
                    break;
                case "type": With(words[1], go => Type(go, words.Length > 2 ? words[2] : "")); break;
                default: output.WriteLine("unknown command: " + words[0]); break;
            }
            return true;
        }

        static string Rest(string line, int skip) { return line.Trim().Split(new[] { ' ' }, skip + 1, StringSplitOptions.RemoveEmptyEntries)[skip]; }

        void With(string path, Action<GameObject> act)
        {
            GameObject go = Lookup(path);
            if (go == null) output.WriteLine("no active object " + path);
            else act(go);
        }

        // Types into an InputField; on a Dropdown, picks the option with that text (or that index).
        static void Type(GameObject go, string text)
        {
            Dropdown dropdown = go.GetComponents<Dropdown>().FirstOrDefault();
            if (dropdown == null) { go.GetComponent<InputField>().SubmitText(text); return; }
            int index = dropdown.options.FindIndex(o => o.text == text);
            dropdown.value = index >= 0 ? index : int.Parse(text);
        }

        // As Unity's event system: each pointer event goes to the enabled handlers of the object, or of its
        // nearest parent that has one.
        static void Click(GameObject go)
        {
            var data = new PointerEventData(EventSystem.current);
            foreach (var h in Handlers<IPointerDownHandler>(go)) h.OnPointerDown(data);
            foreach (var h in Handlers<IPointerUpHandler>(go)) h.OnPointerUp(data);
            foreach (var h in Handlers<IPointerClickHandler>(go)) h.OnPointerClick(data);
        }

        static T[] Handlers<T>(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                T[] found = t.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToArray();
                if (found.Length > 0) return found;
            }
            return new T[0];
        }

        // The active object at a path from its scene root, without making it. Of active siblings that share a name,
        // `name[n]` is the n-th (from 1), `name` the first.
        public static GameObject Lookup(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            Transform t = UnityEngine.Object.FindObjectsOfType<Transform>().FirstOrDefault(x => x.parent == null && x.name == parts[0]);
            foreach (string part in parts.Skip(1))
            {
                if (t == null) return null;
                Match nth = Regex.Match(part, @"^(.*)\[(\d+)\]$");
                string name = nth.Success ? nth.Groups[1].Value : part;
                t = t.Cast<Transform>().Where(c => c.name == name && c.gameObject.activeInHierarchy).Skip(nth.Success ? int.Parse(nth.Groups[2].Value) - 1 : 0).FirstOrDefault();
            }
            return t == null ? null : t.gameObject;
        }

        // The path that Lookup takes, `[n]` naming the n-th of active siblings that share a name.
        public static string PathOf(Transform t)
        {
            if (t.parent == null) return t.name;
            int n = t.parent.Cast<Transform>().TakeWhile(c => c != t).Count(c => c.name == t.name && c.gameObject.activeInHierarchy) + 1;
            return PathOf(t.parent) + "/" + t.name + (n > 1 ? "[" + n + "]" : "");
        }

        // Prints the path and text of each active Text and InputField under the path (the whole scene without one), and
        // the name of each active Image's named sprite (a symbol sprite's label): the screen.
        public void Show(string path)
        {
            GameObject under = path == null ? null : Lookup(path);
            if (path != null && under == null) { output.WriteLine("no active object " + path); return; }
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(x => x.isActiveAndEnabled))
                if (under == null || text.transform.IsChildOf(under.transform))
                    output.WriteLine(PathOf(text.transform) + ": " + text.text);
            foreach (InputField field in UnityEngine.Object.FindObjectsOfType<InputField>().Where(x => x.isActiveAndEnabled))
                if (under == null || field.transform.IsChildOf(under.transform))
                    output.WriteLine(PathOf(field.transform) + ": " + field.text);
            foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>().Where(x => x.isActiveAndEnabled && x.sprite != null && x.sprite.name != ""))
                if (under == null || image.transform.IsChildOf(under.transform))
                    output.WriteLine(PathOf(image.transform) + ": " + image.sprite.name);
        }
    }
}
