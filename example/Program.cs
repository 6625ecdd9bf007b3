/*
 * Runs a battle from a script of text commands: each line of standard input is split into words,
 * blank lines and lines starting with # are skipped, and the rest are echoed with "> " and handed
 * to Run. Run maps each command to a touch, a span of frames, a method call, an FSM variable
 * write, a list of Facebook friends or a printout of the board. Any exception a command throws is
 * printed after "? " and the next line is still read, so one bad line doesn't end the run.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Facebook;
using UnityEngine;

/// <summary>
/// Plays the engine's part for one battle: dotnet run --project example -- LEVEL [tutorial], with
/// commands on standard input, one a line (README). At the end of the input it saves PlayerPrefs, as
/// the engine does on quit.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scene.Build(int.Parse(args[0]), args.Length > 1 && args[1] == "tutorial");
        Engine.Frame(1 / 60f);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces and tabs count as one separator, so "down   10 20" gives the three
            // words down, 10 and 20; the echo then joins them with single spaces.
            string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + string.Join(" ", words));
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                // Call's Invoke path wraps an exception thrown by the called method in another
                // exception, so the inner message is printed when there is one. A command with too
                // few words fails here too, for example with an index out of range.
                Console.WriteLine("? " + (e.InnerException ?? e).Message);
            }
        }
        PlayerPrefs.Save();
    }

    private static float Number(string word)
    {
        // Invariant culture, so "0.5" is read with a dot whatever the machine's locale is.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    private static void Run(string[] words)
    {
        switch (words[0])
        {
            case "down":
            case "move":
            case "up":
                Scene.Finger(words[0], Number(words[1]), Number(words[2]));
                break;
            case "wait":
                Scene.Wait(Number(words[1]));
                break;
            case "call":
                Call(GameObject.Find(words[1]), words[2], words.Skip(3).ToArray());
                break;
            case "set":
                // Writes the named int variable of the object's FSM, for example "set Menu level
                // 3".
                GameObject.Find(words[1]).GetComponent<PlayMakerFSM>().Fsm.Variables.GetFsmInt(words[2]).Value = int.Parse(words[3]);
                break;
            case "friends":
                FB.Friends = words.Skip(1).ToList();
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("? unknown command " + words[0]);
                break;
        }
    }

    /// <summary>A menu button: SendMessage to the object, each argument turned into the method's type.</summary>
    private static void Call(GameObject target, string method, string[] args)
    {
        MonoBehaviour component = target.GetComponent<MonoBehaviour>();
        // Only the object's first MonoBehaviour is searched, and private methods count too. A name
        // that isn't found gives null, and the next statement then throws.
        MethodInfo info = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        // Each parameter takes the argument at its own position, converted to the parameter's
        // type: "call Menu Play 2" with one int parameter passes 2. Extra words are ignored, and
        // too few words throw.
        object[] values = info.GetParameters()
            .Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        // SendMessage carries at most one value, so only calls with two or more arguments go
        // through reflection. With no parameters FirstOrDefault gives null.
        if (values.Length <= 1)
        {
            target.SendMessage(method, values.FirstOrDefault());
        }
        else
        {
            info.Invoke(component, values);
        }
    }

    private static void Show()
    {
        foreach (Cell cell in CellsController.Instance.GameCells.Values)
        {
            // Null when no player holds the cell's genome, which is printed as "neutral".
            Player owner = GameController.Instance.getPlayerByGenome(cell.CellGenome);
            var label = (TextMesh) cell.VCount.transform.GetComponentInChildren(typeof(TextMesh));
            // The count is read from the label's text, and a hidden counter is printed as 0.
            // Coordinates are rounded to whole numbers.
            Console.WriteLine("cell {0} {1} {2} at {3:0},{4:0}", cell.CellId, owner != null ? owner.PlayerName : "neutral",
                cell.VCount.activeSelf ? label.text : "0", cell.position.x, cell.position.y);
        }
        Fsm menu = GameObject.Find("Menu").GetComponent<PlayMakerFSM>().Fsm;
        Console.WriteLine("menu " + string.Join(" ", menu.Variables.IntVariables.Select(v => v.Name + "=" + v.Value)));
        Console.WriteLine("pp_gene_points " + PlayerPrefs.GetInt("pp_gene_points"));
        GameObject[] levels = GameObject.Find("StrVisualizer").GetComponent<StrVisualizer>().strVisualizers;
        // The index of the first active strength object, or -1 when none is active.
        int shown = Array.FindIndex(levels, o => o.activeSelf);
        Console.WriteLine("strength shown " + (shown < 0 ? "none" : shown.ToString()));
    }
}
