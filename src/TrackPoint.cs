/*
 * One track point: 16-bit coordinates and angle, plus an int starting at -2.
 */
using System;

	public class TrackPoint
	{
        public Int16 sX;
        public Int16 sY;
        public int iSpeFrame = -2;
        public Int16 sAngleValue;
    }
