// Stand-in for Visual Studio's EncodingHelper (Microsoft.VisualStudio.TextTemplating). Mono.TextTemplating
// declares the class but its GetEncoding only throws, so this file is compiled into the language's own
// assembly (see its project file), where the source type is the one that the directive processor binds to.
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.VisualStudio.TextTemplating
{
	internal static class EncodingHelper
	{
		/// <summary>The encoding that the file's byte-order mark names, else UTF-8.</summary>
		public static Encoding GetEncoding(string filePath)
		{
			byte[] start = new byte[4];
			int read;
			using (FileStream stream = File.OpenRead(filePath))
				read = stream.Read(start, 0, start.Length);
			foreach (Encoding encoding in new Encoding[] { new UTF32Encoding(false, true), Encoding.UTF8, Encoding.Unicode, Encoding.BigEndianUnicode })
			{
				byte[] preamble = encoding.GetPreamble();
				if (read >= preamble.Length && start.Take(preamble.Length).SequenceEqual(preamble))
					return encoding;
			}
			return Encoding.UTF8;
		}
	}
}
