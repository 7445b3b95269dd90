using System;

// The start: does the engine's part and plays a level.
public static class Program
{
	public static void Main()
	{
		Console.WriteLine("example");
	}
}
