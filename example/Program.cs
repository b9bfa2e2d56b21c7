// The host's part: loads FirstScene and runs frames in real time. Each line on standard input names
// a KeyCode (pressed for one frame), or says "wait S" or "click NAME"; the text screen follows each
// line. It ends at the end of input or when the game quits.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
	static readonly Stopwatch clock = Stopwatch.StartNew();
	static double next;

	static void frame()
	{
		Host.frame();
		next += Host.frameTime;
		double wait = next - clock.Elapsed.TotalSeconds;
		if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
		else next = clock.Elapsed.TotalSeconds;
	}

	static void runFor(double seconds)
	{
		double end = clock.Elapsed.TotalSeconds + seconds;
		while (clock.Elapsed.TotalSeconds < end && !Host.quitRequested) frame();
	}

	public static void Main(string[] args)
	{
		string streaming = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		string data = Environment.GetEnvironmentVariable("GAME_DATA") ?? Path.Combine(AppContext.BaseDirectory, "data");
		Host.setPaths(data, streaming);
		Scenes.register(streaming);
		Host.loadScene("FirstScene");

		BlockingCollection<string> lines = new BlockingCollection<string>();
		new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) lines.Add(line.Trim());
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();

		while (!Host.quitRequested)
		{
			if (!lines.TryTake(out string line))
			{
				if (lines.IsCompleted) break;
				frame();
				continue;
			}
			if (line == "") continue;
			string[] words = line.Split(' ', 2);
			if (words[0] == "wait" && words.Length > 1 && double.TryParse(words[1], out double seconds)) runFor(seconds);
			else if (words[0] == "click" && words.Length > 1)
			{
				if (!Host.click(words[1])) Console.WriteLine("nothing named " + words[1] + " is shown");
				runFor(0.1);
			}
			else if (Enum.TryParse(line, out KeyCode key))
			{
				Host.press(key);
				runFor(0.1);
			}
			else Console.WriteLine("not a key, wait S or click NAME: " + line);
			Console.WriteLine("> " + line);
			Console.Write(Host.screen());
			Console.Out.Flush();
		}
		PlayerPrefs.Save();
	}
}
