using System.Runtime.InteropServices;

namespace BGEdit
{
	/// <summary>
	/// Declared with a byte array so the caller decodes the ANSI result path itself.
	/// </summary>
	public class APICall
	{
		[DllImport("shell32.dll")]
		public static extern int FindExecutable(string file, string directory, byte[] result);
	}
}
