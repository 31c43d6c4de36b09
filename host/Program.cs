// The start: stands in for the Unity player. Boots scene 0, then reads commands from standard
// input, one a line, until "quit" or the end of input, and quits as Application.Quit does
// (OnApplicationQuit, data saved). `--development` makes a development build (Debug.isDebugBuild).
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        foreach (string arg in args.Where(a => a != "--development"))
        {
            Console.Error.WriteLine("unknown argument " + arg + "; usage: dotnet run --project host [--development] < commands");
            return 2;
        }
        Scenes.Boot(args.Contains("--development"));
        Console.Write(Commands.SceneLines());

        string line;
        int number = 0;
        while (!StandIn.QuitRequested && (line = Console.ReadLine()) != null)
        {
            number++;
            try
            {
                Commands.Execute(line, Console.Out);
            }
            catch (Exception e)
            {
                Console.WriteLine("error in line " + number + " \"" + line.Trim() + "\": " + e.Message);
            }
        }
        if (!StandIn.QuitRequested) Application.Quit();
        return 0;
    }
}
