// The host: it does Unity's part for the Pirate Kings client. It starts the game server stand-in and sets its address
// in the game's configuration (ServersConfiguration, as the shipped settings would hold it), registers the scenes
// (Scenes.cs), loads scene 0 and runs frames on game time; the game's log goes to the console (UnityEngine.Debug).
// The user's input comes as lines on standard input and is handed to the engine:
//   click NAME      clicks the active Button, touchable (ITouchable) or OnMouseDown object of that name (the newest of
//                   several: a popup shown last is on top), as soon as there is one (waiting up to 30 s of game time),
//                   in a frame's update as a touch is read: after the Starts of what the lines before opened;
//                   a touchable is touched through the game's input manager (LegacyInputManager.TakesTouch: its input
//                   lock and modals) and the first collider on the touch's way: a touch the game doesn't take is lost
//   type NAME TEXT  types TEXT into the active input field of that name (each character through its validator), as
//                   soon as there is one, as a click is; its change event follows
//   key KEYCODE     presses a key (UnityEngine.KeyCode, e.g. Escape) for a frame
//   pause, resume   the app goes to the background and comes back (OnApplicationPause); no frames run in between
//                   and `wait` waits on the wall clock then, as the game measures a pause; a resume without a pause
//                   does nothing, as Unity sends none
//   wait SECONDS    runs SECONDS of game time before the next line
//   server down     the game server stand-in stops answering (connections are refused)
//   server up       it answers again at the same address, with the players it had
//   quit            quits the game (OnApplicationQuit, PlayerPrefs saved)
// Usage: dotnet run --project host [-- --seconds N] [--data DIR] [--development] [--min-game-version N]. --seconds ends
// it after N seconds of game time; without it, it ends 60 s of game time after the input ends. At a terminal, game time
// keeps to the wall clock; with input from a file or pipe, frames run as fast as they can. --data is the folder
// PlayerPrefs are saved in (Application.persistentDataPath; default: "persistent" beside the built host), where a saved
// login is kept between runs.
// --min-game-version N: the game server answers a login from a game version below N with its error code (OldGameClient).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using GameServerStandIn;
using JellyTools.Configuration.Data;
using PirateKings.Config;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace PirateKings.Host
{
    public static class Program
    {
        private const float SecondsAfterInput = 60f;
        private const float ClickWaitSeconds = 30f;

        private static readonly BlockingCollection<string> Lines = new BlockingCollection<string>();
        private static readonly Stopwatch WallClock = new Stopwatch();
        private static float _wallClockStart;
        private static float? _endAt;
        private static bool _atTerminal;
        private static string _data;
        private static int _minGameVersion;
        private static GameServer _server;

        /// <summary>Reads the command line's options (each run starts from none); false on one it doesn't know.</summary>
        public static bool ReadArguments(string[] args)
        {
            _endAt = null;
            _data = Path.Combine(AppContext.BaseDirectory, "persistent");
            _minGameVersion = 0;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--seconds" && i + 1 < args.Length) _endAt = float.Parse(args[++i], CultureInfo.InvariantCulture);
                else if (args[i] == "--data" && i + 1 < args.Length) _data = args[++i];
                // the game server answers a login from an older game version with its error code (OldGameClient)
                else if (args[i] == "--min-game-version" && i + 1 < args.Length) _minGameVersion = int.Parse(args[++i], CultureInfo.InvariantCulture);
                else if (args[i] == "--spin-tick" && i + 1 < args.Length) GameServer.SpinTickSeconds = int.Parse(args[++i], CultureInfo.InvariantCulture); // seconds between spin ticks
                // a development build (the game logs everything, not only errors)
                else if (args[i] == "--videos") IronSource.HasVideo = true; // rewarded videos are there to watch (the ad service has them)
                else if (args[i] == "--events" && i + 1 < args.Length) GameServer.DefaultEventSeconds = int.Parse(args[++i], CultureInfo.InvariantCulture); // the challenge and tournament last N seconds
                else if (args[i] == "--development") ConfigurationSettings.Instance.Data.GetConfigurable<JellyTools.Configuration.BuiltIn.BuildConfiguration>().IsProduction = false;
                else return false;
            }
            return true;
        }

        public static int Main(string[] args)
        {
            if (!ReadArguments(args))
            {
                Console.Error.WriteLine("usage: host [--seconds N] [--data DIR] [--development] [--min-game-version N] [--spin-tick SECONDS] [--videos] [--events SECONDS]   (input lines: click NAME, type NAME TEXT, key KEYCODE, pause, resume, wait SECONDS, server down, server up, quit)");
                return 2;
            }
            string data = _data;
            Directory.CreateDirectory(data);
            Engine.PersistentDataPath = data;
            _atTerminal = !Console.IsInputRedirected;

            using (var server = GameServer.Start())
            {
                UseServer(server);
                Say("game server stand-in at " + server.Address + ", saved data in " + data);

                var reader = new Thread(() =>
                {
                    string line;
                    while ((line = Console.In.ReadLine()) != null) Lines.Add(line);
                    Lines.CompleteAdding();
                });
                reader.IsBackground = true;
                reader.Start();

                Scenes.RegisterAll();
                UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => Say("scene " + scene.buildIndex + " (" + scene.name + ") loaded, " + mode);
                Engine.LoadFirstScene();
                JellyTools.JellyServiceLocator.GameplayEventBus.OnLoggedIn += response =>
                    Say("the game is running: " + response.PlayerMetaData.Name + " logged in (player " + response.Key + ")");
                RestartWallClock();
                Run();
                Engine.Quit();
                Say("quit");
            }
            return 0;
        }

        /// <summary>Points the game's configuration at the game server stand-in (the game server, its challenges and
        /// mini-game calls, the prelogin data and the cloud analytics, where the shipped ServersConfiguration holds them).
        /// Before scene 0 loads: the configuration is read when the game starts.</summary>
        public static void UseServer(GameServer server)
        {
            _server = server;
            server.MinGameVersion = _minGameVersion;
            var servers = ConfigurationSettings.Instance.Data.GetConfigurable<ServersConfiguration>();
            servers.ServerAddress = server.Address;
            servers.ChallengesServerAddress = server.Address;
            servers.MgapServerAddress = server.Address;
            servers.PreloginDataAddress = server.PreloginDataAddress;
            servers.CloudAnalyticsServer = server.CloudAnalyticsAddress;
            servers.ChallengeBundlesAddress = server.ChallengeBundlesAddress;
        }

        private static void Run()
        {
            while (!Ended())
            {
                string line;
                if (Lines.TryTake(out line))
                {
                    if (!Handle(line.Trim())) return;
                    continue;
                }
                if (Lines.IsCompleted)
                {
                    if (Engine.IsPaused) return; // nothing left to bring the app back
                    if (!_endAt.HasValue) _endAt = Time.unscaledTime + SecondsAfterInput;
                }
                Frame();
            }
        }

        /// <summary>Handles one input line; false when it ends the run (quit).</summary>
        public static bool Handle(string line)
        {
            if (line.Length == 0 || line.StartsWith("#")) return true;
            string[] words = line.Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
            string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
            Say("> " + line);
            switch (words[0].ToLowerInvariant())
            {
                case "click":
                    Click(arg);
                    break;
                case "type":
                    string[] field = arg.Split(new[] { ' ' }, 2);
                    TypeText(field[0], field.Length > 1 ? field[1] : string.Empty);
                    break;
                case "key":
                    KeyCode key;
                    if (Enum.TryParse(arg, true, out key))
                    {
                        Engine.PressKey(key);
                        Frame(); // the key is down for a frame of its own; the next line's input comes after it
                    }
                    else Say("no key " + arg);
                    break;
                case "pause":
                    Engine.Pause(true);
                    break;
                case "resume":
                    // Unity sends no resume without a pause before it
                    if (!Engine.IsPaused) break;
                    Engine.Pause(false);
                    RestartWallClock();
                    break;
                case "wait":
                    float seconds;
                    if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) Wait(seconds);
                    else Say("wait takes seconds, e.g. wait 5");
                    break;
                case "server":
                    // the game server goes down (stops answering) and comes back up at the same address
                    if (_server != null && (arg == "down" || arg == "up"))
                    {
                        _server.IsUp = arg == "up";
                        Say("game server stand-in " + (_server.IsUp ? "up at " + _server.Address : "down"));
                    }
                    else Say("server down, server up");
                    break;
                case "quit":
                    return false;
                default:
                    Say("commands: click NAME, type NAME TEXT, key KEYCODE, pause, resume, wait SECONDS, server down, server up, quit");
                    break;
            }
            return true;
        }

        private static void Wait(float seconds)
        {
            if (Engine.IsPaused)
            {
                Thread.Sleep(TimeSpan.FromSeconds(seconds));
                return;
            }
            float until = Time.unscaledTime + seconds;
            while (Time.unscaledTime < until && !Ended()) Frame();
        }

        // A click and a typed text reach the game as a touch does: in a frame's update, after the Starts of what the
        // frames before created (a popup's mediator listens to its buttons from its view's Start). A paused app takes none.
        private static void Click(string name)
        {
            if (!InFrame(() => TryClick(name))) Say("no active button or touchable named " + name);
        }

        private static void TypeText(string name, string text)
        {
            if (!InFrame(() => TryType(name, text))) Say("no active input field named " + name);
        }

        // Runs frames, handing input over in each, until it is taken (waiting up to 30 s of game time).
        private static bool InFrame(Func<bool> input)
        {
            float until = Time.unscaledTime + ClickWaitSeconds;
            bool taken = false;
            while (!taken && !Engine.IsPaused && !Ended() && Time.unscaledTime < until) Frame(() => taken = input());
            return taken;
        }

        private static bool TryType(string name, string text)
        {
            var input = UnityEngine.Object.FindObjectsOfType<InputField>().FirstOrDefault(i => i.name == name && i.isActiveAndEnabled && i.interactable);
            if (input == null) return false;
            string typed = string.Empty;
            foreach (char c in text)
            {
                char added = input.onValidateInput == null ? c : input.onValidateInput(typed, typed.Length, c);
                if (added != '\0') typed += added;
            }
            input.text = typed;
            input.onValueChanged.Invoke(typed);
            return true;
        }

        public static bool TryClick(string name)
        {
            // the newest first: a popup shown last is on top
            foreach (var go in UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name == name).Reverse())
            {
                var button = go.GetComponent<Button>();
                if (button != null && button.isActiveAndEnabled && button.interactable)
                {
                    // Unity's event system logs an exception in a click's handler, and the game goes on
                    try { button.onClick.Invoke(); }
                    catch (Exception e) { UnityEngine.Debug.LogException(e is TargetInvocationException ? e.InnerException : e); }
                    return true;
                }
                var behaviours = go.GetComponents<MonoBehaviour>().Where(b => b.isActiveAndEnabled).ToArray();
                var touchable = behaviours.FirstOrDefault(b => b.GetType().GetInterface("ITouchable") != null);
                if (touchable != null)
                {
                    string notTaken = TouchNotTaken(go);
                    if (notTaken != null)
                    {
                        Say("the touch on " + name + " is not taken (" + notTaken + ")");
                        return true;
                    }
                    try { touchable.GetType().GetInterface("ITouchable").GetMethod("OnTouch").Invoke(touchable, null); }
                    catch (TargetInvocationException e) { UnityEngine.Debug.LogException(e.InnerException); }
                    // a tap: the finger lifts at once (the dispatch tells a touchable that has OnRelease)
                    Engine.SetMouseButton(0, true);
                    Engine.SetMouseButton(0, false);
                    var release = touchable.GetType().GetMethod("OnRelease", Type.EmptyTypes);
                    if (release != null) release.Invoke(touchable, null);
                    return true;
                }
                if (behaviours.Any(b => HasMethod(b.GetType(), "OnMouseDown")))
                {
                    Engine.ClickObject(go);
                    return true;
                }
            }
            return false;
        }

        // The game's touch dispatch: the touch reaches the first collider on its way (none when the object's own is off;
        // an enabled collider of an object above covers its children, as the chest's covers its lock until the chest
        // turns it off), and the input manager takes it or not (its lock and modals; an object on the UI layer is the
        // legacy GUI's). Null when taken, else why not.
        private static string TouchNotTaken(GameObject go)
        {
            var own = go.GetComponent<Collider>();
            if (own != null && !own.enabled) return "its collider is off";
            for (var t = go.transform.parent; t != null; t = t.parent)
            {
                var cover = t.GetComponent<Collider>();
                if (cover != null && cover.enabled) return t.name + " is touched first";
            }
            var input = JellyTools.JellyServiceLocator.GameplayContext == null ? null : JellyTools.JellyServiceLocator.InputManager as PirateKings.Input.LegacyInputManager;
            if (input == null || input.TakesTouch(go, go.layer == LayerMask.NameToLayer("UI"))) return null;
            return "input " + (input.Enabled ? input.CurrentInputMode.ToString() : "disabled") + (input.HasModal ? ", modals set" : "");
        }

        private static bool HasMethod(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                if (t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null) return true;
            }
            return false;
        }

        // One frame; while the app is paused no frames run (unless it runs in the background). At a terminal, game
        // time keeps to the wall clock.
        private static void Frame(Action input = null)
        {
            if (Engine.IsPaused && !Application.runInBackground)
            {
                Thread.Sleep(TimeSpan.FromSeconds(Time.FrameSeconds));
                return;
            }
            Engine.Step(input);
            if (_atTerminal)
            {
                double ahead = (Time.unscaledTime - _wallClockStart) - WallClock.Elapsed.TotalSeconds;
                if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
            }
        }

        private static void RestartWallClock()
        {
            _wallClockStart = Time.unscaledTime;
            WallClock.Restart();
        }

        private static bool Ended()
        {
            return Engine.IsQuitting || (_endAt.HasValue && Time.unscaledTime >= _endAt.Value);
        }

        private static void Say(string text)
        {
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "host [{0:0.00}s]: {1}", Time.unscaledTime, text));
        }
    }
}
