// The start: builds the scene, then reads typed commands, one a line, and prints the state after each.
using System;
using System.Globalization;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scene.Build();
Console.WriteLine(Scene.Status());
for (string line; (line = Console.ReadLine()) != null;)
{
    Console.WriteLine(Scene.Run(line));
}
