using System;
using UnityEngine;

// The start: the game launches with its PlayerPrefs in this folder and the player's commands come a
// line each from standard input; at its end the phone closes the game.
Game game = new Game("playerprefs.txt");
Engine.Wait(0.1f);
Console.Write(game.Changes());
string command;
while (!Engine.quit && (command = Console.ReadLine()) != null)
{
    Console.Write(game.Run(command));
}
if (!Engine.quit) Engine.Quit();
