using System;
using System.Windows.Forms;

namespace MEdiaSpaceMelreren
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application: the medium form, whose constructor starts
		/// the FormController.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new MediumForm());
		}
	}
}
