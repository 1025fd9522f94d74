/*
 * Reads a file as comma-separated command lines: each line loses its ';' comment, is split and
 * trimmed, and yields a command word plus arguments. The command is matched case-insensitively,
 * and the returned model stays empty.
 */
using ObjToB3d;
using System;
using System.IO;

namespace ObjToB3d
{
	internal static class B3dObjectParser
	{

		public static void Load(string FileName, out ModelTypes.Model Model)
		{
			Model = new ModelTypes.Model(0);
			string[] lines = File.ReadAllLines(FileName);

			for (int i = 0; i < lines.Length; i++)
			{
				// Everything from the first ';' onward is dropped, so "Vertex 1, 2 ; x" becomes
				// "Vertex 1, 2 ".
				var j = lines[i].IndexOf(';');
				if (j >= 0)
				{
					lines[i] = lines[i].Substring(0, j);
				}

				string[] s = lines[i].Split(',');

				for (int k = 0; k < s.Length; k++)
				{
					s[k] = s[k].Trim();
				}

				var atemp = s.Length - 1;
				for (; atemp >= 0; atemp--)
				{
					if (s[atemp].Length != 0)
					{
						break;
					}
				}
				// Trailing empty fields are cut, so "Face 0, 1,," keeps two fields and a blank
				// line keeps none, which gives a null command.
				Array.Resize<string>(ref s, atemp + 1);

				string Command;
				if (s.Length != 0)
				{
					// The first field holds the command and first argument, so "Vertex 1" splits
					// into Command "Vertex" and s[0] "1".
					int space = s[0].IndexOf(' ');
					if (space >= 0)
					{
						Command = s[0].Substring(0, space).TrimEnd();
						s[0] = s[0].Substring(space + 1).TrimStart();
					}
					else
					{
						Command = s[0];
						s[0] = string.Empty;
					}
				}
				else
				{
					Command = null;
				}

				if (Command != null)
				{
					switch (Command.ToLowerInvariant())
					{
						case "[meshbuilder]":
							break;
					}
				}
			}
		}
	}
}
