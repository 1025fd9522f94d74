/*
 * Converts a Wavefront OBJ file, plus any MTL material libraries it names, into a text mesh file
 * made of one [MeshBuilder] block per face. Generate reads the OBJ line by line, growing the
 * vertex, normal, texel and face arrays of a Model by one element per matching line, and updates a
 * progress bar as it goes. On an mtllib line it calls MtlParse to load the material list, and each
 * later usemtl line selects the material whose colors and map paths are copied into the faces that
 * follow. After all lines are read it writes the output file, giving each face its own locally
 * numbered vertices, a color and an optional texture block. Parse problems are collected as
 * messages in the Errors array rather than stopping the conversion.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace ObjToB3d
{
    /// <summary>
    /// Holds only private helper types and methods; Generate is the single public entry point.
    /// </summary>
    static class OldConversion
    {
        #region Structures
        private struct Vector3f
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
        private struct Vector2f
        {
            public float X;
            public float Y;
            public Vector2f(float x, float y)
            {
                X = x;
                Y = y;
            }
        }
        /// <summary>
        /// Channels are bytes from 0 to 255, scaled from the 0 to 1 floats that MTL files use.
        /// </summary>
        private struct ColorRGB
        {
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
        /// <summary>
        /// Geometry gathered from the OBJ file, kept in file order so that one-based OBJ references
        /// can be turned into zero-based array indices.
        /// </summary>
        private struct Model
        {
            public Vector3f[] Vertices;
            public Vector3f[] Normals;
            public Vector2f[] Texels;
            public Face[] Faces;

            /// <summary>
            /// The integer argument is not read; calling this constructor starts all four arrays at
            /// length zero before the parser appends to them.
            /// </summary>
            public Model(int i)
            {
                Vertices = new Vector3f[0];
                Normals = new Vector3f[0];
                Texels = new Vector2f[0];
                Faces = new Face[0];
            }

            /// <summary>
            /// The three index arrays are parallel: position j in each describes the same corner of
            /// the polygon. Indices are zero-based, and -1 marks a texel or normal that the corner
            /// did not give.
            /// </summary>
            public struct Face
            {
                public int[] VertexIndex;
                public int[] NormalIndex;
                public int[] TexelIndex;
                public ColorRGB AmbientColor;
                public ColorRGB DiffuseColor;
                public string AmbientMapPath;
                public string DiffuseMapPath;
            }
        }
        private enum ColorUse
        {
            Ambient,
            Diffuse,
        }
        /// <summary>
        /// One newmtl entry; MaterialName is stored lowercased so that usemtl lookups ignore case.
        /// </summary>
        private struct Material
        {
            public string MaterialName;
            public ColorRGB AmbientColor;
            public ColorRGB DiffuseColor;
            public string AmbientMapPath;
            public string DiffuseMapPath;
        }
        #endregion
        /// <summary>
        /// Parses with the invariant culture, so "." is the decimal separator whatever the
        /// machine's locale. NumberStyles.Any also accepts signs, exponents and group separators.
        /// On failure Single.TryParse leaves out_param at 0.
        /// </summary>
        private static bool TryParse(string value, out float out_param)
        {
            if (!Single.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out out_param))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns false only when the file does not exist; bad values inside the file are reported
        /// to the console and parsing continues. Materials is replaced by a fresh array on every
        /// call.
        /// </summary>
        private static bool MtlParse(string FileName, out Material[] Materials)
        {
            Materials = new Material[0];
            if (!File.Exists(FileName))
            {
                return false;
            }

            string[] lines = File.ReadAllLines(FileName);
            for (int i = 0; i < lines.Length; i++)
            {
                lines[i] = lines[i].Trim();
                // Lines are trimmed first, so blank lines and lines starting with '#' after
                // leading spaces are skipped.
                if (lines[i] == "" || lines[i][0] == '#')
                {
                    continue;
                }
                // Splitting with RemoveEmptyEntries treats any run of spaces as one separator;
                // tabs are not separators.
                string[] args = lines[i].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                #region "Switch-Case block"
                switch (args[0].ToLower().Trim())
                {
                    case "newmtl":
                        // Each newmtl appends an entry, and the following Ka, Kd and map lines
                        // write into that last entry.
                        Array.Resize<Material>(ref Materials, Materials.Length + 1);
                        Materials[Materials.Length - 1].MaterialName = args[1].ToLower().Trim();
                        break;

                    case "ka":
                        float r1 = 0.0f, g1 = 0.0f, b1 = 0.0f;
                        // When a value fails to parse, the warning is printed but the color is
                        // still stored, with 0 for the failed component and for any component
                        // after it, since || stops at the first failure.
                        if (!TryParse(args[1], out r1) ||!TryParse(args[2], out g1) || !TryParse(args[3], out b1))
                        {
                            Console.WriteLine("Invalid arguments in line " + (i + 1));
                        }
                        // Casting truncates: 1.0 becomes 255 and 0.5 becomes 127, because 127.5 is
                        // cut down to 127.
                        Materials[Materials.Length - 1].AmbientColor = new ColorRGB((byte)(r1 * 255), (byte)(g1 * 255), (byte)(b1 * 255));
                        break;

                    case "kd":
                        float r2 = 0.0f, g2 = 0.0f, b2 = 0.0f;
                        if (!TryParse(args[1], out r2) || !TryParse(args[2], out g2) || !TryParse(args[3], out b2))
                        {
                            Console.WriteLine("Invalid arguments in line " + (i + 1));
                        }
                        Materials[Materials.Length - 1].DiffuseColor = new ColorRGB((byte)(r2 * 255), (byte)(g2 * 255), (byte)(b2 * 255));
                        break;

                    case "map_ka":
                        string KaPath = "";
                        // Map paths may contain spaces, so every argument after the keyword is
                        // joined back with single spaces; "map_Kd my  tex.png" gives "my tex.png".
                        for (int j = 1; j < args.Length - 1; j++)
                        {
                            KaPath += args[j] + " ";
                        }
                        KaPath += args[args.Length - 1];
                        Materials[Materials.Length - 1].AmbientMapPath = KaPath;
                        break;

                    case "map_kd":
                        string KdPath = "";
                        for (int j = 1; j < args.Length - 1; j++)
                        {
                           KdPath += args[j] + " ";
                        }
                        KdPath += args[args.Length - 1];
                        Materials[Materials.Length - 1].DiffuseMapPath = KdPath;
                        break;

                        #endregion
                }
            }
            return true;
        }
        /// <summary>
        /// Returns true once the output is written; problems in the input show up only in Errors,
        /// so callers need to check its length. ProgressBar must accept values from 1 to 100.
        /// </summary>
        public static bool Generate(ProgressBar ProgressBar, string InFilePath, string OutFilePath, out string[] Errors)
        {
            Errors = new string[0];
            bool Normals = true;

            Model Model = new Model(0);
            Material[] Materials = new Material[0];
            // Until a usemtl line selects a material, faces get black colors and null map paths,
            // so they are written without a texture block.
            Material CurrMaterial = new Material();

            // Forces "." as the decimal separator for the floats written to the output,
            // independent of the current culture.
            NumberFormatInfo Nfi = new NumberFormatInfo();
            Nfi.NumberDecimalSeparator = ".";

            string[] lines = File.ReadAllLines(InFilePath);
            for (int i = 0; i < lines.Length; i++)
            {
                #region "Parser"
                lines[i] = lines[i].Trim();
                if (lines[i] == "" || lines[i][0] == '#')
                {
                    continue;
                }

                string[] args = lines[i].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                #region "Switch-Case block"
                switch (args[0].ToLower().Trim())
                {
                    case "v":
                        float x = 0.0f, y = 0.0f, z = 0.0f;
                        // As with MTL colors, a failed parse still appends a vertex, using 0 for
                        // the failed component and for the ones after it, so later face indices
                        // still line up with the file.
                        if (!TryParse(args[1], out x) || !TryParse(args[2], out y) || !TryParse(args[3], out z))
                        {
                            Array.Resize<string>(ref Errors, Errors.Length + 1);
                            Errors[Errors.Length - 1] = "Invalid argument exception occured at line " + (i + 1).ToString();
                        }

                        Array.Resize<Vector3f>(ref Model.Vertices, Model.Vertices.Length + 1);
                        Model.Vertices[Model.Vertices.Length - 1] = new Vector3f(x, y, z);
                        break;

                    case "vn":
                        float nx = 0.0f, ny = 0.0f, nz = 0.0f;
                        if (!TryParse(args[1], out nx) || !TryParse(args[2], out ny) || !TryParse(args[3], out nz))
                        {
                            Array.Resize<string>(ref Errors, Errors.Length + 1);
                            Errors[Errors.Length - 1] = "Invalid argument exception occured at line " + (i + 1).ToString();
                        }

                        Array.Resize<Vector3f>(ref Model.Normals, Model.Normals.Length + 1);
                        Model.Normals[Model.Normals.Length - 1] = new Vector3f(nx, ny, nz);
                        break;

                    case "vt":
                        float tx = 0.0f, ty = 0.0f;
                        if (!TryParse(args[1], out tx) || !TryParse(args[2], out ty))
                        {
                            Array.Resize<string>(ref Errors, Errors.Length + 1);
                            Errors[Errors.Length - 1] = "Invalid argument exception occured at line " + (i + 1).ToString();
                        }

                        Array.Resize<Vector2f>(ref Model.Texels, Model.Texels.Length + 1);
                        Model.Texels[Model.Texels.Length - 1] = new Vector2f(tx, ty);
                        break;

                    case "f":
                        // A face gets one corner per argument after "f", so triangles, quads and
                        // larger polygons are all kept as single faces.
                        Array.Resize<Model.Face>(ref Model.Faces, Model.Faces.Length + 1);
                        Model.Faces[Model.Faces.Length - 1].VertexIndex = new int[args.Length - 1];
                        Model.Faces[Model.Faces.Length - 1].NormalIndex = new int[args.Length - 1];
                        Model.Faces[Model.Faces.Length - 1].TexelIndex = new int[args.Length - 1];
                        for (int j = 1; j < args.Length; j++)
                        {
                            // Each face corner has the form v, v/t, v//n or v/t/n.
                            string[] TempArgs = args[j].Split('/');

                            float ver = 0.0f, tex = 0.0f, nor = 0.0f;
                            TryParse(TempArgs[0], out ver);
                            // For "3//2" the middle part is empty and fails to parse, leaving tex
                            // at 0; for a plain "3" both tex and nor stay 0.
                            TryParse(TempArgs.Length > 1 ? TempArgs[1] : "", out tex);
                            TryParse(TempArgs.Length > 2 ? TempArgs[2] : "", out nor);

                            // OBJ indices are one-based, so subtracting 1 maps "3/1/2" to vertex
                            // 2, texel 0 and normal 1, while a missing part (0) becomes -1.
                            Model.Faces[Model.Faces.Length - 1].VertexIndex[j - 1] = (int)ver - 1;
                            Model.Faces[Model.Faces.Length - 1].TexelIndex[j - 1] = (int)tex - 1;
                            Model.Faces[Model.Faces.Length - 1].NormalIndex[j - 1] = (int)nor - 1;
                        }

                        // The material is copied into each face when the face is read, so a later
                        // usemtl does not change faces that came before it.
                        Model.Faces[Model.Faces.Length - 1].AmbientColor = CurrMaterial.AmbientColor;
                        Model.Faces[Model.Faces.Length - 1].DiffuseColor = CurrMaterial.DiffuseColor;
                        Model.Faces[Model.Faces.Length - 1].AmbientMapPath = CurrMaterial.AmbientMapPath;
                        Model.Faces[Model.Faces.Length - 1].DiffuseMapPath = CurrMaterial.DiffuseMapPath;
                        break;

                    case "mtllib":
                        string path = "";
                        for (int j = 1; j < args.Length - 1; j++)
                        {
                            path += args[j] + " ";
                        }
                        path += args[args.Length - 1];
                        // The path is first tried as written, relative to the working directory,
                        // and then relative to the OBJ file's own folder. A later mtllib replaces
                        // the whole material list.
                        if (!MtlParse(path, out Materials))
                        {
                            if (!MtlParse(Path.GetDirectoryName(InFilePath) + "\\" + path, out Materials))
                            {
                                Array.Resize<string>(ref Errors, Errors.Length + 1);
                                Errors[Errors.Length - 1] = "Material parsing was unsuccessful at line " + (i + 1).ToString();
                            }
                        }
                        break;

                    case "usemtl":
                        int Matlindex = -1;
                        // The loop does not stop at the first match, so if two materials share a
                        // name the last one wins.
                        for (int j = 0; j < Materials.Length; j++)
                        {
                            if (Materials[j].MaterialName == args[1].ToLower().Trim())
                            {
                                Matlindex = j;
                            }
                        }
                        if (Matlindex < 0)
                        {
                            Array.Resize<string>(ref Errors, Errors.Length + 1);
                            Errors[Errors.Length - 1] = "Material with name " + args[1] + " can not be found at line " + (i + 1).ToString();
                        }
                        else
                        {
                            CurrMaterial = Materials[Matlindex];
                        }
                        break;

                       #endregion
                }
                #endregion
                ProgressBar.Value = (int)Math.Ceiling(((float)(i + 1) / lines.Length) * 100);
            }

            // The first header line is the current time formatted for the machine's culture; the
            // header lines start with ';'.
            StreamWriter OutFile = new StreamWriter(OutFilePath);
            OutFile.WriteLine(";" + DateTime.Now.ToString());
            OutFile.WriteLine(";File was converted from " + InFilePath + " with Wavefront obj to b3d converter");
            OutFile.WriteLine(";Version: 0.9");
            OutFile.WriteLine(";Copyright: pribeLor");
            // Each face is written as a separate mesh, so its vertices are repeated here instead
            // of being shared with other faces.
            for (int i = 0; i < Model.Faces.Length; i++)
            {
                OutFile.WriteLine();
                OutFile.WriteLine("[MeshBuilder]");
                string VertIndices = "";
                for (int j = 0; j < Model.Faces[i].VertexIndex.Length; j++)
                {
                    // Vertices are numbered locally from 0 in the order of the face's corners,
                    // which is the numbering the Face and Coordinates lines use.
                    VertIndices += j.ToString() + ", ";
                    OutFile.Write("Vertex {0}, {1}, {2}", Model.Vertices[Model.Faces[i].VertexIndex[j]].X.ToString(Nfi),
                                                          Model.Vertices[Model.Faces[i].VertexIndex[j]].Y.ToString(Nfi),
                                                          Model.Vertices[Model.Faces[i].VertexIndex[j]].Z.ToString(Nfi));
                    // A corner without a normal index (-1) gets a vertex line without a normal.
                    if (Normals && Model.Faces[i].NormalIndex[j] >= 0)
                    {
                        OutFile.WriteLine(", {0}, {1}, {2}", Model.Normals[Model.Faces[i].NormalIndex[j]].X.ToString(Nfi),
                                                             Model.Normals[Model.Faces[i].NormalIndex[j]].Y.ToString(Nfi),
                                                             Model.Normals[Model.Faces[i].NormalIndex[j]].Z.ToString(Nfi));
                    }
                    else
                    {
                        OutFile.WriteLine();
                    }
                }
                // Removes the trailing ", ", turning "0, 1, 2, " into "0, 1, 2".
                OutFile.WriteLine("Face " + VertIndices.Substring(0, VertIndices.Length - 2));
                // Only the diffuse color is written; the ambient color and ambient map carried on
                // the face are not output.
                OutFile.WriteLine("Color {0}, {1}, {2}", Model.Faces[i].DiffuseColor.R, Model.Faces[i].DiffuseColor.G, Model.Faces[i].DiffuseColor.B);
                // Texture coordinates are written only for faces whose material has a diffuse map,
                // and only for corners with a texel index. They are keyed by the same local
                // vertex numbers.
                if (Model.Faces[i].DiffuseMapPath != null)
                {
                    OutFile.WriteLine("[Texture]");
                    OutFile.WriteLine("Load " + Model.Faces[i].DiffuseMapPath);
                    for (int j = 0; j < Model.Faces[i].VertexIndex.Length; j++)
                    {
                        if (Model.Faces[i].TexelIndex[j] >= 0)
                        {
                            OutFile.WriteLine("Coordinates {0}, {1}, {2}", j, Model.Texels[Model.Faces[i].TexelIndex[j]].X.ToString(Nfi),
                                                                              Model.Texels[Model.Faces[i].TexelIndex[j]].Y.ToString(Nfi));
                        }
                    }
                }
            }

            // Closing flushes the buffered writer, so the file is complete only after this call.
            OutFile.Close();
            return true;
        }
    }
}
