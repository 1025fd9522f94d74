/*
 * Groups a model's faces by material index into mesh builders and writes each builder as a
 * "[MeshBuilder]" section of a comma-separated text file. Each builder has its own Vertex lines,
 * Face lines that number its vertices in order, and then either a texture with per-vertex
 * coordinates or a colour. Numbers are written with a '.' decimal separator. An optional ScaleAll
 * line comes last. Failures come back as Debug.DRESULT codes, not exceptions.
 */
using ObjToB3d;
using System;
using System.Globalization;
using System.IO;

namespace ObjToB3d
{
	internal static class B3dObjectWriter
	{
		/// <summary>
		/// Collects all faces of one material. Vertices, Normals and Texels run parallel, one entry
		/// per face corner. Faces holds each face's corner count, not indices.
		/// </summary>
		private struct MeshBuilder
		{
			public int MaterialIndex;
			public ModelTypes.Vector3f[] Vertices;
			public ModelTypes.Vector3f[] Normals;
			public ModelTypes.Vector2f[] Texels;
			public int[] Faces;
			public ModelTypes.ColorRGB AmbientColor;
			public ModelTypes.ColorRGB DiffuseColor;
			public byte Transparency;
			public string AmbientMapPath;
			public string DiffuseMapPath;

			/// <summary>
			/// Starts with empty arrays, so Array.Resize can grow them, and with MaterialIndex -1.
			/// </summary>
			public MeshBuilder(int i)
			{
				Vertices = new ModelTypes.Vector3f[0];
				Normals = new ModelTypes.Vector3f[0];
				Texels = new ModelTypes.Vector2f[0];
				Faces = new int[0];
				MaterialIndex = -1;
				AmbientColor = new ModelTypes.ColorRGB(0, 0, 0);
				DiffuseColor = new ModelTypes.ColorRGB(0, 0, 0);
				AmbientMapPath = null;
				DiffuseMapPath = null;
				Transparency = 0;
			}
		}

		public static Debug.DRESULT Write(string FileName, ModelTypes.Model Model)
		{
			// A fresh NumberFormatInfo does not follow the current culture, and the '.' separator
			// keeps 1.5 from being written as "1,5", which would split into two comma-separated
			// fields.
			var format = new NumberFormatInfo();
			format.NumberDecimalSeparator = ".";

			MeshBuilder[] builders = new MeshBuilder[0];
			StreamWriter writer = null;

			// The constructor throws when the file cannot be opened for writing, e.g. in a folder
			// that does not exist, and the writer then stays null.
			try
			{
				writer = new StreamWriter(FileName);
			}
			catch
			{
			}

			if (writer?.BaseStream == null)
			{
				return new Debug.DRESULT(Debug.CANNOT_WRITE_FILE);
			}

			// Every header line becomes a ';' comment line, so "a\nb" is written as ";a\n;b".
			writer.WriteLine(";" + Settings.ConversionHeader.Replace("\n", "\n;"));

			try
			{
				for (int i = 0; i < Model.Faces.Length; i++)
				{
					int j = -1;
					// Linear search for a builder with this face's material. Faces of one material
					// share a builder, and builders are kept in the order their material first
					// appears.
					for (int k = 0; k < builders.Length; k++)
					{
						if (builders[k].MaterialIndex == Model.Faces[i].MaterialIndex)
						{
							j = k;
							break;
						}
					}

					if (j == -1)
					{
						// A new builder copies the material's colours, maps and transparency. An
						// index outside Materials throws, and the catch below turns that into
						// EQUALIZATION_ERROR.
						Array.Resize<MeshBuilder>(ref builders, builders.Length + 1);
						j = builders.Length - 1;
						builders[j] = new MeshBuilder(1);
						builders[j].MaterialIndex = Model.Faces[i].MaterialIndex;
						builders[j].AmbientColor = Model.Materials[Model.Faces[i].MaterialIndex].AmbientColor;
						builders[j].DiffuseColor = Model.Materials[Model.Faces[i].MaterialIndex].DiffuseColor;
						builders[j].AmbientMapPath = Model.Materials[Model.Faces[i].MaterialIndex].AmbientMapPath;
						builders[j].DiffuseMapPath = Model.Materials[Model.Faces[i].MaterialIndex].DiffuseMapPath;
						builders[j].Transparency = Model.Materials[Model.Faces[i].MaterialIndex].Transparency;
					}

					// l is where this face's corners start. Corners are appended, never shared, so
					// a triangle then a quad fill vertices 0-2 and 3-6, and Faces becomes [3, 4].
					int l = builders[j].Vertices.Length;
					Array.Resize<ModelTypes.Vector3f>(ref builders[j].Vertices, builders[j].Vertices.Length + Model.Faces[i].VertexIndex.Length);
					Array.Resize<ModelTypes.Vector3f>(ref builders[j].Normals, builders[j].Normals.Length + Model.Faces[i].VertexIndex.Length);
					Array.Resize<ModelTypes.Vector2f>(ref builders[j].Texels, builders[j].Texels.Length + Model.Faces[i].VertexIndex.Length);
					Array.Resize<int>(ref builders[j].Faces, builders[j].Faces.Length + 1);
					builders[j].Faces[builders[j].Faces.Length - 1] = Model.Faces[i].VertexIndex.Length;

					for (int k = 0; k < Model.Faces[i].VertexIndex.Length; k++)
					{
						builders[j].Vertices[l + k] = Model.Vertices[Model.Faces[i].VertexIndex[k]];
						// A corner without a normal or texel index (-1) keeps zeros there.
						if (Model.Faces[i].NormalIndex[k] >= 0)
						{
							builders[j].Normals[l + k] = Model.Normals[Model.Faces[i].NormalIndex[k]];
						}
						if (Model.Faces[i].TexelIndex[k] >= 0)
						{
							builders[j].Texels[l + k] = Model.Texels[Model.Faces[i].TexelIndex[k]];
						}
					}
				}
			}
			catch
			{
				// Any exception during grouping, such as an index past an array end, closes the
				// file, which already holds the header, and reports EQUALIZATION_ERROR.
				writer.Close();
				return new Debug.DRESULT(Debug.EQUALIZATION_ERROR);
			}

			for (int i = 0; i < builders.Length; i++)
			{
				writer.WriteLine();
				writer.WriteLine("[MeshBuilder]");

				for (int j = 0; j < builders[i].Vertices.Length; j++)
				{
					// When ConvertNormals is set, the normal is appended to the same line. A
					// corner that had no normal writes 0, 0, 0.
					writer.Write("Vertex {0}, {1}, {2}", builders[i].Vertices[j].X.ToString(format), builders[i].Vertices[j].Y.ToString(format), builders[i].Vertices[j].Z.ToString(format));

					if (Settings.ConvertNormals)
					{
						writer.WriteLine(", {0}, {1}, {2}", builders[i].Normals[j].X.ToString(format), builders[i].Normals[j].Y.ToString(format), builders[i].Normals[j].Z.ToString(format));
					}
					else
					{
						writer.WriteLine();
					}
				}

				// k runs across all faces of the builder, so Faces [3, 4] gives "Face 0, 1, 2" and
				// "Face 3, 4, 5, 6", matching the order the Vertex lines were written.
				int k = 0;
				for (int j = 0; j < builders[i].Faces.Length; j++)
				{
					if (!Settings.TwoSidedConvert)
					{
						writer.Write("Face ");
					}
					else
					{
						// "Face2" is written instead of "Face" when TwoSidedConvert is set.
						writer.Write("Face2 ");
					}
					for (int l = 0; l < builders[i].Faces[j] - 1; l++)
					{
						writer.Write(k++.ToString() + ", ");
					}
					writer.WriteLine(k++.ToString());
				}
						  
				string a_TexturePath = null;
				var a_Color = new ModelTypes.ColorRGB(0, 0, 0);

				// With detection on, the one existing map is used and the texture setting decides
				// only when both exist. Without detection, the settings pick directly, even when
				// the chosen map is null.
				if (Settings.DetectLightMode)
				{
					if (builders[i].AmbientMapPath == null && builders[i].DiffuseMapPath == null)
					{
						a_TexturePath = null;
					}
					else if (builders[i].AmbientMapPath != null && builders[i].DiffuseMapPath == null)
					{
						a_TexturePath = builders[i].AmbientMapPath;
					}
					else if (builders[i].AmbientMapPath == null && builders[i].DiffuseMapPath != null)
					{
						a_TexturePath = builders[i].DiffuseMapPath;
					}
					else
					{
						if (Settings.B3dTextureMode == Settings.B3dLightMode.Ambient)
						{
							a_TexturePath = builders[i].AmbientMapPath;
						}
						else if (Settings.B3dTextureMode == Settings.B3dLightMode.Diffuse)
						{
							a_TexturePath = builders[i].DiffuseMapPath;
						}
					}

					// When one colour is black, the other colour is used. Only when both colours are
					// set does the colour mode choose.
					if (builders[i].AmbientColor.R == 0 && builders[i].AmbientColor.G == 0 && builders[i].AmbientColor.B == 0)
					{
						a_Color = builders[i].DiffuseColor;
					}
					else if (builders[i].DiffuseColor.R == 0 && builders[i].DiffuseColor.G == 0 && builders[i].DiffuseColor.B == 0)
					{
						a_Color = builders[i].AmbientColor;
					}
					else if (Settings.B3dColorMode == Settings.B3dLightMode.Ambient)
					{
						a_Color = builders[i].AmbientColor;
					}
					else if (Settings.B3dColorMode == Settings.B3dLightMode.Diffuse)
					{
						a_Color = builders[i].DiffuseColor;
					}
				}
				else
				{
					if (Settings.B3dTextureMode == Settings.B3dLightMode.Ambient)
					{
						a_TexturePath = builders[i].AmbientMapPath;
					}
					else if (Settings.B3dTextureMode == Settings.B3dLightMode.Diffuse)
					{
						a_TexturePath = builders[i].DiffuseMapPath;
					}

					if (Settings.B3dColorMode == Settings.B3dLightMode.Ambient)
					{
						a_Color = builders[i].AmbientColor;
					}
					else if (Settings.B3dColorMode == Settings.B3dLightMode.Diffuse)
					{
						a_Color = builders[i].DiffuseColor;
					}
				}

				// A texture takes precedence over colour. Each vertex gets a Coordinates line with
				// its index and a negated Y, so texel (0.25, 0.75) at vertex 5 gives "Coordinates
				// 5, 0.25, -0.75".
				if (a_TexturePath != null)
				{
					writer.WriteLine("[Texture]");
					writer.WriteLine("Load " + a_TexturePath);

					for (int j = 0; j < builders[i].Texels.Length; j++)
					{
						writer.WriteLine("Coordinates {0}, {1}, {2}", j, builders[i].Texels[j].X.ToString(format), (builders[i].Texels[j].Y * -1.0f).ToString(format));
					}
				}
				else if (builders[i].Transparency != 0)
				{
					// A nonzero transparency is written as a fourth colour value.
					writer.WriteLine("Color {0}, {1}, {2}, {3}", a_Color.R, a_Color.G, a_Color.B, builders[i].Transparency);
				}
				else
				{
					writer.WriteLine("Color {0}, {1}, {2}", a_Color.R, a_Color.G, a_Color.B);
				}
			}

			// Written once after all sections, with the same factor on all three axes, and only
			// when the scale is not exactly 1.
			if (Settings.Scale != 1.0f)
			{
				writer.WriteLine("ScaleAll {0}, {0}, {0}", Settings.Scale.ToString(format));
			}

			writer.Close();
			return new Debug.DRESULT(Debug.OK);
		}
	}
}
