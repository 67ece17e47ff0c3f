/*
 * Loads the scene, runs three frames, then prints the state after each accepted command until
 * input ends or quit is typed.
 */
using System;
using UnityEngine;

GameScene.Load();
PlayerLoop.Run(3 * Time.deltaTime);
Console.WriteLine(Commands.Status());
Console.WriteLine(Commands.Usage);
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
  if (!Commands.Execute(line)) {
    Console.WriteLine(Commands.Usage);
    continue;
  }
  Console.WriteLine(Commands.Status());
}
