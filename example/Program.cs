// The start: loads the scene, then runs the game on the actions typed on standard input, one a line.
using System;
using System.IO;
using UnityEngine;

Scene scene = new Scene (args.Length > 0 ? args [0] : Path.Combine (AppContext.BaseDirectory, "tracks.txt"));
bool running = Engine.Frame ();
string line;
while (running && (line = Console.ReadLine ()) != null)
	running = scene.Act (line);
// The end of input quits, as the engine does.
if (running) {
	Application.Quit ();
	Engine.Frame ();
}
