using System;
using UnityEngine;

// The host's part: builds the demo scene, plays the input named on the command line
// (control:frames, controls joined by '+', e.g. "right:30 jump:1 fire:1") and prints the hero's state.
var scene = DemoScene.Build();
scene.PointMouseAt(scene.Anchor.transform.position);
string[] steps = args.Length > 0 ? args : new[] { "idle:40", "right:30", "right+jump:1", "right:20", "idle:40" };
foreach (string step in steps)
{
    string[] parts = step.Split(':');
    scene.Play(parts[0], parts.Length > 1 ? int.Parse(parts[1]) : 1);
    Console.WriteLine($"{step,-16} {scene.State()}");
}
