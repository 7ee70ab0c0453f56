using System.IO;

namespace CWBaseDefinitions
{
	/// <summary>
	/// Helper class for file handling.
	/// </summary>
	public class FileUtils
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public FileUtils()
		{
		}

		/// <summary>
		/// Reads a text file and returns its lines joined without line breaks.
		/// </summary>
		/// <param name="filename">Path of the file to read</param>
		/// <returns>The file content, or an empty string if the file does not exist.</returns>
		public static string LoadTextFile(string filename)
		{
			string strContent = "";

			if (File.Exists(filename))
			{
				// ReadLine strips line terminators, so lines are joined with no separator:
				// "a\r\nb" becomes "ab". An existing empty file also returns "".
				StreamReader reader = File.OpenText(filename);
				string strLine;
				while ((strLine = reader.ReadLine()) != null)
				{
					strContent += strLine;
				}
				reader.Close();
			}

			return strContent;
		}
	}
}
