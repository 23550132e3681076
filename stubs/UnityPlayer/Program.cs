// The start (the Unity player's part): points the engine stand-in at the Resources folder next to the
// binaries, builds the first scene (scene.map) and runs the frame loop on the typed commands read from
// standard input, or from the file named on the command line (see stubs/UnityEngine/Player.cs).
using System;
using System.IO;
using UnityEngine;

Resources.Root = Path.Combine(AppContext.BaseDirectory, "Resources");
SceneMap.Register();
Engine.LoadScene(SceneMap.Name);
using (TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In)
{
    Player.Run(input);
}
