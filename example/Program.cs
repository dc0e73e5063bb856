// Plays the game from typed commands, one a line, doing the part of Unity's player: scenes, frames, keys and clicks.
using System;
using UnityEngine;

bool quit = false;
Application.quitting += () => quit = true;
Scenes.Register();
Engine.Start("Levels/MainMenu");
for (string line; !quit && (line = Console.ReadLine()) != null;) Commands.Run(line);
