// The start: runs the game's scripts on the stand-in engine, reading typed commands in place of
// mouse, keyboard and screen. Usage: Host [--data DIR] [--script FILE]
using System;
using System.IO;

namespace Host {
    public static class Program {
        public static int Main(string[] args) {
            string dataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Program");
            string script = null;
            for (int i = 0; i < args.Length; i++) {
                if (args[i] == "--data" && i + 1 < args.Length) {
                    dataDir = args[++i];
                } else if (args[i] == "--script" && i + 1 < args.Length) {
                    script = args[++i];
                } else {
                    Console.Error.WriteLine("Usage: Host [--data DIR] [--script FILE]");
                    return 2;
                }
            }

            Shell shell = new Shell(dataDir, Console.Out);
            shell.Start();
            using (TextReader input = script != null ? new StreamReader(script) : Console.In) {
                string line;
                while ((line = input.ReadLine()) != null) {
                    if (!shell.Execute(line)) {
                        break;
                    }
                }
            }
            shell.Quit();
            return 0;
        }
    }
}
