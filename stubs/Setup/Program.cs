// Stands in for the maker's setup program, which can't be had. The program's update installer
// starts the downloaded package; this one names itself and its arguments, and installs nothing.
using System;

namespace Setup
{
    public static class Program
    {
        public static void Main(string[] astrArgs)
        {
            Console.WriteLine($"Setup stand-in {Environment.GetCommandLineArgs()[0]} started with arguments: {string.Join(" ", astrArgs)}");
        }
    }
}
