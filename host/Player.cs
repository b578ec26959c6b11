// The Unity player's part: builds the first scene, runs frames and carries out the commands a player or Unity would give.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public class Player
    {
        /// <summary>
        /// Every command result, error line and Show listing is written here. The constructor hands
        /// the same writer to Debug.output, so log messages appear among them in the order they
        /// happen.
        /// </summary>
        readonly TextWriter output;

        public Player(TextWriter output)
        {
            this.output = output;
            // The culture of the devices the game was made for, which its price and number formats take.
            CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-US");
            Debug.output = output;
            // SceneManager and Resources resolve scenes and prefabs by name through these tables,
            // so they must be in place before Start builds Intro.
            SceneManager.sceneTable = Scenes.Get;
            SceneManager.buildOrder = Scenes.Names.ToList();
            Resources.prefabTable = Prefabs.Get;
        }

        /// <summary>
        /// Frames and RunScript test this before each step, so nothing more runs once PlayerLoop
        /// has recorded a quit request.
        /// </summary>
        public bool Quit
        {
            get { return PlayerLoop.quitRequested; }
        }

        public void Start()
        {
            // The one frame after building lets Intro's objects run before the first command
            // arrives.
            SceneManager.Build("Intro", LoadSceneMode.Single);
            Frames(1);
        }

        public void Frames(int n)
        {
            // Runs at most n frames: zero or a negative n runs none, and a quit during a frame
            // ends the loop early.
            for (int i = 0; i < n && !Quit; i++)
            {
                PlayerLoop.Frame();
            }
        }

        public void RunScript(TextReader input)
        {
            string line;
            // Quit is tested before each read, so lines after a quit command stay unread; end of
            // input also ends the run.
            while (!Quit && (line = input.ReadLine()) != null)
            {
                Run(line);
            }
        }

        // A command's words; a quoted text is one word ("" is the empty text).
        static readonly Regex words = new Regex("\"([^\"]*)\"|(\\S+)");

        public void Run(string line)
        {
            // Each match is one word, taken from the quoted group when it matched and from the
            // bare group otherwise. For example, call Shop.Buy "two words" "" gives call,
            // Shop.Buy, two words and an empty word.
            string[] parts = words.Matches(line).Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToArray();
            // Blank lines, and lines whose first word begins with #, do nothing.
            if (parts.Length == 0 || parts[0].StartsWith("#"))
            {
                return;
            }
            try
            {
                Execute(parts[0], parts.Skip(1).ToArray());
            }
            catch (Exception ex)
            {
                // Failures are printed, not thrown, so a script carries on. A method invoked
                // through reflection has its exception wrapped in TargetInvocationException, so
                // the inner one is shown.
                output.WriteLine("! " + line + ": " + (ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex));
            }
        }

        void Execute(string command, string[] args)
        {
            switch (command)
            {
                case "frames":
                    Frames(int.Parse(args[0]));
                    break;
                case "wait":
                    // Seconds become whole frames, rounded up: with a FrameTime of 0.02, wait 0.05
                    // gives ceil(2.5) = 3 frames.
                    Frames((int)Math.Ceiling(float.Parse(args[0], CultureInfo.InvariantCulture) / PlayerLoop.FrameTime));
                    break;
                case "call":
                    Call(args[0], args.Skip(1).ToArray());
                    break;
                case "key":
                    // The name must match a KeyCode member exactly or Enum.Parse throws; the frame
                    // after the press lets behaviours read it.
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), args[0]));
                    Frames(1);
                    break;
                case "touch":
                    Input.Tap(new Vector2(Screen.width / 2, Screen.height / 2));
                    Frames(1);
                    break;
                case "drag":
                    Drag(float.Parse(args[0], CultureInfo.InvariantCulture), float.Parse(args[1], CultureInfo.InvariantCulture), int.Parse(args[2]));
                    break;
                case "pick":
                    Pick(new Color(float.Parse(args[0], CultureInfo.InvariantCulture), float.Parse(args[1], CultureInfo.InvariantCulture), float.Parse(args[2], CultureInfo.InvariantCulture)));
                    break;
                case "push":
                    Prime31.GoogleCloudMessaging.Receive(new Dictionary<string, object> { { "badge", 1 }, { "message", args[0] }, { "open_url", args[1] } });
                    Frames(1);
                    break;
                case "enter":
                case "stay":
                case "exit":
                    // The first letter is raised, so enter becomes OnTriggerEnter, stay becomes
                    // OnTriggerStay and exit becomes OnTriggerExit. args[0] is the trigger side
                    // and args[1] is the object meeting it.
                    Contact("OnTrigger" + char.ToUpper(command[0]) + command.Substring(1), Named(args[0]), Named(args[1]));
                    break;
                case "hit":
                    Contact("OnCollisionEnter", Named(args[0]), Named(args[1]));
                    break;
                case "load":
                    SceneManager.LoadScene(args[0]);
                    Frames(1);
                    break;
                case "show":
                    Show();
                    break;
                case "text":
                    Text t = Named(args[0]).GetComponent<Text>();
                    output.WriteLine(args[0] + ": " + (t != null ? t.text : "(no text)"));
                    break;
                case "prefs":
                    // A string value prints as it is. When GetString gives null the float value
                    // prints in invariant form, and a missing key prints (none).
                    output.WriteLine(args[0] + " = " + (PlayerPrefs.HasKey(args[0]) ? PlayerPrefs.GetString(args[0], null) ?? PlayerPrefs.GetFloat(args[0]).ToString(CultureInfo.InvariantCulture) : "(none)"));
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    // Unknown commands are marked ? and failures are marked !, so the two can be
                    // told apart.
                    output.WriteLine("? unknown command: " + command);
                    break;
            }
        }

        static IEnumerable<GameObject> Live()
        {
            return SceneManager.AllLiveObjects();
        }

        public static GameObject Named(string name)
        {
            // An active object of that name wins; an inactive one is taken only when no active one
            // exists. Among duplicates, the first in Live order wins.
            GameObject go = Live().FirstOrDefault(g => g.activeInHierarchy && g.name == name) ?? Live().FirstOrDefault(g => g.name == name);
            if (go == null)
            {
                throw new ArgumentException("no object named " + name);
            }
            return go;
        }

        // A button press: a public method of a component on the active object of that name, or of the first active instance of that type.
        public object Call(string target, params string[] args)
        {
            int dot = target.LastIndexOf('.');
            // Splits at the last dot, so Canvas.Menu.Play names object Canvas.Menu and method
            // Play. A target with no dot makes Substring throw, which Run reports.
            string objectName = target.Substring(0, dot), method = target.Substring(dot + 1);
            // When an active object has that name, only its components are tried. Otherwise the
            // name is taken as a component type name and matched on every active object.
            IEnumerable<Component> candidates = Live().Any(g => g.activeInHierarchy && g.name == objectName)
                ? Named(objectName).GetComponents<Component>()
                : Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Component>()).Where(c => c.GetType().Name == objectName);
            foreach (Component c in candidates)
            {
                // Of several overloads, one taking the arguments as typed values before one taking strings.
                foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public)
                    .Where(x => x.Name == method && x.GetParameters().Length == args.Length).OrderBy(x => x.GetParameters().Count(p => p.ParameterType == typeof(string))))
                {
                    object[] values;
                    try
                    {
                        // A FormatException while converting any argument rejects this overload,
                        // and the next one is tried; any other exception ends the call.
                        values = m.GetParameters().Select((p, i) => PlayerLoop.ConvertArg(args[i], p.ParameterType)).ToArray();
                    }
                    catch (FormatException)
                    {
                        continue;
                    }
                    // The first overload whose arguments convert is invoked, a static one without
                    // an instance, and its return value is returned; later components aren't
                    // tried.
                    return m.Invoke(m.IsStatic ? null : c, values);
                }
            }
            throw new ArgumentException("nothing active answers " + target);
        }

        // A drag from the middle of the screen: the finger goes down, moves by (dx, dy) pixels over n frames with the button held, and comes up.
        void Drag(float dx, float dy, int n)
        {
            // drag 100 0 4 presses at the centre, moves to 25, 50, 75 and 100 pixels right of it,
            // then releases, taking six frames in all. With n zero it is just a press and a
            // release.
            Vector2 from = new Vector2(Screen.width / 2, Screen.height / 2);
            Input.Press(from);
            Frames(1);
            for (int i = 1; i <= n; i++)
            {
                Input.MoveTo(from + new Vector2(dx, dy) * ((float)i / n));
                Frames(1);
            }
            Input.Release();
            Frames(1);
        }

        // The player's touch on the colour picker in view picks this colour.
        void Pick(Color color)
        {
            // The first active object in Live order with a ColorPicker is used, and the frame
            // after setting pickedColor lets its updates run with the new colour.
            ColorPicker picker = Live().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<ColorPicker>()).FirstOrDefault(p => p != null);
            if (picker == null)
            {
                throw new ArgumentException("no colour picker in view");
            }
            picker.pickedColor = color;
            Frames(1);
        }

        static Collider ColliderOf(GameObject go)
        {
            // An object without a collider gets a BoxCollider added and keeps it, so later
            // contacts reuse it.
            return go.GetComponent<Collider>() ?? go.AddComponent<BoxCollider>();
        }

        // Physics: object b meets trigger or collider a; both get the message, and so does the body a collider is attached to, as in Unity.
        void Contact(string message, GameObject a, GameObject b)
        {
            Collider ca = ColliderOf(a), cb = ColliderOf(b);
            List<(GameObject, Collider)> targets = new List<(GameObject, Collider)> { (a, cb), (b, ca) };
            foreach ((Collider own, Collider other) in new[] { (ca, cb), (cb, ca) })
            {
                Rigidbody body = own.attachedRigidbody;
                // A Rigidbody on another object is told too, with the other side's collider. One
                // on the same object is skipped because that object is already a target.
                if (body != null && body.gameObject != own.gameObject)
                {
                    targets.Add((body.gameObject, other));
                }
            }
            foreach ((GameObject target, Collider other) in targets)
            {
                foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
                {
                    if (!mb || !mb.isActiveAndEnabled)
                    {
                        continue;
                    }
                    MethodInfo m = PlayerLoop.FindMethod(mb.GetType(), message);
                    if (m != null)
                    {
                        // Collision handlers get a Collision holding the other collider; trigger
                        // handlers get the Collider itself.
                        object arg = message == "OnCollisionEnter" ? new Collision { collider = other } : (object)other;
                        object result = m.Invoke(mb, m.GetParameters().Length == 0 ? new object[0] : new[] { arg });
                        // A handler returning IEnumerator is a coroutine and is started on its
                        // behaviour, as Unity does for such messages.
                        if (result is System.Collections.IEnumerator e)
                        {
                            mb.StartCoroutine(e);
                        }
                    }
                }
            }
        }

        void Show()
        {
            foreach (GameObject go in Live().Where(g => g.activeInHierarchy))
            {
                int depth = 0;
                // Each ancestor adds two spaces of indent, and a Text with any characters is shown
                // after the name.
                for (Transform t = go.transform.parent; t != null; t = t.parent)
                {
                    depth++;
                }
                Text text = go.GetComponent<Text>();
                output.WriteLine(new string(' ', depth * 2) + go.name + (text != null && text.text.Length > 0 ? ": " + text.text : ""));
            }
        }
    }
}
