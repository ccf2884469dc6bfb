using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: builds the scene, then reads commands from the keyboard or a pipe until EOF or quit.
/// An optional first argument names the folder that keeps the saved progress.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length > 0)
        {
            Application.persistentDataPath = Path.GetFullPath(args[0]);
        }
        Scene.Load();
        Console.WriteLine("Ready. Type help for the commands.");
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string output = Commands.Execute(line);
            if (output.Length > 0)
            {
                Console.WriteLine(output);
            }
        }
    }
}
