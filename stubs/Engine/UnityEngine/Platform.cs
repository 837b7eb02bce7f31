// Stand-in for UnityEngine.SystemInfo, Handheld, FullScreenMovieControlMode and LayerMask (Unity engine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static int processorCount { get { return Environment.ProcessorCount; } }

		// Megabytes of memory this process may use.
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }

		// There is no graphics device: no graphics memory.
		public static int graphicsMemorySize { get { return 0; } }
	}

	public enum FullScreenMovieControlMode
	{
		CancelOnInput
	}

	public static class Handheld
	{
		// There is no video player: the movie is logged and ends at once.
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			EngineRuntime.Log("Handheld.PlayFullScreenMovie: " + path);
		}
	}

	public struct LayerMask
	{
		// Built-in layers keep their numbers; other names get the next free user layer the first time they are asked.
		private static readonly Dictionary<string, int> s_dictLayers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
		};

		public static int NameToLayer(string layerName)
		{
			int n;
			if (s_dictLayers.TryGetValue(layerName, out n))
				return n;
			n = 8 + s_dictLayers.Count - 5;
			if (n > 31)
				return -1;
			s_dictLayers[layerName] = n;
			return n;
		}
	}
}
