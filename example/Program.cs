// The start: builds the "GamePlay" scene, runs its frames and plays the player's actions read from
// standard input, one a line, printing what the player sees after each.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scene.Start();
        Host.RunSeconds(1);
        Console.Write(Player.Show());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Console.Write(Player.Do(line));
        }
    }
}
