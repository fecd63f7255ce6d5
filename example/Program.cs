using System;
using System.IO;

/// <summary>
/// Starts the game and feeds it the typed commands, one a line, from standard input or a file.
/// Options: --seed N (default 1), --data DIR (the save folder, default "save"), then an optional
/// script file.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        int seed = 1;
        string dataDir = "save";
        string script = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--seed" && i + 1 < args.Length)
                seed = int.Parse(args[++i]);
            else if (args[i] == "--data" && i + 1 < args.Length)
                dataDir = args[++i];
            else if (script == null && !args[i].StartsWith("--"))
                script = args[i];
            else
            {
                Console.Error.WriteLine("usage: [--seed N] [--data DIR] [script]");
                return 2;
            }
        }

        var runner = new Runner(seed, dataDir);
        runner.Start();

        TextReader input = script == null ? Console.In : new StreamReader(script);
        using (input)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                    continue;
                runner.Execute(line);
                if (line.Split(' ')[0] == "quit")
                    break;
            }
        }
        return 0;
    }
}
