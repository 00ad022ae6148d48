// Stand-in for Close Combat 5's unpack.exe, which can't be had here.
// It unpacks with GZipStream; the game's own .adb compression is not reproduced.
using System.IO;
using System.IO.Compression;

public class Unpack
{
	// unpack.exe IN OUT: writes into OUT the records packed in IN
	public static void Main(string[] args)
	{
		using (FileStream input = new FileStream(args[0], FileMode.Open, FileAccess.Read))
		using (GZipStream gzip = new GZipStream(input, CompressionMode.Decompress))
		using (FileStream output = new FileStream(args[1], FileMode.Create))
		{
			gzip.CopyTo(output);
		}
	}
}
