// The start: dotnet run --project host [-- --seed N] loads the main menu, then reads one command a
// line from standard input until quit or the end of input.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        int seedAt = Array.IndexOf(args, "--seed");
        GameHost.Boot(seedAt >= 0 ? int.Parse(args[seedAt + 1]) : (int?)null);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                if (!GameHost.Execute(line))
                    break;
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is NullReferenceException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("cannot do that: " + line);
            }
        }
    }
}
