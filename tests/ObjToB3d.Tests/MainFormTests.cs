/*
 * Drives MainForm through its internal fields as a user would. The Start helper opens a window,
 * fills both paths, lets an optional callback change controls or the language, and then clicks
 * start. Each test then checks the captions, the result box or the written B3D lines. The
 * constructor resets the static Settings before every test. A window copies Settings into its
 * controls when built and Start writes them back, so without the reset one test's choices would
 * carry into the next.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace ObjToB3d.Tests
{
	public class MainFormTests
	{
		/// <summary>
		/// Index 0 is the language a new window selects, so its texts are what the form shows
		/// unless a test changes the list.
		/// </summary>
		private static readonly Languages.Language English = Languages.LanguageList[0];

		/// <summary>
		/// A window starts from Settings, so each test puts back the defaults that another changed.
		/// </summary>
		public MainFormTests()
		{
			Settings.ConvertNormals = true;
			Settings.DetectLightMode = true;
			Settings.TwoSidedConvert = false;
			Settings.Scale = 1.0f;
			Settings.B3dColorMode = Settings.B3dLightMode.Ambient;
			Settings.B3dTextureMode = Settings.B3dLightMode.Ambient;
		}

		private static MainForm Start(string from, string to, Action<MainForm> choose = null)
		{
			var form = new MainForm();
			// PerformClick raises Click only for a button that can be selected, which needs a
			// visible window, so without Show the conversion would not run.
			form.Show();
			form.fromBox.Text = from;
			form.toBox.Text = to;
			// The callback runs after the paths are set and before the click, so its changes reach
			// Settings through Start.
			choose?.Invoke(form);
			form.startButton.PerformClick();
			return form;
		}

		[Fact]
		public void ConvertsWithTheMaterialLibraryBesideTheObj()
		{
			string folder = TestFiles.Folder("model.obj", TestFiles.ModelObj, "m.mtl", TestFiles.ModelMtl);
			string output = Path.Combine(folder, "model.b3d");
			// The current directory is moved to an unrelated empty folder, so m.mtl can only be
			// found next to model.obj.
			Environment.CurrentDirectory = TestFiles.Folder();

			using (MainForm form = Start(Path.Combine(folder, "model.obj"), output))
			{
				Assert.Equal(English.START, form.startButton.Text);
				Assert.Equal(English.CONVERSION_SUCCEEDED, form.resultBox.Text);
				Assert.Equal(English.DONE, form.statusLabel.Text);
			}

			string[] lines = File.ReadAllLines(output);
			// Each of the three faces uses a different material, giving one MeshBuilder each.
			Assert.Equal(3, lines.Count(l => l == "[MeshBuilder]"));
			// The vertex carries the normal 0, 0, 1 because normals are converted by default.
			Assert.Contains("Vertex 0, 1, 0, 0, 0, 1", lines);
			Assert.Contains("Face 0, 1, 2", lines);
			// Kd 1 0 0 with d 1 gives red at full alpha 255.
			Assert.Contains("Color 255, 0, 0, 255", lines);
			Assert.Contains("[Texture]", lines);
			// With detection on and ambient textures, tex takes ka.png over kd.png and amb has
			// only ka.png, hence two loads.
			Assert.Equal(2, lines.Count(l => l == "Load ka.png"));
			// The third corner is vertex 2 with the third texel 0 0.25, written with its second
			// coordinate negated.
			Assert.Contains("Coordinates 2, 0, -0.25", lines);
			// At scale 1, no ScaleAll line is written.
			Assert.DoesNotContain(lines, l => l.StartsWith("ScaleAll"));
		}

		[Fact]
		public void SettingsOnTheWindowChangeTheOutput()
		{
			string folder = TestFiles.Folder("model.obj", TestFiles.ModelObj, "m.mtl", TestFiles.ModelMtl);
			string output = Path.Combine(folder, "model.b3d");

			Start(Path.Combine(folder, "model.obj"), output, form =>
			{
				// Every choice is flipped from the defaults: no normals, two-sided faces, no
				// detection, diffuse modes and scale 2.
				form.normalsBox.Checked = false;
				form.twoSidedBox.Checked = true;
				form.detectBox.Checked = false;
				form.colourDiffuse.Checked = true;
				form.textureDiffuse.Checked = true;
				form.scaleBox.Value = 2;
			}).Dispose();

			string[] lines = File.ReadAllLines(output);
			Assert.Contains("Vertex 0, 1, 0", lines);
			Assert.Contains("Face2 0, 1, 2", lines);
			Assert.Contains("Color 255, 0, 0, 255", lines);
			// With detection off and diffuse textures, the amb material's ka.png is not loaded at
			// all.
			Assert.Contains("Load kd.png", lines);
			Assert.DoesNotContain("Load ka.png", lines);
			// The scale comes last, as one ScaleAll line.
			Assert.Equal("ScaleAll 2, 2, 2", lines.Last());
		}

		[Fact]
		public void FailuresShowTheCodeLineAndDescription()
		{
			// An empty input path fails with code 3 and no line number, so the box holds exactly
			// three lines.
			using (MainForm form = Start("", Path.Combine(TestFiles.Folder(), "out.b3d")))
			{
				Assert.Equal(new[] { English.CONVERSION_FAILED + "3", English.ERROR_DESCRIPTION + English.FILE_DOES_NOT_EXIST_MESSAGE, English.READ_ERRORS }, form.resultBox.Lines);
				Assert.Equal(English.FAILED, form.statusLabel.Text);
			}

			string folder = TestFiles.Folder("bad.obj", TestFiles.Triangle + "f 9/1/1 2/2/1 3/3/1\n");

			using (MainForm form = Start(Path.Combine(folder, "bad.obj"), Path.Combine(folder, "bad.b3d")))
			{
				Assert.Equal(new[] { English.CONVERSION_FAILED + "32", English.LINE_NUMBER + "8", English.ERROR_DESCRIPTION + English.INVALID_VERTEX_REFERENCE_MESSAGE, English.READ_ERRORS }, form.resultBox.Lines);
			}
		}

		[Fact]
		public void MagyarRelabelsTheWindowAndItsResults()
		{
			using (MainForm form = Start("", Path.Combine(TestFiles.Folder(), "out.b3d"), chosen =>
			{
				Assert.Equal(new object[] { "English", "Magyar" }, chosen.languageBox.Items.Cast<object>());
				Assert.Equal("Files (*.obj)|*.obj|All files (*.*)|*.*", chosen.openDialog.Filter);
				// Changing the index in the callback relabels the window before the click, so the
				// failure text also comes out in Magyar.
				chosen.languageBox.SelectedIndex = 1;
			}))
			{
				Assert.Equal("Kezdés", form.startButton.Text);
				Assert.Equal("Fájlból", form.fromLabel.Text);
				Assert.Equal("Fájlok (*.b3d)|*.b3d|Minden fájl (*.*)|*.*", form.saveDialog.Filter);
				Assert.Equal("A konvertálás közben a következő hiba lépett fel: 3", form.resultBox.Lines[0]);
				Assert.Equal("Sikertelen", form.statusLabel.Text);
			}
		}
	}
}
