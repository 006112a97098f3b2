// The example's start: the Splash scene first, then commands from standard input, one to a line,
// until the input ends or the game quits. See README.md for the commands.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// The quit flag is checked before each read, so no further line is taken once the game asks to
    /// quit. A blank line or one of only spaces gives no words and is skipped with no message.
    /// </summary>
    public static void Main()
    {
        Scenes.Load("Splash");
        string line;
        while (!Application.quitAsked && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0 && !Run(words)) Console.WriteLine("unknown or malformed command: " + line);
        }
    }

    /// <summary>
    /// Picks the case from the command word and the count of words, so "frames 10" matches "frames
    /// 2" and the wrong number of arguments matches no case. It then falls through to the panel
    /// command, and gives false unless that brings in a panel.
    /// </summary>
    private static bool Run(string[] words)
    {
        // Slot 0 stays unused. A word that isn't a number becomes NaN, so the sum of the arguments
        // used is NaN whenever any of them is, as in "mouse 3 x down".
        float[] numbers = new float[words.Length];
        for (int i = 1; i < words.Length; i++)
        {
            if (!float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i])) numbers[i] = float.NaN;
        }
        // Only key and mouse read these two flags.
        bool down = words[words.Length - 1] == "down";
        bool upOrDown = down || words[words.Length - 1] == "up";
        switch (words[0] + " " + words.Length)
        {
            case "frames 2":
                // Comparisons with NaN are false, so the first test rejects a word that isn't a
                // number as well as a negative one. The second rejects a fraction: for "frames
                // 2.5", (int)2.5 is 2, and 2 is not 2.5.
                if (!(numbers[1] >= 0) || numbers[1] != (int)numbers[1]) return false;
                Scenes.Frames((int)numbers[1]);
                Console.WriteLine(Scenes.Report());
                return true;
            case "key 3":
                // Enum.Parse would also take a number such as "5", but the name check lets only a
                // defined key name through.
                if (Array.IndexOf(Enum.GetNames(typeof(KeyCode)), words[1]) < 0 || !upOrDown) return false;
                Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]), down);
                return true;
            case "mouse 4":
                if (float.IsNaN(numbers[1] + numbers[2]) || !upOrDown) return false;
                Input.SetMouse(numbers[1], numbers[2], down);
                return true;
            case "touch 2":
                if (words[1] != "up") return false;
                Input.EndTouch();
                return true;
            case "touch 3":
                if (float.IsNaN(numbers[1] + numbers[2])) return false;
                Input.SetTouch(numbers[1], numbers[2]);
                return true;
            case "tilt 4":
                if (float.IsNaN(numbers[1] + numbers[2] + numbers[3])) return false;
                Input.acceleration = new Vector3(numbers[1], numbers[2], numbers[3]);
                return true;
            case "screen 5":
                // A NaN fails these comparisons as well. The width and height are cut down to
                // whole numbers, so 800.7 becomes 800.
                if (!(numbers[1] > 0 && numbers[2] > 0 && numbers[3] >= 0) || Array.IndexOf(Enum.GetNames(typeof(ScreenOrientation)), words[4]) < 0) return false;
                Screen.width = (int)numbers[1];
                Screen.height = (int)numbers[2];
                Screen.dpi = numbers[3];
                Screen.orientation = (ScreenOrientation)Enum.Parse(typeof(ScreenOrientation), words[4]);
                return true;
            case "seed 2":
                // NaN equals nothing, so a word that isn't a number is rejected here too.
                if (numbers[1] != (int)numbers[1]) return false;
                UnityEngine.Random.seed = (int)numbers[1];
                return true;
            case "controller 2":
                if (Array.IndexOf(Enum.GetNames(typeof(TV_Controller)), words[1]) < 0) return false;
                Scenes.SetController((TV_Controller)Enum.Parse(typeof(TV_Controller), words[1]));
                return true;
            case "press 2":
                return Scenes.Press(words[1]);
        }
        // A panel's name may hold spaces.
        return words[0] == "panel" && words.Length > 1 && Scenes.Panel(string.Join(" ", words, 1, words.Length - 1));
    }
}
