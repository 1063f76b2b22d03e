// The start: `dotnet run --project example [--debug]`, then typed commands (see README).
using System;
using System.IO;
using System.Linq;

public static class Program
{
    const string Help = "commands: tap [X Y] | click PATH | type PATH TEXT | wait [N] | show | quit";

    public static void Main(string[] args)
    {
        // The preferences file sits in the working directory, and the second argument is true when
        // "--debug" appears anywhere among the arguments.
        Game.Start(Path.Combine(Environment.CurrentDirectory, "player.prefs"), args.Contains("--debug"));
        Console.WriteLine(Help);
        Console.Write(Game.Show());
        string line;
        // ReadLine gives null at the end of input, so a piped file of commands runs to its end and
        // the program then exits.
        while ((line = Console.ReadLine()) != null)
        {
            // The limit of three parts keeps the inner spaces of the text in "type PATH TEXT". For
            // example, "type A/B hello  there" splits into "type", "A/B" and "hello  there".
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            float x = 0, y = 0;
            int frames = 1;
            switch (words[0])
            {
                // A bare "tap" leaves x and y at 0. A word that is not a number makes the guard
                // fail, so "tap 1 a" falls through to the help text.
                case "tap" when words.Length < 3 || float.TryParse(words[1], out x) && float.TryParse(words[2], out y):
                    Game.Tap(x, y);
                    break;
                case "click" when words.Length > 1:
                    Console.WriteLine(Game.Click(words[1]));
                    break;
                case "type" when words.Length > 1:
                    Console.WriteLine(Game.Type(words[1], words.Length > 2 ? words[2] : ""));
                    break;
                case "wait" when words.Length < 2 || int.TryParse(words[1], out frames):
                    Game.Wait(frames);
                    break;
                case "show":
                    Console.Write(Game.Show());
                    break;
                case "quit":
                    return;
                default:
                    Console.WriteLine(Help);
                    break;
            }
        }
    }
}
