// The start: plays Unity's part for the game's scripts, one player action a line on standard input.
using System;
using UnityEngine;

Host host = new Host();
Console.Write(host.Run("scene NorlaRenLoader"));
String line;
while (!Application.hasQuit && (line = Console.ReadLine()) != null)
{
    Console.Write(host.Run(line));
}
