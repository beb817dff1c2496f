using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Opencoding.CommandHandlerSystem;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GARVINOR.Games.Gladiabots
{
    /// <summary>
    /// The start: sets the scenes going on the engine stand-in, as the engine does, then plays the
    /// typed input: click PATH, press PATH SECONDS (held down), drag FROM TO, rdrag FROM TO (right button), scroll DELTA, hover PATH,
    /// type PATH TEXT, key KEYCODE, wait SECONDS, show (the UI, then what GameScene.Show adds); any other line is a command of
    /// the in-game console.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Start();
            Play(Console.In);
        }

        public static void Start()
        {
            StandInEngine.RegisterScene("Boot", BootScene.Build);
            StandInEngine.RegisterScene("Game", GameScene.Build);
            SceneManager.LoadScene("Boot");
            WaitForScene("Game", 10f);
        }

        /// <summary>Runs frames until the scene is loaded (boot may wait for the player data server).</summary>
        public static void WaitForScene(string sceneName, float timeoutSeconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (SceneManager.GetActiveScene().name != sceneName && !StandInEngine.QuitRequested && clock.Elapsed.TotalSeconds < timeoutSeconds)
            {
                StandInEngine.RunFrame();
                Thread.Sleep(1);
            }
            StandInEngine.RunFrames(2);
        }

        public static void Play(TextReader input)
        {
            string line;
            while (!StandInEngine.QuitRequested && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                Execute(line);
                StandInEngine.RunFrames(2);
            }
        }

        public static void Execute(string line)
        {
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string argument = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (command.ToLowerInvariant())
            {
                case "click":
                    Report(StandInEngine.Click(argument.Trim('"')), argument);
                    break;
                case "hover":
                    Report(StandInEngine.Hover(argument.Trim('"')), argument);
                    break;
                case "type":
                case "press":
                case "drag":
                case "rdrag":
                    // type PATH TEXT, press PATH SECONDS, drag FROM TO, rdrag FROM TO; a first path with spaces is written "IN QUOTES"
                    int end = argument.StartsWith("\"") ? argument.IndexOf('"', 1) : argument.IndexOf(' ');
                    string path = end < 0 ? argument : argument.Substring(0, end).Trim('"');
                    string rest = end < 0 ? "" : argument.Substring(end + 1).Trim();
                    switch (command.ToLowerInvariant())
                    {
                        case "type":
                            Report(StandInEngine.Type(path, rest), path);
                            break;
                        case "press":
                            Report(StandInEngine.Click(path, Number(rest)), path);
                            break;
                        default:
                            Report(StandInEngine.Drag(path, rest.Trim('"'), command.ToLowerInvariant() == "rdrag" ? 1 : 0), path);
                            break;
                    }
                    break;
                case "key":
                    KeyCode key;
                    if (Enum.TryParse(argument, true, out key))
                    {
                        StandInEngine.PressKey(key);
                    }
                    else
                    {
                        Console.WriteLine("No such key: " + argument);
                    }
                    break;
                case "wait":
                    StandInEngine.RunSeconds(Number(argument));
                    break;
                case "scroll":
                    StandInEngine.Scroll(Number(argument));
                    break;
                case "show":
                    Console.Write(StandInEngine.Show() + GameScene.Show());
                    break;
                default:
                    CommandHandlers.RunCommand(line);
                    break;
            }
        }

        // A number typed with a dot (seconds, wheel delta); 0 when it is not one.
        private static float Number(string number)
        {
            float value;
            float.TryParse(number, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
            return value;
        }

        private static void Report(bool done, string path)
        {
            if (!done)
            {
                Console.WriteLine("Nothing active at " + path);
            }
        }
    }
}
