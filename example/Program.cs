// Does Unity's part: builds the scene, sends Start, runs the frames for the game seconds given on
// the command line (310 if none) and sends OnApplicationQuit.
using UnityEngine;

AreaManager AM = Scene.Build();
AM.gameObject.SendMessage("Start");
// The player finishes the tutorial.
AM.TS.EndTutorial();

Time.deltaTime = 0.25f;
int Frames = (args.Length > 0 ? int.Parse(args[0]) : 310) * 4;
for (int i = 0; i < Frames; i++)
{
    AM.gameObject.SendMessage("Update");
}
AM.gameObject.SendMessage("OnApplicationQuit");
