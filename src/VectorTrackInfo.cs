/*
 * Holds an ordered TrackPoint list, created empty so adding needs no null check.
 */
using System.Collections.Generic;

public class VectorTrackInfo
{	
	public List<TrackPoint>	vTrackPoint	  = new List<TrackPoint>();	
}
