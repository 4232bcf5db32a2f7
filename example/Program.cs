using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

// The Unity host's part: builds the scene, sets the build type from the first argument, presses each further
// argument's button on NorvitiaNetwork, and runs about three seconds of real-time frames at the start and after each.
public static class Program
{
	public static void Main(string[] args)
	{
		GameObject logo = new GameObject();
		logo.AddComponent<LogoShake>();
		new GameObject().AddComponent<NorvitiaNetwork>();
		if (args.Length > 0)
			NorvitiaNetwork.BuildType = (NorvitiaNetwork.BUILD_TYPE)Enum.Parse(typeof(NorvitiaNetwork.BUILD_TYPE), args[0]);
		RunFrames(logo);
		for (int i = 1; i < args.Length; i++)
		{
			Console.WriteLine("> " + args[i]);
			object result = typeof(NorvitiaNetwork).GetMethod(args[i], Type.EmptyTypes).Invoke(NorvitiaNetwork.Instance, null);
			if (result != null)
				Console.WriteLine(result);
			RunFrames(logo);
		}
	}

	static void RunFrames(GameObject logo)
	{
		Stopwatch clock = Stopwatch.StartNew();
		float last = 0;
		float printed = -1;
		while (last < 3)
		{
			Thread.Sleep(20);
			float now = (float)clock.Elapsed.TotalSeconds;
			Engine.Frame(now - last);
			last = now;
			if (now - printed >= 0.5f)
			{
				printed = now;
				Console.WriteLine("logo z rotation: " + logo.transform.localEulerAngles.z.ToString("0.00"));
			}
		}
	}
}
