using System;
using System.Globalization;
using System.Linq;

// The example host: builds the scene, runs its first frame, then runs the commands read, one a line.
var scene = new Scene();
scene.Wait(Scene.FrameTime);
string line;
while ((line = Console.ReadLine()) != null)
{
	var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	try
	{
		switch (words.FirstOrDefault())
		{
			case null:
				break;
			case "click":
				scene.Click(words[1], words.ElementAtOrDefault(2));
				break;
			case "wait":
				scene.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "enter":
			case "exit":
				scene.Contact(words[1], words[2], words[0] == "enter");
				break;
			case "show":
				Console.WriteLine(scene.Show(words[1]));
				break;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				break;
		}
	}
	catch (Exception e)
	{
		Console.WriteLine((e.InnerException ?? e).Message);
	}
}
