// The host: loads a scene (gameE unless an argument names another), then plays each line typed on
// standard input and prints what the game shows, until Escape quits or the input ends.
using System;
using UnityEngine;

Game.Load(args.Length > 0 ? args[0] : "gameE");
Console.WriteLine(Game.Status());
for (var line = Console.ReadLine(); line != null; line = Console.ReadLine())
{
    Console.WriteLine(Game.Play(line) ? Game.Status() : Game.Usage);
    if (Engine.QuitRequested)
    {
        return;
    }
}
