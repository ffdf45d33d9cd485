using System;
using System.IO;
using Newtonsoft.Json;
using Tormenia.Unitxt;

namespace UnitxtJson
{
	// Turns a unitxt JSON file into its binary, or a unitxt binary into indented JSON:
	// dotnet run --project examples/UnitxtJson -- IN OUT
	public static class Program
	{
		public static int Main(string[] args)
		{
			if(args.Length != 2)
			{
				Console.Error.WriteLine("usage: UnitxtJson IN OUT (IN ending in .json becomes a binary, any other IN becomes JSON)");
				return 1;
			}
			if(args[0].EndsWith(".json", StringComparison.OrdinalIgnoreCase))
			{
				Unitxt unitxt = JsonConvert.DeserializeObject<Unitxt>(File.ReadAllText(args[0]));
				File.WriteAllBytes(args[1], unitxt.Get());
			}
			else
			{
				Unitxt unitxt = new Unitxt();
				unitxt.Set(File.ReadAllBytes(args[0]));
				File.WriteAllText(args[1], JsonConvert.SerializeObject(unitxt, Formatting.Indented));
			}
			return 0;
		}
	}
}
