// The start: `dotnet run --project host -- [--online] [script]` builds Intro, then runs the commands of the script or of standard input.
using System;
using System.IO;
using System.Linq;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Contains("--online"))
            {
                Environment.SetEnvironmentVariable("GAME_SERVER", Server.GameServer.Start());
            }
            string script = args.FirstOrDefault(a => a != "--online");
            Player player = new Player(Console.Out);
            player.Start();
            using (TextReader input = script != null ? new StreamReader(script) : Console.In)
            {
                player.RunScript(input);
            }
            return 0;
        }
    }
}
