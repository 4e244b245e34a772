/*
 * Launches Game.dll from the test's output folder through dotnet with a data folder and a script
 * of newline-separated commands, and returns everything it printed. Run writes the script into the
 * data folder, so reusing a folder across runs overwrites the previous script. After then cuts the
 * captured text at the echoed "> command" lines to isolate one command's output.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Tests
{
    /// <summary>Runs the game stand-in the way a user does: a script of commands, a data folder, the printed lines.</summary>
    public static class Runner
    {
        public static string NewDir() => Directory.CreateTempSubdirectory("gamedata").FullName;

        public static string Run(string script, string dir = null, params string[] args)
        {
            dir = dir ?? NewDir();
            string file = Path.Combine(dir, "script.txt");
            File.WriteAllText(file, script);
            ProcessStartInfo start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = dir
            };
            // The order is the Game.dll path, then --dir and the folder, then any extra arguments,
            // with the script path last.
            foreach (string a in new[] { Path.Combine(AppContext.BaseDirectory, "Game.dll"), "--dir", dir }.Concat(args).Concat(new[] { file }))
            {
                start.ArgumentList.Add(a);
            }
            using (Process p = Process.Start(start))
            {
                // Standard output is drained before WaitForExit so the child is not left blocked
                // writing to a full pipe.
                string output = p.StandardOutput.ReadToEnd();
                string errors = p.StandardError.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0)
                {
                    // Both streams go into the message so a failing test shows what the game
                    // printed.
                    throw new Exception("the runner exited with " + p.ExitCode + ":\n" + output + errors);
                }
                return output;
            }
        }

        /// <summary>The lines printed after the given command's echo and before the next command's.</summary>
        public static string After(string output, string command)
        {
            // LastIndexOf picks the final echo, so a command repeated in the script yields the
            // output of its last occurrence.
            int i = output.LastIndexOf("> " + command + "\n", StringComparison.Ordinal);
            if (i < 0)
            {
                throw new Exception("no command " + command + " in:\n" + output);
            }
            // The 3 skips "> " and the trailing newline: for "show X" (6 chars) the echo "> show
            // X\n" is 9 chars long.
            string rest = output.Substring(i + command.Length + 3);
            int next = rest.IndexOf("\n> ", StringComparison.Ordinal);
            // The cut keeps the newline before the next echo; with no later echo, everything to
            // the end is returned.
            return next < 0 ? rest : rest.Substring(0, next + 1);
        }
    }
}
