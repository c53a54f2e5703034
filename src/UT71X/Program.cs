using System;
using System.Windows.Forms;

namespace UT71X {
	static class Program {
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main( string[] args ) {
			// The one optional argument names the model (UT714, UT715 or UT725).
			if (args.Length > 0) FormMain.Model = args[0];
			Application.EnableVisualStyles();
			// Must run before the first form is created, otherwise it throws.
			Application.SetCompatibleTextRenderingDefault( false );
			Application.Run( new FormMain() );
		}
	}
}
