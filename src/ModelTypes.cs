/*
 * Plain value types for an indexed mesh. A Model holds shared arrays of positions, normals,
 * texels, faces and materials. Each Face refers into them by index, one entry per corner, and
 * names a material by its position in Materials.
 */
namespace ObjToB3d
{
	public static class ModelTypes
	{
		public struct Vector3f
		{
			public float X;
			public float Y;
			public float Z;

			public Vector3f(float x, float y, float z)
			{
				X = x;
				Y = y;
				Z = z;
			}
		}

		public struct Vector2f
		{
			public float X;
			public float Y;

			public Vector2f(float x, float y)
			{
				X = x;
				Y = y;
			}
		}

		public struct ColorRGB
		{
			/// <summary>
			/// Channels are bytes from 0 to 255. The writer treats 0, 0, 0 as "no colour set" when
			/// it picks between ambient and diffuse.
			/// </summary>
			public byte R;
			public byte G;
			public byte B;

			public ColorRGB(byte r, byte g, byte b)
			{
				R = r;
				G = g;
				B = b;
			}
		}

		public struct Model
		{
			public Vector3f[] Vertices;
			public Vector3f[] Normals;
			public Vector2f[] Texels;
			public Face[] Faces;
			public Material[] Materials;

			/// <summary>
			/// The three index arrays run parallel, one entry per corner. The writer reads
			/// NormalIndex[k] and TexelIndex[k] for every vertex corner k and treats a negative
			/// index as "none".
			/// </summary>
			public struct Face
			{
				public int[] VertexIndex;
				public int[] NormalIndex;
				public int[] TexelIndex;
				public int MaterialIndex;
			}

			public struct Material
			{
				public ColorRGB AmbientColor;
				public ColorRGB DiffuseColor;
				public byte Transparency;
				public string AmbientMapPath;
				public string DiffuseMapPath;
			}

			/// <summary>
			/// Builds zero-length arrays, so a new model reports Length 0 instead of holding null
			/// arrays.
			/// </summary>
			public Model(int i)
			{
				Vertices = new Vector3f[0];
				Normals = new Vector3f[0];
				Texels = new Vector2f[0];
				Faces = new Face[0];
				Materials = new Material[0];
			}
		}
	}
}
