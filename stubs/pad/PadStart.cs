// A start for these machines, which have no Xbox controller: runs the game's own Main with the
// stand-in pad (VirtualPad) attached, and plays pad commands from standard input, one a line:
//   press A | release A          (A, B, X, Y, Start, Back, LeftShoulder, RightShoulder, DPadUp, ...)
//   stick left 0 1               (left or right stick, x and y from -1 to 1)
//   trigger right 1              (left or right trigger, 0 to 1)
//   wait 500                     (milliseconds)
// When the input ends the game is asked to close; when the window closes the program ends.
using System;
using System.Globalization;
using System.Threading;

namespace LivingDead.Stubs
{
    static class PadStart
    {
        static void Main(string[] args)
        {
            Thread commands = new Thread(() =>
            {
                VirtualPad pad = VirtualPad.Attach();
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    string[] word = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    if (word.Length == 0 || word[0].StartsWith("#"))
                        continue;
                    switch (word[0].ToLowerInvariant())
                    {
                        case "press":
                            pad.Press(Enum.Parse<VirtualPad.Button>(word[1], true));
                            break;
                        case "release":
                            pad.Release(Enum.Parse<VirtualPad.Button>(word[1], true));
                            break;
                        case "stick":
                            pad.Stick(word[1] == "left", Number(word[2]), Number(word[3]));
                            break;
                        case "trigger":
                            pad.Trigger(word[1] == "left", Number(word[2]));
                            break;
                        case "wait":
                            Thread.Sleep(int.Parse(word[1], CultureInfo.InvariantCulture));
                            break;
                        default:
                            Console.Error.WriteLine("Unknown pad command: " + line);
                            break;
                    }
                }
                VirtualPad.Quit();
            });
            commands.IsBackground = true;
            commands.Start();

            typeof(Game1).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
