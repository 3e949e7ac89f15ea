// Starts the game on the Menu scene and reads the host's commands from standard input.
using System;

namespace ClashOfGalaxies.Host
{
    public static class Program
    {
        public static void Main()
        {
            Host.Start();
            Console.WriteLine(Host.Execute("help"));
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                string output = Host.Execute(line.Trim());
                if (output.Length > 0) Console.WriteLine(output);
            }
        }
    }
}
