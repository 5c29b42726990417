// The example host: plays the Unity engine's part on the stand-in. It builds the scenes, starts at
// the menu and reads typed commands, one a line, until the input ends or the game quits.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Holds the real console writer, read when the class initializes and so before Main swaps in
    /// Log; Say writes here, so its lines are never folded.
    /// </summary>
    static readonly TextWriter Out = Console.Out;

    static void Main()
    {
        // From here on Debug.Log, which writes through Console, lands in Log, and equal lines in a
        // row print once with a count.
        Console.SetOut(new Log(Out));
        Scenes.Register();
        // Loading only records the build index; the Step below builds the menu at its end, and the
        // menu's scripts run Start in the next Step.
        SceneManager.LoadSceneAsync(0);
        Host.Step();
        string line;
        // Ends at the end of input or once a script has set Host.Quit, for example through
        // Application.Quit.
        while (!Host.Quit && (line = Console.ReadLine()) != null)
        {
            // Empty words are dropped, so "wait   3" reads as the two words wait and 3.
            var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A bare call runs once; the TryParse calls of wait and call overwrite this count.
            int n = 1;
            // A blank line also skips the flush at the end of the loop.
            if (w.Length == 0) continue;
            // IsDefined turns away numbers that parse but name no KeyCode, such as 99. The key is
            // down only in the one Step that follows.
            if (w[0] == "press" && w.Length == 2 && Enum.TryParse(w[1], out KeyCode key) && Enum.IsDefined(key))
            {
                Host.Press(key);
                Host.Step();
            }
            else if (w[0] == "press") Say("unknown key: " + string.Join(" ", w.Skip(1)));
            else if (w[0] == "axis" && w.Length == 3 && float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
                Host.SetAxis(w[1], value);
            else if (w[0] == "wait" && w.Length == 2 && int.TryParse(w[1], out n))
                for (int i = 0; i < n && !Host.Quit; i++) Host.Step();
            else if (w[0] == "call" && (w.Length == 2 || w.Length == 3 && int.TryParse(w[2], out n)))
            {
                // Targets is looked up again for each Step, because a call can load another scene;
                // the calls run after Update, as a button click would.
                if (!Targets(w[1]).Any()) Say("no script in this scene has " + w[1]);
                else for (int i = 0; i < n && !Host.Quit; i++) Host.Step(() => Array.ForEach(Targets(w[1]), t => t.m.Invoke(t.s, null)));
            }
            else if (w[0] == "show") Show();
            else Say("unknown command: " + line);
            // Flushing Log prints any pending run of log lines before the next command is read.
            Console.Out.Flush();
        }
        // Prints the last run of repeats once the loop ends.
        Console.Out.Flush();
    }

    /// <summary>The current scene's scripts with a public method of that name, as a button calls.</summary>
    static (MonoBehaviour s, MethodInfo m)[] Targets(string method) => Host.Objects.Where(g => g.activeInHierarchy)
        .SelectMany(g => g.GetComponents<MonoBehaviour>())
        .Select(s => (s, m: s.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes)))
        .Where(t => t.m != null).ToArray();

    static void Show()
    {
        Say("scene " + Host.Scene);
        // Inactive objects, and objects under an inactive parent, are left out.
        foreach (var g in Host.Objects.Where(g => g.activeInHierarchy))
        {
            var p = g.transform.position;
            // Invariant culture keeps a dot as the decimal sign whatever the locale; a position of
            // 1.234 prints as 1.23.
            var s = new StringBuilder(FormattableString.Invariant($"  {g.name} ({p.x:0.00}, {p.y:0.00})"));
            // One fragment per component, in the order the components were added; components not
            // matched below add nothing, and the Animator shows only those of its flags that are
            // true.
            foreach (var c in g.GetComponents<Component>())
                s.Append(c switch
                {
                    SpriteRenderer r => " sprite " + r.sprite?.name + (r.flipX ? " flipX" : "") + Pixels(r.sprite?.texture),
                    BoxCollider2D b => b.enabled ? " collider on" : " collider off",
                    AudioSource a => a.isPlaying ? " audio playing" : " audio paused",
                    Animator a => (a.GetBool("Jumping") ? " Jumping" : "") + (a.GetBool("Singing") ? " Singing" : ""),
                    Text t => $" text \"{t.text}\"",
                    _ => ""
                });
            Say(s.ToString());
        }
    }

    /// <summary>Rows of the texture as shown, '.' for a cleared pixel and '#' for one that shows.</summary>
    static string Pixels(Texture2D t) => t == null ? "" : " pixels " + string.Join("/", Enumerable.Range(0, t.height)
        .Select(y => string.Concat(Enumerable.Range(0, t.width).Select(x => Host.Shown(t, x, y).a == 0 ? '.' : '#'))));

    static void Say(string text)
    {
        // Flushing Console.Out empties Log first, so log lines that came before this text print
        // before it.
        Console.Out.Flush();
        Out.WriteLine(text);
    }

    /// <summary>Prints Debug.Log lines as they come, a run of repeats as one line with its count.</summary>
    class Log : TextWriter
    {
        readonly TextWriter output;
        /// <summary>
        /// The line of the current run and how many times in a row it has come.
        /// </summary>
        string last;
        int count;

        public Log(TextWriter output) => this.output = output;
        public override Encoding Encoding => output.Encoding;

        public override void WriteLine(string value)
        {
            // A different line ends the run: after hit, hit, hit, miss the output holds "hit
            // (x3)", and miss waits for the next different line or a Flush.
            if (value != last) Flush();
            last = value;
            count++;
        }

        public override void Flush()
        {
            // A single line prints without a count; the reset keeps a second Flush from printing
            // it again.
            if (count > 0) output.WriteLine(count > 1 ? $"{last} (x{count})" : last);
            last = null;
            count = 0;
            output.Flush();
        }
    }
}
