using System;
using System.CodeDom.Compiler;


namespace ObjToB3d
{
    /// <summary>
    /// Conversion setup of the application
    /// </summary>
    static class Settings
    {
        /// <summary>
        ///  Indicates whether or not the normals should be exported
        /// </summary>
        public static bool ConvertNormals = true;
        public static bool DetectLightMode = true;
        public static bool TwoSidedConvert = false;
        /// <summary>
        ///  Geometric scaling
        /// </summary>
        public static float Scale = 1.0f;
        /// <summary>
        ///  Blitz light mode
        /// </summary>
        public static B3dLightMode B3dColorMode = B3dLightMode.Ambient;
        /// <summary>
        ///  Blitz light mode
        /// </summary>
        public static B3dLightMode B3dTextureMode = B3dLightMode.Ambient;
        /// <summary>
        /// Blitz light mode
        /// </summary>
        public enum B3dLightMode
        {
            Ambient, Diffuse
        }
        public static Version Version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
        /// <summary>
        /// Assumes the build number counts days since 1 January 2000; a build number of 100 gives
        /// 10 April 2000.
        /// </summary>
        public static DateTime BuildDate = new DateTime(2000, 1, 1).AddDays(Version.Build);
        /// <summary>
        /// Built at each read, so the conversion time shown is the time of each export.
        /// </summary>
        public static string ConversionHeader => "This header was created by Wavefront obj to b3d converter" +
            "\nConversion: " + DateTime.Now.ToString() +
            "\nVersion: " + Version.ToString() +
            "\nRelease: " + BuildDate.ToShortDateString() +
            "\nCopyright: pribeLor";        
    }
}
