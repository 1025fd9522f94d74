using System.IO;
using Xunit;

// Settings is static and shared by every conversion, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObjToB3d.Tests
{
	internal static class TestFiles
	{
		/// <summary>
		/// Three vertices, three texels and one normal, seven lines in all.
		/// </summary>
		public const string Triangle = "v 0 0 0\nv 1 0 0\nv 0 1 0\nvt 0 0\nvt 1 0\nvt 0 0.25\nvn 0 0 1\n";
		public const string Face = "f 1/1/1 2/2/1 3/3/1\n";

		/// <summary>
		/// One face for each of three materials: a colour, both texture maps, and one map.
		/// </summary>
		public const string ModelObj = "mtllib m.mtl\n" + Triangle + "usemtl red\n" + Face + "usemtl tex\n" + Face + "usemtl amb\n" + Face;
		public const string ModelMtl = "newmtl red\nKd 1 0 0\nd 1\nnewmtl tex\nmap_Ka ka.png\nmap_Kd kd.png\nnewmtl amb\nmap_Ka ka.png\n";

		/// <summary>
		/// Makes a new folder holding the files given as pairs of name and text.
		/// </summary>
		public static string Folder(params string[] namesAndTexts)
		{
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(folder);

			for (int i = 0; i < namesAndTexts.Length; i += 2)
			{
				File.WriteAllText(Path.Combine(folder, namesAndTexts[i]), namesAndTexts[i + 1]);
			}

			return folder;
		}
	}
}
