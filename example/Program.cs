using System;

namespace Akali.Example
{
    /// <summary>
    /// Loads the plug-in as the game's loader does, prints what it registered, then plays the
    /// player's actions read from standard input, one a line.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Host host = new Host(Console.Out);
            host.PrintRegistration();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                host.Run(line);
            }
        }
    }
}
