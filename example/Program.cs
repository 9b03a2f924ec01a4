using System;
using System.Linq;

namespace Example
{
    /// <summary>Example.exe &lt;project file&gt; [--select &lt;dotted node name&gt;] [&lt;batch command words&gt; [arguments]]</summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            // Exit codes: 0 for success or the menu, 1 when the command fails, 2 for a usage or
            // lookup error.
            if (args.Length == 0)
            {
                Console.WriteLine("usage: Example.exe <project file> [--select <dotted node name>] [<batch command words> [arguments]]");
                return 2;
            }
            PluginHost host = PluginHost.Boot();
            host.Open(args[0]);
            var rest = args.Skip(1).ToList();
            // --select counts only directly after the project file and only with a value.
            if (rest.Count >= 2 && rest[0] == "--select")
            {
                try
                {
                    host.Select(rest[1]);
                }
                catch (ArgumentException ex)
                {
                    Console.WriteLine(ex.Message);
                    return 2;
                }
                rest.RemoveRange(0, 2);
            }
            if (rest.Count == 0)
            {
                foreach (string line in host.Menu())
                    Console.WriteLine(line);
                return 0;
            }
            // Takes the first command, in Commands order, whose leading words, as many as its
            // BatchCommand has, Find resolves to that same command.
            var command = host.Commands.FirstOrDefault(c => rest.Count >= c.BatchCommand.Length && host.Find(rest.Take(c.BatchCommand.Length)) == c);
            if (command == null)
            {
                Console.WriteLine("No command '" + string.Join(" ", rest) + "'");
                return 2;
            }
            // Null, not an empty array, when nothing follows the command words.
            string[] arguments = rest.Count > command.BatchCommand.Length ? rest.Skip(command.BatchCommand.Length).ToArray() : null;
            bool bOk = host.Run(command, arguments);
            PluginHost.WaitForForms();
            // The project is saved even when Run fails.
            host.Save();
            return bOk ? 0 : 1;
        }
    }
}
