/*
 * Checks the conversion rules beneath the window by calling the parser, Conversion.Generate and
 * OldConversion.Generate directly on small files written to fresh temporary folders. Each test
 * sets only the Settings it depends on. Each one asserts a result code, a reported line or exact
 * lines of the written B3D file.
 */
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ObjToB3d.Tests
{
	public class RuleTests
	{
		[Theory]
		[InlineData("v 1 x 0\n", Debug.INVALID_ARGUMENT, 1)]
		[InlineData("mtllib none.mtl\n", Debug.MTL_PARSE_FAILED, 1)]
		[InlineData("usemtl none\n", Debug.MTL_NOT_FOUND, 1)]
		[InlineData(TestFiles.Triangle + "f 1/1/2 2/2/1 3/3/1\n", Debug.INVALID_NORMAL_REFERENCE, 8)]
		[InlineData(TestFiles.Triangle + "f 1/4/1 2/2/1 3/3/1\n", Debug.INVALID_TEXEL_REFERENCE, 8)]
		public void ParserReportsTheCodeAndLine(string obj, long code, int line)
		{
			Debug.DRESULT r = WavefrontObjObjectParser.Load(Path.Combine(TestFiles.Folder("a.obj", obj), "a.obj"), out ModelTypes.Model model);

			Assert.Equal(code, r.Code);
			Assert.Equal(line, r.LineNumber);
		}

		[Fact]
		public void ConversionTakesObjInAndB3dOutOnly()
		{
			string folder = TestFiles.Folder("a.OBJ", TestFiles.Triangle, "a.obj", TestFiles.Triangle);

			// The extension check is case-sensitive: a.OBJ is refused although its contents equal
			// a.obj, and a .txt output is refused too.
			Assert.Equal(Debug.INVALID_EXTENSION, Conversion.Generate(Path.Combine(folder, "a.OBJ"), Path.Combine(folder, "a.b3d")).Code);
			Assert.Equal(Debug.INVALID_EXTENSION, Conversion.Generate(Path.Combine(folder, "a.obj"), Path.Combine(folder, "a.txt")).Code);
		}

		[Fact]
		public void CornersWithoutTexelOrNormalConvert()
		{
			// All three faces use tex, so they share one mesh whose vertices are numbered per
			// corner, 0 to 8.
			string obj = "mtllib m.mtl\n" + TestFiles.Triangle + "usemtl tex\nf 1 2 3\nf 1//1 2//1 3//1\nf 1/1 2/2 3/3\n";
			string folder = TestFiles.Folder("a.obj", obj, "m.mtl", TestFiles.ModelMtl);
			Settings.ConvertNormals = true;

			Assert.Equal(Debug.OK, Conversion.Generate(Path.Combine(folder, "a.obj"), Path.Combine(folder, "a.b3d")).Code);

			string[] lines = File.ReadAllLines(Path.Combine(folder, "a.b3d"));
			// A corner without a normal gets 0, 0, 0, while the f 1//1 corner keeps 0, 0, 1.
			Assert.Contains("Vertex 1, 0, 0, 0, 0, 0", lines);
			Assert.Contains("Vertex 1, 0, 0, 0, 0, 1", lines);
			// The last corner of the third face is vertex 8, with texel 0 0.25 written as 0,
			// -0.25.
			Assert.Contains("Coordinates 8, 0, -0.25", lines);
		}

		[Fact]
		public void OldConversionTakesCornersWithoutTexelOrNormal()
		{
			string folder = TestFiles.Folder("a.obj", TestFiles.Triangle + TestFiles.Face + "f 1 2 3\n");

			Assert.True(OldConversion.Generate(new ProgressBar(), Path.Combine(folder, "a.obj"), Path.Combine(folder, "a.b3d"), out string[] errors));
			// The face with normals writes the normal after the position, and the bare face writes
			// only the position.
			Assert.Equal(new[] { "Vertex 0, 1, 0, 0, 0, 1", "Vertex 0, 1, 0" }, File.ReadAllLines(Path.Combine(folder, "a.b3d")).Where(l => l.StartsWith("Vertex 0, 1")));
		}

		[Fact]
		public void WriterReportsFacesItCannotGroupAndOutputItCannotOpen()
		{
			string folder = TestFiles.Folder("plain.obj", TestFiles.Triangle + TestFiles.Face, "model.obj", TestFiles.ModelObj, "m.mtl", TestFiles.ModelMtl);

			// Without any material the faces cannot be grouped, and the result is
			// EQUALIZATION_ERROR.
			Assert.Equal(Debug.EQUALIZATION_ERROR, Conversion.Generate(Path.Combine(folder, "plain.obj"), Path.Combine(folder, "plain.b3d")).Code);
			// FileMode.Open throws if plain.b3d is absent, and FileShare.None throws if another
			// handle still holds it. This checks that the failed run left the file created and
			// closed.
			using (new FileStream(Path.Combine(folder, "plain.b3d"), FileMode.Open, FileAccess.ReadWrite, FileShare.None))
			{
			}
			// An output folder that does not exist gives CANNOT_WRITE_FILE.
			Assert.Equal(Debug.CANNOT_WRITE_FILE, Conversion.Generate(Path.Combine(folder, "model.obj"), Path.Combine(folder, "missing", "model.b3d")).Code);
		}

		[Fact]
		public void DetectLightModeUsesTheOnlyMapOrColourElseTheSetting()
		{
			// Materials a and c carry only an ambient map or colour, while b and d carry both.
			// With detection on, a lone ambient one is used despite the Diffuse setting, and a
			// pair follows the setting. None of these materials has a d line, and their Color
			// lines have three components.
			string mtl = "newmtl a\nmap_Ka a.png\nnewmtl b\nmap_Ka x.png\nmap_Kd b.png\nnewmtl c\nKa 0 1 0\nnewmtl d\nKa 0 1 0\nKd 1 0 0\n";
			string obj = "mtllib m.mtl\n" + TestFiles.Triangle + "usemtl a\n" + TestFiles.Face + "usemtl b\n" + TestFiles.Face
				+ "usemtl c\n" + TestFiles.Face + "usemtl d\n" + TestFiles.Face;
			string folder = TestFiles.Folder("a.obj", obj, "m.mtl", mtl);
			Settings.DetectLightMode = true;
			Settings.B3dTextureMode = Settings.B3dLightMode.Diffuse;
			Settings.B3dColorMode = Settings.B3dLightMode.Diffuse;

			Assert.Equal(Debug.OK, Conversion.Generate(Path.Combine(folder, "a.obj"), Path.Combine(folder, "a.b3d")).Code);

			string[] lines = File.ReadAllLines(Path.Combine(folder, "a.b3d"));
			// The expected order follows the materials: a.png, b.png, then the green Ka of c and
			// the red Kd of d.
			Assert.Equal(new[] { "Load a.png", "Load b.png", "Color 0, 255, 0", "Color 255, 0, 0" }, lines.Where(l => l.StartsWith("Load") || l.StartsWith("Color")));
		}

		[Fact]
		public void HeaderTellsTheTimeOfEachExport()
		{
			string folder = TestFiles.Folder("model.obj", TestFiles.ModelObj, "m.mtl", TestFiles.ModelMtl);
			Conversion.Generate(Path.Combine(folder, "model.obj"), Path.Combine(folder, "first.b3d"));
			// The wait exceeds one second, so the two exports fall in different seconds and their
			// second header lines must differ.
			Thread.Sleep(1100);
			Conversion.Generate(Path.Combine(folder, "model.obj"), Path.Combine(folder, "second.b3d"));

			Assert.NotEqual(File.ReadAllLines(Path.Combine(folder, "first.b3d"))[1], File.ReadAllLines(Path.Combine(folder, "second.b3d"))[1]);
		}
	}
}
