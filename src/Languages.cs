/*
 * Holds the interface texts and error descriptions for each supported language. Language is a flat
 * record of strings, and the static constructor fills LanguageList with an English and a Hungarian
 * entry, passing all texts by position.
 */
using ObjToB3d;
using System;

namespace ObjToB3d
{
	public static class Languages
	{
		/// <summary>
		/// Identifier is a short code and Name is the display name. The other fields are labels and
		/// messages, one string each.
		/// </summary>
		public struct Language
		{
			public string Identifier;
			public string Name;
			public string FROM_FILE;
			public string TO_FILE;
			public string ADVANCED_SETTINGS;
			public string COLOURS;
			public string TEXTURES;
			public string AMBIENT;
			public string DIFFUSE;
			public string CONVERT_NORMALS;
			public string DETECT_LIGHT_MODE;
			public string START;
			public string LANGUAGE;
			public string CONVERSION_SUCCEEDED;
			/// <summary>
			/// CONVERSION_FAILED and LINE_NUMBER end in ": " so that the error text or number can
			/// be appended directly.
			/// </summary>
			public string CONVERSION_FAILED;
			public string LINE_NUMBER;
			/// <summary>
			/// Each language names its own PDF file here.
			/// </summary>
			public string READ_ERRORS;
			public string DONE;
			public string FAILED;
			public string FILES;
			public string ALL_FILES;
			public string TWOSIDED_CONVERT;
			public string ERROR_DESCRIPTION;
			/// <summary>
			/// The ten *_MESSAGE fields match the Debug code names one to one, every code except OK
			/// and NONE, so a new code needs a new field here and a string in every entry.
			/// </summary>
			public string INVALID_EXTENSION_MESSAGE;
			public string FILE_DOES_NOT_EXIST_MESSAGE;
			public string INVALID_ARGUMENT_MESSAGE;
			public string CANNOT_WRITE_FILE_MESSAGE;
			public string MTL_PARSE_FAILED_MESSAGE;
			public string MTL_NOT_FOUND_MESSAGE;
			public string INVALID_VERTEX_REFERENCE_MESSAGE;
			public string INVALID_NORMAL_REFERENCE_MESSAGE;
			public string INVALID_TEXEL_REFERENCE_MESSAGE;
			public string EQUALIZATION_ERROR_MESSAGE;
			public string SCALE;

			/// <summary>
			/// All parameters are strings passed by position, so two swapped arguments still
			/// compile and silently show the wrong text. Every entry must follow this exact order.
			/// </summary>
			public Language(string Identifier, string Name, string FROM_FILE,
			string TO_FILE, string ADVANCED_SETTINGS,
			string COLOURS, string TEXTURES, string AMBIENT,
			string DIFFUSE, string CONVERT_NORMALS, string DETECT_LIGHT_MODE,
			string START, string LANGUAGE, string CONVERSION_SUCCEEDED,
			string CONVERSION_FAILED, string LINE_NUMBER, string READ_ERRORS,
			string DONE, string FAILED, string FILES, string ALL_FILES,
			string TWOSIDED_CONVERT, string ERROR_DESCRIPTION,
			string INVALID_EXTENSION_MESSAGE, string FILE_DOES_NOT_EXIST_MESSAGE,
			string INVALID_ARGUMENT_MESSAGE, string CANNOT_WRITE_FILE_MESSAGE,
			string MTL_PARSE_FAILED_MESSAGE, string MTL_NOT_FOUND_MESSAGE,
			string INVALID_VERTEX_REFERENCE_MESSAGE, string INVALID_NORMAL_REFERENCE_MESSAGE,
			string INVALID_TEXEL_REFERENCE_MESSAGE, string EQUALIZATION_ERROR_MESSAGE,
			string SCALE)
			{
				// The parameters have the same names as the fields, so "this." is needed to assign
				// the fields rather than the parameters themselves.
				this.Identifier = Identifier;
				this.Name = Name;
				this.FROM_FILE = FROM_FILE;
				this.TO_FILE = TO_FILE;
				this.ADVANCED_SETTINGS = ADVANCED_SETTINGS;
				this.COLOURS = COLOURS;
				this.TEXTURES = TEXTURES;
				this.AMBIENT = AMBIENT;
				this.DIFFUSE = DIFFUSE;
				this.CONVERT_NORMALS = CONVERT_NORMALS;
				this.DETECT_LIGHT_MODE = DETECT_LIGHT_MODE;
				this.START = START;
				this.LANGUAGE = LANGUAGE;
				this.CONVERSION_SUCCEEDED = CONVERSION_SUCCEEDED;
				this.CONVERSION_FAILED = CONVERSION_FAILED;
				this.LINE_NUMBER = LINE_NUMBER;
				this.READ_ERRORS = READ_ERRORS;
				this.DONE = DONE;
				this.FAILED = FAILED;
				this.FILES = FILES;
				this.ALL_FILES = ALL_FILES;
				this.TWOSIDED_CONVERT = TWOSIDED_CONVERT;
				this.ERROR_DESCRIPTION = ERROR_DESCRIPTION;
				this.INVALID_EXTENSION_MESSAGE = INVALID_EXTENSION_MESSAGE;
				this.FILE_DOES_NOT_EXIST_MESSAGE = FILE_DOES_NOT_EXIST_MESSAGE;
				this.INVALID_ARGUMENT_MESSAGE = INVALID_ARGUMENT_MESSAGE;
				this.CANNOT_WRITE_FILE_MESSAGE = CANNOT_WRITE_FILE_MESSAGE;
				this.MTL_PARSE_FAILED_MESSAGE = MTL_PARSE_FAILED_MESSAGE;
				this.MTL_NOT_FOUND_MESSAGE = MTL_NOT_FOUND_MESSAGE;
				this.INVALID_VERTEX_REFERENCE_MESSAGE = INVALID_VERTEX_REFERENCE_MESSAGE;
				this.INVALID_NORMAL_REFERENCE_MESSAGE = INVALID_NORMAL_REFERENCE_MESSAGE;
				this.INVALID_TEXEL_REFERENCE_MESSAGE = INVALID_TEXEL_REFERENCE_MESSAGE;
				this.EQUALIZATION_ERROR_MESSAGE = EQUALIZATION_ERROR_MESSAGE;
				this.SCALE = SCALE;
			}
		}

		/// <summary>
		/// Filled once by the static constructor, which runs before Languages is first used. It is
		/// a public, writable array.
		/// </summary>
		public static Languages.Language[] LanguageList;

		static Languages()
		{
			// The array has a fixed size of two, so adding a language means raising this count and
			// filling the new slot.
			LanguageList =  new Languages.Language[2];

			// The English entry gives the arguments in the constructor's order, from Identifier
			// "ENU" through Scale.
			LanguageList[0] = new Languages.Language("ENU",
				"English",
				"From file",
				"To file",
				"Advanced settings",
				"Colours",
				"Textures",
				"Ambient",
				"Diffuse",
				"Convert normals",
				"Detect light mode",
				"Start",
				"Language",
				"Conversion has succeeded without error.",
				"Conversion has failed with error: ",
				"Line number: ",
				"To read about errors open Debugging_en.pdf",
				"Done",
				"Failed",
				"Files",
				"All files",
				"Two-sided convert",
				"Error description: ",
				"The error occurs when the input or output filename "
				+ "was set to a not supported file extension. The accepted extensions "
				+ "are obj as input and b3d as output.",
				"The error occurs when the input file does not exist or it cannot be opened.",
				"The error occurs when the argument type was unexpected. "
				+ "For example the number argument has letters. Line number included.",
				"The error occurs when the output file cannot be opened for writing.",
				"The error occurs when parsing the material file was unsuccessful. "
				+ "First argument in the included line contains the file path. If the file cannot "
				+ "be opened the error occurs. To avoid the error, modify the indicated line to a "
				+ "proper filename which does exist. Another solution could be checking the "
				+ "folders, if the two files, the obj and the mtl are in the same folder. "
				+ "Line number included.",
				"The error occurs when the referenced material does not exist with the proper name. "
				+ "Line number included.",
				"The error occurs when an f command referenced a vertex improperly in the indicated "
				+ "line. Vertex reference is the first parameter of the form f1/f2/f3. Check if the "
				+ "1-based index does not reference to an existing and already defined vertex. "
				+ "Line number included.",
				"The error occurs when an f command referenced a normal improperly in the indicated "
				+ "line. Normal reference is the second parameter of the form f1/f2/f3. Check if the "
				+ "1-based index does not reference to an existing and already defined normal. "
				+ "Line number included.",
				"The error occurs when an f command referenced a texture coordinate "
				+ "improperly in the indicated line. Texture coordinate reference is the third "
				+ "parameter of the form f1/f2/f3. Check if the 1-based index does not reference"
				+ " to an existing and already defined texture coordinate. Line number included.",
				"The error occurs when the program did not manage to do the equalization correctly "
				+ "from the interpreter to the output format. Incorrect geometry could cause the "
				+ "error.",
				"Scale"
			);

			// The Hungarian entry, "HUN", must keep the same positional order as the English one
			// so that each field gets the matching text.
			LanguageList[1] = new Languages.Language("HUN",
				"Magyar",
				"Fájlból",
				"Fájlba",
				"Haladó beállítások",
				"Színek",
				"Textúrák",
				"Ambiens",
				"Diffúz",
				"Normálok konvertálása",
				"Világítási mód érzékelése",
				"Kezdés",
				"Nyelv",
				"A konvertálás hiba nélkül befejeződött.",
				"A konvertálás közben a következő hiba lépett fel: ",
				"Sor száma: ",
				"A hibaüzenetekről bővebben a Debugging_hu.pdf fájlban olvashat",
				"Kész",
				"Sikertelen",
				"Fájlok",
				"Minden fájl",
				"Kétoldalas konverzió",
				"Hibaüzenet leírása: ",
				"A hiba akkor lép fel, ha a bemeneti illetve a kimeneti fájlok valamelyikének hibásan lett beállítva a kiterjesztése. "
				+ "Az elfogadott kiterjesztések a bemeneti fájlra az obj, "
				+ "a kimeneti fájlra pedig a b3d formátumok.",
				"A hiba akkor lép fel, ha a bemeneti fájl nem létezik, vagy nem olvasható.",
				"A hiba akkor lép fel, ha az argumentum típusa nem az elvárt volt. Például a szám argumentum tartalmaz betűket. Sor száma feltüntetve.",
				"A hiba akkor lép fel, ha a kimeneti fájl nem nyitható meg írásra.",
				"A hiba akkor lép fel, ha a materiál fájljának beolvasása sikertelen volt. "
				+ "Az első argumentum a feltüntetett sor számánál tartalmazza a fájl elérési útvonalát. "
				+ "A megadott fájl nem-megnyithatósága hibát fog okozni. Hogy elkerülje a hibát, módosítsa "
				+ "a jelzett sort egy helyes fájlnévre, ami létezik. "
				+ "Másik megoldás lehet ellenőrizni a mappákat, "
				+ "hogy a két fájl, az obj és az mtl lehetőleg egy mappában legyen. "
				+ "Sor száma feltüntetve.",
				"A hiba akkor lép fel, ha a materiál hivatkozás nem definiált materiálra hivatkozik. Sor száma feltüntetve.",
				"A hiba akkor lép fel, ha egy f parancs helytelenül hivatkozott egy pontra/vertexre. "
				+ "A pont/vertex hivatkozás a második paramétere az f1/f2/f3 formának. "
				+ "Ellenőrizze, hogy az 1-bázisú index létező pontra/vertexre hivatkozik e, ami már "
				+ "definiálva lett előzőleg. Sor száma feltüntetve.",
				"A hiba akkor lép fel, ha egy f parancs helytelenül hivatkozott egy normálra. "
				+ "A normál hivatkozás az első paramétere az f1/f2/f3 formának. "
				+ "Ellenőrizze, hogy az 1-bázisú index létező normálra hivatkozik e, ami már definiálva "
				+ "lett előzőleg. Sor száma feltüntetve.",
				"A hiba akkor lép fel, ha egy f parancs helytelenül hivatkozott egy textúra koordinátára. "
				+ "A textúra koordináta hivatkozás a harmadik paramétere az f1/f2/f3 formának. "
				+ "Ellenőrizze, hogy az 1-bázisú index létező textúra koordinátára hivatkozik e, ami már "
				+ "definiálva lett előzőleg. "
				+ "Sor száma feltüntetve.",
				"A hiba akkor lép fel, ha a program nem tudta helyesen rendezni az objektumot "
				+ "az interpreterről a kimeneti formára. Helytelen geometria okozhatja a hibát.",
				"Átméretezés"
			);
		}
	}
}
