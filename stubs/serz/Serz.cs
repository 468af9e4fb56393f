/*
 * Stand-in for the game's serz.exe converter, which the package manager starts with one quoted
 * path and waits for. Given X.bin it writes X.xml beside it; given X.xml it writes X.bin. The
 * game's binary format is not rebuilt: this stand-in's .bin holds the same XML text, so a
 * conversion is a round trip of the file's content under the other ending.
 */
namespace Serz
{
    using System;
    using System.IO;

    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1 || !File.Exists(args[0]))
            {
                Console.WriteLine("usage: serz.exe <file.bin | file.xml>");
                return 1;
            }
            string source = args[0];
            string ending = source.EndsWith(".bin", StringComparison.OrdinalIgnoreCase) ? ".xml" : ".bin";
            File.Copy(source, source.Substring(0, source.Length - 4) + ending, true);
            return 0;
        }
    }
}
