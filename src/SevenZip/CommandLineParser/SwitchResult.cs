/*
 * Records how one switch matched: whether it appeared, a minus flag, collected post strings and an
 * index.
 */
using System.Collections;

namespace SevenZip.CommandLineParser
{
	public class SwitchResult
	{
		public bool ThereIs;
		public bool WithMinus;
		public ArrayList PostStrings = new ArrayList();
		public int PostCharIndex;
		
		public SwitchResult()
		{
			ThereIs = false;
		}
	}
}
