// Starts the game in the console: `dotnet run --project example [save folder]`, then one command a line.
using System;
using System.IO;

public static class Program
{
    public static void Main(string[] args)
    {
        var host = new Host(args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "saves"));
        host.Print(Console.Out);
        for (string line; (line = Console.ReadLine()) != null;) host.Command(line, Console.Out);
    }
}
