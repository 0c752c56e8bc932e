using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

/// <summary>
/// Runs the game on typed commands, one a line, until the input ends:
/// tap NAME, drag NAME DX DY [FRAMES], wait SECONDS, screen. After each command it prints the
/// lines of the screen that are new or changed.
/// </summary>
public static class Program
{
    public static void Main()
    {
        var host = new Host();
        Console.WriteLine("Curling. Commands: tap NAME | drag NAME DX DY [FRAMES] | wait SECONDS | screen");
        Dictionary<string, string> shown = Print(host.Screen(), new Dictionary<string, string>());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (Console.IsInputRedirected) Console.WriteLine("> " + line.Trim());
            float dx = 0, dy = 0, seconds = 0;
            int frames = 10;
            bool onScreen = true;
            if (words[0] == "tap" && words.Length == 2)
            {
                onScreen = host.Tap(words[1]);
            }
            else if (words[0] == "drag" && (words.Length == 4 || (words.Length == 5 && int.TryParse(words[4], out frames) && frames > 0))
                && Number(words[2], out dx) && Number(words[3], out dy))
            {
                onScreen = host.Drag(words[1], dx, dy, frames);
            }
            else if (words[0] == "wait" && words.Length == 2 && Number(words[1], out seconds) && seconds >= 0)
            {
                host.Wait(seconds);
            }
            else if (words[0] == "screen" && words.Length == 1)
            {
                shown = Print(host.Screen(), new Dictionary<string, string>());
                continue;
            }
            else
            {
                Console.WriteLine("not a command: " + line.Trim());
                continue;
            }
            if (!onScreen) Console.WriteLine(words[1] + " is not on screen");
            shown = Print(host.Screen(), shown);
        }
    }

    static bool Number(string word, out float value) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    // Prints the lines that differ from the previous print and returns the screen.
    static Dictionary<string, string> Print(Dictionary<string, string> screen, Dictionary<string, string> before)
    {
        foreach (var line in screen.Where(l => !before.TryGetValue(l.Key, out string old) || old != l.Value))
            Console.WriteLine("  " + line.Value);
        return screen;
    }
}
