/*
 * Reads a Wavefront OBJ text file into a Model, one trimmed line at a time, and skips blank lines,
 * lines starting with '#' and any keyword it does not handle. Load drives the work. A mtllib line
 * calls MtlParse, which fills private Material records that are then copied into Model.Materials.
 * A usemtl line picks the index of a material by name, and each later face is tagged with that
 * index. Order in the file matters: a face may only use v, vt and vn lines that came before it,
 * and usemtl fails unless a library naming that material was read earlier. Any error stops the
 * load and returns a DRESULT code with the 1-based line number.
 */
using System;
using System.Linq;
using System.IO;
using System.Globalization;

using static ObjToB3d.ModelTypes;
using static ObjToB3d.Debug;

namespace ObjToB3d
{
    /// <summary>
    /// Parser for Wavefront .obj files
    /// </summary>
    public static class WavefrontObjObjectParser
    {
        #region Auxiliary functions

        /// <summary>
        /// Parses with the invariant culture, so "0.5" reads the same under any system locale. On
        /// failure the out value is 0, and callers that ignore the result keep 0.
        /// </summary>
        static private bool TryParse(string value, out float out_param)
        {
            if (!float.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out out_param))
                return false;
            else
                return true;
        }
        
        /// <summary>
        /// Keeps the lowercased material name so usemtl can look up its index; the name itself is
        /// not copied into Model.Materials.
        /// </summary>
        private struct Material
        {
            public string MaterialName;
            public ColorRGB AmbientColor;
            public ColorRGB DiffuseColor;
            public string AmbientMapPath;
            public string DiffuseMapPath;
            public byte Transparency;
        }

        /// <summary>
        /// Returns false only when the file does not exist. A file with no newmtl lines gives an
        /// empty array and still returns true.
        /// </summary>
        static private bool MtlParse(string FileName, out Material[] Materials)
        {
            // Starts empty so that a missing file still leaves the out array usable, with a length
            // of 0.
            Materials = new Material[]{};
            if(!File.Exists(FileName))
                return false;

            string[] source = File.ReadAllLines(FileName);
            for(int i = 0 ; i<source.Length ; i++)
            {
                source[i] = source[i].Trim();
                if (source[i] == "" || source[i][0] == '#')
                    continue;

                string line = source[i];
                string[] Terms = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                // Keywords are matched without regard to case; map_Ka and map_Kd become "map_ka"
                // and "map_kd" here.
                switch (Terms[0].ToLower().Trim())
                {
                    case "newmtl":

                        // Each newmtl appends a record, and the following property lines fill in
                        // the last record.
                        Array.Resize(ref Materials, Materials.Length + 1);
                        // Stored in lowercase so usemtl matches names without regard to case.
                        Materials[Materials.Length - 1].MaterialName = Terms[1].ToLower().Trim();
                        break;

                    case "ka":

                        float ra = 0.0f, ga = 0.0f, ba = 0.0f;

                        // Parse failures are ignored here, so a bad component becomes 0 instead of
                        // stopping the load.
                        TryParse(Terms[1], out ra);
                        TryParse(Terms[2], out ga);
                        TryParse(Terms[3], out ba);

                        // Scales the 0..1 components to bytes, and the cast truncates: for
                        // example, 0.5 gives 127.5, stored as 127.
                        Materials[Materials.Length - 1].AmbientColor = new ColorRGB((byte)(ra * 255), (byte)(ga * 255), (byte)(ba * 255));
                        break;

                    case "kd":

                        float rd = 0.0f, gd = 0.0f, bd = 0.0f;

                        TryParse(Terms[1], out rd);
                        TryParse(Terms[2], out gd);
                        TryParse(Terms[3], out bd);

                        Materials[Materials.Length - 1].DiffuseColor = new ColorRGB((byte)(rd * 255), (byte)(gd * 255), (byte)(bd * 255));
                        break;

                    case "d":

                        float alfa = 0.0f;

                        TryParse(Terms[1], out alfa);

                        // Stores the d value scaled to 0..255 in the same way as the colours.
                        Materials[Materials.Length - 1].Transparency = (byte)(alfa * 255);
                        break;

                    case "map_ka":

                        string AmbientMapPath = "";

                        // Rejoins the terms with single spaces, because the split removed them, so
                        // a map path containing spaces survives. Runs of several spaces collapse
                        // to one.
                        for (int u = 1; u < Terms.Length - 1; u++)
                            AmbientMapPath += Terms[u] + " ";

                        AmbientMapPath += Terms[Terms.Length - 1];

                        Materials[Materials.Length - 1].AmbientMapPath = AmbientMapPath;
                        break;

                    case "map_kd":

                        string DiffuseMapPath = "";

                        for (int u = 1; u < Terms.Length - 1; u++)
                            DiffuseMapPath += Terms[u] + " ";

                        DiffuseMapPath += Terms[Terms.Length - 1];

                        Materials[Materials.Length - 1].DiffuseMapPath = DiffuseMapPath;
                        break;

                }
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Returns OK only after every line has been read. The out Model holds whatever was read up
        /// to the line that failed.
        /// </summary>
        static public DRESULT Load(string FileName, out Model Model)
        {
            Model = new Model(0);
            Material[] Materials = new Material[] { };
            // Starts at 0, so faces that come before any usemtl line get material index 0.
            int LastUsedMaterial = 0;

            string[] source = File.ReadAllLines(FileName);

            for (int i = 0; i < source.Length; i++)
            {
                source[i] = source[i].Trim();
                if (source[i] == "" || source[i][0] == '#')
                    continue;

                string line = source[i];
                string[] Terms = line.Split(new char[]{' '}, StringSplitOptions.RemoveEmptyEntries);

                switch (Terms[0].ToLower().Trim())
                {
                    #region v
                    case "v": // Vertex

                        float vx = 0.0f, vy = 0.0f, vz = 0.0f;

                        // Each component must parse. The error carries i + 1, because i counts
                        // from 0 and file lines count from 1.
                        if (!TryParse(Terms[1], out vx))
                            return new DRESULT(INVALID_ARGUMENT, i + 1);

                        if (!TryParse(Terms[2], out vy))
                            return new DRESULT(INVALID_ARGUMENT, i + 1);

                        if (!TryParse(Terms[3], out vz))
                            return new DRESULT(INVALID_ARGUMENT, i + 1);

                        Array.Resize(ref Model.Vertices, Model.Vertices.Length + 1);
                        Model.Vertices[Model.Vertices.Length - 1] = new Vector3f(vx, vy, vz);

                        break;
                    #endregion
                    #region vn
                    case "vn": // Normal

                        float nx = 0.0f, ny = 0.0f, nz = 0.0f;

                        if (!TryParse(Terms[1], out nx))
                            return new DRESULT(INVALID_ARGUMENT, i + 1);

                        if (!TryParse(Terms[2], out ny))
                            return new DRESULT(INVALID_ARGUMENT, i + 1);

                        if (!TryParse(Terms[3], out nz))
                            return new DRESULT(INVALID_ARGUMENT, i + 1);

                        Array.Resize(ref Model.Normals, Model.Normals.Length + 1);
                        Model.Normals[Model.Normals.Length - 1] = new Vector3f(nx, ny, nz);

                        break;
                    #endregion
                    #region vt
                    case "vt": // Texture Coordinate

                        float tu = 0.0f, tv = 0.0f;

                        if (!TryParse(Terms[1], out tu))
                            return new DRESULT(INVALID_ARGUMENT, i + 1);

                        if (!TryParse(Terms[2], out tv))
                            return new DRESULT(INVALID_ARGUMENT, i + 1);

                        Array.Resize(ref Model.Texels, Model.Texels.Length + 1);
                        Model.Texels[Model.Texels.Length - 1] = new Vector2f(tu, tv);

                        break;
                    #endregion
                    #region f
                    case "f": // Face


                        // The array grows by one element per face. The corner count comes from the
                        // number of terms, so faces with any number of corners are kept as they
                        // are.
                        Array.Resize(ref Model.Faces, Model.Faces.Length + 1);   // # of faces

                        Model.Faces[Model.Faces.Length - 1].VertexIndex = new int[Terms.Length - 1];
                        Model.Faces[Model.Faces.Length - 1].NormalIndex = new int[Terms.Length - 1];
                        Model.Faces[Model.Faces.Length - 1].TexelIndex = new int[Terms.Length - 1];

                        for (int u = 1; u < Terms.Length; u++)
                        {
                            // A corner has the form v, v/t, v//n or v/t/n; a missing texel or
                            // normal part stays 0.
                            string[] Indexer = Terms[u].Split('/');


                            // These stay 0 when a part is absent, and 0 is what marks a missing
                            // texel or normal further down.
                            float V = 0.0f, T = 0.0f, N = 0.0f;

                            if (!TryParse(Indexer[0], out V))
                                return new DRESULT(INVALID_ARGUMENT, i + 1);

                            // The empty-string check lets "v//n" through, leaving T at 0 (no
                            // texel).
                            if (Indexer.Length > 1 && Indexer[1] != "" && !TryParse(Indexer[1], out T))
                                return new DRESULT(INVALID_ARGUMENT, i + 1);

                            if (Indexer.Length > 2 && !TryParse(Indexer[2], out N))
                                return new DRESULT(INVALID_ARGUMENT, i + 1);

                            // A negative index counts back from the last element read so far.
                            if (V < 0)
                                V += Model.Vertices.Length + 1;

                            // For example, T = -1 with 3 texels read so far becomes 3, the last
                            // texel. T = -10 becomes -6, which the range check below rejects.
                            if (T < 0)
                                T += Model.Texels.Length + 1;

                            if (N < 0)
                                N += Model.Normals.Length + 1;

                            // Indices are checked only against elements read so far, so a face
                            // may refer only to earlier v, vt and vn lines.
                            if (V < 1 || Model.Vertices.Length < V)
                                return new DRESULT(INVALID_VERTEX_REFERENCE, i + 1);

                            // Zero is allowed for texels and normals, meaning absent, but not for
                            // vertices.
                            if (T < 0 || Model.Texels.Length < T)
                                return new DRESULT(INVALID_TEXEL_REFERENCE, i + 1);

                            if (N < 0 || Model.Normals.Length < N)
                                return new DRESULT(INVALID_NORMAL_REFERENCE, i + 1);

                            // Indices in the file start at 1 and are stored starting at 0, so a
                            // missing texel or normal is stored as -1.
                            Model.Faces[Model.Faces.Length - 1].VertexIndex[u - 1] = (int)V - 1;
                            // A texel or normal read as 0 is stored as -1.
                            Model.Faces[Model.Faces.Length - 1].TexelIndex[u - 1] = (int)T - 1;
                            Model.Faces[Model.Faces.Length - 1].NormalIndex[u - 1] = (int)N - 1;
                        }

                        // Takes the index from the most recent usemtl line, or 0 if there has been
                        // none.
                        Model.Faces[Model.Faces.Length - 1].MaterialIndex = LastUsedMaterial;

                        break;
                    #endregion
                    #region mtllib
                    case "mtllib": // Material Library

                        // The library path is rebuilt from the terms joined by single spaces, so
                        // file names that contain spaces still work.
                        string FN = "";

                        for (int u = 1; u < Terms.Length - 1; u++)
                            FN += Terms[u] + " ";

                        FN += Terms[Terms.Length - 1];


                        // First tries the path as given, which is resolved against the working
                        // directory. If that file does not exist, it tries the same name in the
                        // OBJ file's folder.
                        if (!MtlParse(FN, out Materials) && !MtlParse(Path.GetDirectoryName(FileName) + "\\" + FN, out Materials))
                            return new DRESULT(MTL_PARSE_FAILED, i + 1);

                        // A second mtllib line replaces the materials of the first, and faces
                        // tagged earlier keep their old indices.
                        Array.Resize(ref Model.Materials, Materials.Length);

                        for (int mat = 0; mat < Materials.Length; mat++)
                        {
                            // Only the colours, map paths and transparency are copied. Names stay
                            // in the local array, which usemtl searches.
                            Model.Materials[mat].AmbientColor = Materials[mat].AmbientColor;
                            Model.Materials[mat].AmbientMapPath = Materials[mat].AmbientMapPath;
                            Model.Materials[mat].DiffuseColor = Materials[mat].DiffuseColor;
                            Model.Materials[mat].DiffuseMapPath = Materials[mat].DiffuseMapPath;
                            Model.Materials[mat].Transparency = Materials[mat].Transparency;
                        }

                        break;
                    #endregion
                    #region usemtl
                    case "usemtl": // Use Material

                        int CM = -1;

                        // After the loop, CM is the index of the first record with that name, or
                        // Materials.Length if no record matched.
                        for (CM = 0; CM < Materials.Length; CM++)
                            if (Materials[CM].MaterialName == Terms[1].ToLower().Trim())
                                break;

                        // This also fires when usemtl comes before any mtllib line, because
                        // Materials is still empty.
                        if(CM == Materials.Length)
                            return new DRESULT(MTL_NOT_FOUND, i + 1);

                        LastUsedMaterial = CM;

                        break;
                    #endregion
                }
            }

            // Reached only when no line returned an error.
            return new DRESULT(OK);
        }
        
    }
}
