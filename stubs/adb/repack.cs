// Stand-in for Close Combat 5's repack.exe, which can't be had here.
// It packs with GZipStream; the game's own .adb compression is not reproduced.
using System.IO;
using System.IO.Compression;

public class Repack
{
	// repack.exe IN OUT: packs the bytes of IN into OUT
	public static void Main(string[] args)
	{
		using (FileStream input = new FileStream(args[0], FileMode.Open, FileAccess.Read))
		using (FileStream output = new FileStream(args[1], FileMode.Create))
		using (GZipStream gzip = new GZipStream(output, CompressionMode.Compress))
		{
			input.CopyTo(gzip);
		}
	}
}
