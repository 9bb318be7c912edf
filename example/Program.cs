// The start: builds the game's scene and reads typed commands from standard input.
using System;
using System.IO;

public static class Program
{
	public static void Main()
	{
		Host.Boot(Directory.GetCurrentDirectory(), Console.Out);
		Host.Run(Console.In);
	}
}
