// The start: builds the main level and plays it from typed lines, "<frames> [KeyCode ...] [Axis=value ...]".
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

Stage stage = null;
// LoadLevel clears the scene and runs the builder kept for its index, so registering it first
// makes stage point at the new level.
Engine.levels[2] = () => stage = new Stage();
Application.LoadLevel(2);
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
	var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0)
		continue;
	// Each line replaces all input, so an unnamed key counts as released: "30 W Horizontal=0.5"
	// holds W with that axis for 30 frames.
	Input.held.Clear();
	Input.axes.Clear();
	foreach (var word in words.Skip(1))
	{
		var axis = word.Split('=');
		if (axis.Length == 2)
			Input.axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
		else
			Input.held.Add(Enum.Parse<KeyCode>(word));
	}
	Engine.Run(int.Parse(words[0]));
	Console.WriteLine(Application.loadedLevel == 2 ? stage.Status() : $"level {Application.loadedLevel}");
}
Application.Quit();
