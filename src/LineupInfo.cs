/*
 * Groups a lineup's start and end frames with its fish entries.
 */
using System;
using System.Collections.Generic;

	public class LineupInfo
	{	
		public UInt32			 unStartFrame;
		public UInt32			 unEndFrame;
		public List<FishInLineup>vcFishLineup = new List<FishInLineup>();	
	}
