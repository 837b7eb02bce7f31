/*
 * Declares plain data holders for command-line parsing: a form pairing an ID string with a
 * post-string flag, and a character set.
 */
namespace SevenZip.CommandLineParser
{
	/// <summary>
	/// command form
	/// </summary>
	public class CommandForm
	{
		public string IDString = string.Empty;
		public bool PostStringMode = false;
		/// <summary>
		/// Both fields are public and can be changed after construction.
		/// </summary>
		public CommandForm(string idString, bool postStringMode)
		{
			IDString = idString;
			PostStringMode = postStringMode;
		}
	}
	
	class CommandSubCharsSet
	{
		public string Chars = string.Empty;
		public bool EmptyAllowed = false;
	}
}
