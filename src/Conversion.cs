/*
 * Converts one file to another by file extension. It checks that the input exists, loads ".obj"
 * input into a model, and then writes that model as ".b3d". The first non-OK result is returned
 * unchanged.
 */
using ObjToB3d;
using System.IO;

namespace ObjToB3d
{
	static class Conversion
	{
		public static Debug.DRESULT Generate(string InFilePath, string OutFilePath)
		{
			if (!File.Exists(InFilePath))
			{
				return new Debug.DRESULT(Debug.FILE_DOES_NOT_EXIST);
			}

			ModelTypes.Model Model = new ModelTypes.Model(0);
			Debug.DRESULT r;

			// GetExtension keeps the dot and the comparison is case-sensitive, so "MODEL.OBJ"
			// gives INVALID_EXTENSION. The output extension is checked only after the input has
			// been parsed.
			switch (Path.GetExtension(InFilePath))
			{
				case ".obj":
					r = WavefrontObjObjectParser.Load(InFilePath, out Model);

					if (r.Code != Debug.OK)
					{
						return r;
					}
					break;
				default:
					return new Debug.DRESULT(Debug.INVALID_EXTENSION);
			}

			switch (Path.GetExtension(OutFilePath))
			{
				case ".b3d":
					r = B3dObjectWriter.Write(OutFilePath, Model);

					if (r.Code != Debug.OK)
					{
						return r;
					}
					break;
				default:
					return new Debug.DRESULT(Debug.INVALID_EXTENSION);
			}

			return new Debug.DRESULT(Debug.OK);
		}
	}
}
