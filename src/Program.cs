using System;
using System.Windows.Forms;

namespace ObjToB3d
{
	static class Program
	{
		/// <summary>
		/// Opens the main window.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new MainForm());
		}
	}
}
