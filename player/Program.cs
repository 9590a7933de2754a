// Starts the game as Unity would and runs the commands typed on standard input; the end of input quits.
using System;
using UnityEngine;

Console.OutputEncoding = System.Text.Encoding.UTF8;
Player.Start(args);
string line;
while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
{
    foreach (string output in Player.Run(line)) Console.WriteLine(output);
}
Player.Run("quit");
