// The start: reads one command a line from standard input, echoes it, and runs it; end of input quits.
using System;
using System.Globalization;

namespace Host
{
    public static class Program
    {
        public static int Main()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var host = new GameHost();
            host.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                if (!host.Run(line)) break;
            }
            return 0;
        }
    }
}
