/*
 * Defines numeric result codes, grouped by range: 0-5 general, 16-17 material, 32-34 references,
 * 48 equalization. DRESULT pairs a code with a source line number.
 */
using ObjToB3d;

namespace ObjToB3d
{
	public static class Debug
	{
		public const long OK = 0;
		public const long NONE = 1;
		public const long INVALID_EXTENSION = 2;
		public const long FILE_DOES_NOT_EXIST = 3;
		public const long INVALID_ARGUMENT = 4;
		public const long CANNOT_WRITE_FILE = 5;
		public const long MTL_PARSE_FAILED = 16;
		public const long MTL_NOT_FOUND = 17;
		public const long INVALID_VERTEX_REFERENCE = 32;
		public const long INVALID_NORMAL_REFERENCE = 33;
		public const long INVALID_TEXEL_REFERENCE = 34;
		public const long EQUALIZATION_ERROR = 48;

		public struct DRESULT
		{
			public long Code;
			public int LineNumber;

			public DRESULT(long code)
			{
				Code = code;
				LineNumber = 0;
			}

			/// <summary>
			/// LineNumber stays 0 when the other constructor is used, meaning no line is attached.
			/// </summary>
			public DRESULT(long code, int lineNumber)
			{
				Code = code;
				LineNumber = lineNumber;
			}
		}
	}
}
