using System;
using System.IO;

namespace MindFusion.Diagramming.WinForms.Samples.CS.SWDesigner
{
	/// <summary>
	/// Summary description for Tools.
	/// </summary>
	public class Tools
	{
		/// <summary>
		/// Strips each character that is invalid in a file name one at a time, e.g. "a/b" gives "ab";
		/// the result is empty if all characters are invalid.
		/// </summary>
		public static string FixFileName(string name)
		{
			string result = name;
			int index = -1;
			while ((index = result.IndexOfAny(Path.GetInvalidFileNameChars())) != -1)
			{
				result = result.Remove(index,1);
			}

			return result;
		}
	}
}
