/*
 * Builds a fixed-size window of labels, path boxes, setting controls and a language list, then
 * runs one conversion each time the start button is clicked. The constructor lays out every
 * control with Place, copies the static Settings into the controls and wires the handlers.
 * Selecting the first language fires ApplyLanguage, which fills every caption and dialog filter.
 * Start copies the controls back into Settings and calls Conversion.Generate. It then writes
 * either the success text or a failure report whose description is looked up by reflection from
 * the result code.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ObjToB3d
{
	/// <summary>
	/// Chooses the files and the settings, starts the conversion and shows its result. Every text
	/// comes from the language selected in the list.
	/// </summary>
	internal class MainForm : Form
	{
		/// <summary>
		/// The fields are internal so the tests can fill the paths, change settings and read the
		/// results directly; every caption stays empty until ApplyLanguage runs.
		/// </summary>
		internal Label fromLabel = new Label(), toLabel = new Label(), scaleLabel = new Label(), languageLabel = new Label(), statusLabel = new Label();
		internal TextBox fromBox = new TextBox(), toBox = new TextBox();
		internal Button fromButton = new Button { Text = "..." }, toButton = new Button { Text = "..." }, startButton = new Button();
		internal OpenFileDialog openDialog = new OpenFileDialog();
		internal SaveFileDialog saveDialog = new SaveFileDialog();
		internal GroupBox settingsBox = new GroupBox(), coloursBox = new GroupBox(), texturesBox = new GroupBox();
		/// <summary>
		/// Each pair sits in its own group box, so each ambient/diffuse choice is exclusive within
		/// its box but independent of the other pair.
		/// </summary>
		internal RadioButton colourAmbient = new RadioButton(), colourDiffuse = new RadioButton(), textureAmbient = new RadioButton(), textureDiffuse = new RadioButton();
		internal CheckBox normalsBox = new CheckBox(), detectBox = new CheckBox(), twoSidedBox = new CheckBox();
		/// <summary>
		/// Settings.Scale must lie between 0.01 and 10000 when the window is built, because the
		/// constructor assigns it to Value and NumericUpDown rejects values outside Minimum and
		/// Maximum.
		/// </summary>
		internal NumericUpDown scaleBox = new NumericUpDown { DecimalPlaces = 2, Minimum = 0.01m, Maximum = 10000, Increment = 0.1m };
		internal ComboBox languageBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
		internal TextBox resultBox = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };

		public MainForm()
		{
			ClientSize = new Size(460, 420);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;

			// Coordinates are relative to the parent: the radio buttons at 10 and 100 sit inside
			// their group boxes, which in turn sit inside settingsBox.
			Place(this, fromLabel, 12, 15, 85);
			Place(this, fromBox, 100, 12, 300);
			Place(this, fromButton, 406, 11, 40);
			Place(this, toLabel, 12, 43, 85);
			Place(this, toBox, 100, 40, 300);
			Place(this, toButton, 406, 39, 40);
			Place(this, settingsBox, 12, 70, 436, 160);
			Place(settingsBox, coloursBox, 10, 20, 200, 50);
			Place(coloursBox, colourAmbient, 10, 20, 90);
			Place(coloursBox, colourDiffuse, 100, 20, 90);
			Place(settingsBox, texturesBox, 220, 20, 200, 50);
			Place(texturesBox, textureAmbient, 10, 20, 90);
			Place(texturesBox, textureDiffuse, 100, 20, 90);
			Place(settingsBox, normalsBox, 10, 75, 200);
			Place(settingsBox, detectBox, 10, 100, 200);
			Place(settingsBox, twoSidedBox, 10, 125, 200);
			Place(settingsBox, scaleLabel, 220, 78, 90);
			Place(settingsBox, scaleBox, 310, 75, 110);
			Place(this, languageLabel, 12, 243, 85);
			Place(this, languageBox, 100, 240, 150);
			Place(this, startButton, 346, 239, 100);
			Place(this, statusLabel, 12, 272, 436);
			Place(this, resultBox, 12, 297, 436, 111);

			colourAmbient.Checked = Settings.B3dColorMode == Settings.B3dLightMode.Ambient;
			// Only the Ambient comparison is made, so any mode other than Ambient checks the
			// diffuse button.
			colourDiffuse.Checked = !colourAmbient.Checked;
			textureAmbient.Checked = Settings.B3dTextureMode == Settings.B3dLightMode.Ambient;
			textureDiffuse.Checked = !textureAmbient.Checked;
			normalsBox.Checked = Settings.ConvertNormals;
			detectBox.Checked = Settings.DetectLightMode;
			twoSidedBox.Checked = Settings.TwoSidedConvert;
			scaleBox.Value = (decimal)Settings.Scale;

			fromButton.Click += (sender, e) =>
			{
				if (openDialog.ShowDialog() == DialogResult.OK)
				{
					fromBox.Text = openDialog.FileName;
				}
			};
			toButton.Click += (sender, e) =>
			{
				if (saveDialog.ShowDialog() == DialogResult.OK)
				{
					toBox.Text = saveDialog.FileName;
				}
			};
			startButton.Click += (sender, e) => Start();
			// The handler is attached before the items are added and index 0 is chosen, so that
			// choice fires ApplyLanguage and the window opens with the first language's texts. The
			// list is filled in LanguageList order, which the Language property relies on.
			languageBox.SelectedIndexChanged += (sender, e) => ApplyLanguage();
			languageBox.Items.AddRange(Languages.LanguageList.Select(l => l.Name).ToArray());
			languageBox.SelectedIndex = 0;
		}

		private Languages.Language Language
		{
			// The selected index maps straight into LanguageList, so an item must be selected; the
			// constructor selects 0 before any caption or Start needs it.
			get { return Languages.LanguageList[languageBox.SelectedIndex]; }
		}

		/// <summary>
		/// Height defaults to 23 for single-line controls; the group boxes and the result box pass
		/// their own height.
		/// </summary>
		private static void Place(Control parent, Control control, int x, int y, int width, int height = 23)
		{
			control.SetBounds(x, y, width, height);
			parent.Controls.Add(control);
		}

		private void ApplyLanguage()
		{
			Languages.Language lang = Language;

			fromLabel.Text = lang.FROM_FILE;
			toLabel.Text = lang.TO_FILE;
			settingsBox.Text = lang.ADVANCED_SETTINGS;
			coloursBox.Text = lang.COLOURS;
			texturesBox.Text = lang.TEXTURES;
			colourAmbient.Text = textureAmbient.Text = lang.AMBIENT;
			colourDiffuse.Text = textureDiffuse.Text = lang.DIFFUSE;
			normalsBox.Text = lang.CONVERT_NORMALS;
			detectBox.Text = lang.DETECT_LIGHT_MODE;
			twoSidedBox.Text = lang.TWOSIDED_CONVERT;
			scaleLabel.Text = lang.SCALE;
			languageLabel.Text = lang.LANGUAGE;
			startButton.Text = lang.START;
			// A filter is a series of description|pattern pairs; for English this gives "Files
			// (*.obj)|*.obj|All files (*.*)|*.*".
			openDialog.Filter = lang.FILES + " (*.obj)|*.obj|" + lang.ALL_FILES + " (*.*)|*.*";
			saveDialog.Filter = lang.FILES + " (*.b3d)|*.b3d|" + lang.ALL_FILES + " (*.*)|*.*";
		}

		private void Start()
		{
			// Settings are static and read by the conversion, so they are written from the
			// controls before Generate runs.
			Settings.ConvertNormals = normalsBox.Checked;
			Settings.TwoSidedConvert = twoSidedBox.Checked;
			Settings.DetectLightMode = detectBox.Checked;
			Settings.B3dColorMode = colourDiffuse.Checked ? Settings.B3dLightMode.Diffuse : Settings.B3dLightMode.Ambient;
			Settings.B3dTextureMode = textureDiffuse.Checked ? Settings.B3dLightMode.Diffuse : Settings.B3dLightMode.Ambient;
			Settings.Scale = (float)scaleBox.Value;

			Languages.Language lang = Language;
			Debug.DRESULT r = Conversion.Generate(fromBox.Text, toBox.Text);

			if (r.Code == Debug.OK)
			{
				resultBox.Text = lang.CONVERSION_SUCCEEDED;
				statusLabel.Text = lang.DONE;
				return;
			}

			// Each *_MESSAGE text is found through the name of the Debug constant of the code.
			string code = typeof(Debug).GetFields().First(f => (long)f.GetValue(null) == r.Code).Name;
			// The report is built line by line, starting with the numeric code, for example 3 for
			// a missing input file.
			string text = lang.CONVERSION_FAILED + r.Code + Environment.NewLine;

			if (r.LineNumber != 0)
			{
				text += lang.LINE_NUMBER + r.LineNumber + Environment.NewLine;
			}

			// The code name plus "_MESSAGE" names a Language field, so FILE_DOES_NOT_EXIST gives
			// FILE_DOES_NOT_EXIST_MESSAGE, read from the selected language.
			resultBox.Text = text + lang.ERROR_DESCRIPTION + typeof(Languages.Language).GetField(code + "_MESSAGE").GetValue(lang)
				+ Environment.NewLine + lang.READ_ERRORS;
			statusLabel.Text = lang.FAILED;
		}
	}
}
