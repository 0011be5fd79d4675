/*
 * Shows a Flash movie filling a window and hands each fscommand named "sfFile.<method>" to
 * sfFile.Command, along with the form, the control and the command's args. All other commands are
 * dropped.
 */
using System;
using System.Windows.Forms;
using AxShockwaveFlashObjects;

namespace SharpFlash
{
	public class sfMain : Form
	{
		//the Flash movie
		private AxShockwaveFlash flashApp = new AxShockwaveFlash();

		public sfMain( string movie )
		{
			flashApp.BeginInit();
			flashApp.Dock = DockStyle.Fill;
			flashApp.FSCommand += new _IShockwaveFlashEvents_FSCommandEventHandler( flashApp_FSCommand );
			Controls.Add( flashApp );
			flashApp.EndInit();
			// Setting Movie needs the created control, so it comes after Controls.Add and EndInit.
			flashApp.Movie = movie;
		}

		private void flashApp_FSCommand( object sender, _IShockwaveFlashEvents_FSCommandEvent e )
		{
			// Splitting stops at the first dot, so "sfFile.saveText" gives two parts and a command
			// with no dot gives one.
			string[] command = e.command.Split( new char[] { '.' }, 2 );

			if( command[0] == "sfFile" && command.Length > 1 )
			{
				sfFile.Command( this, flashApp, e.args, command[1] );
			}
		}

		[STAThread]
		static void Main( string[] args )
		{
			if( args.Length < 1 )
			{
				Console.Error.WriteLine( "usage: SharpFlash.exe <movie>" );
				return;
			}
			Application.Run( new sfMain( args[0] ) );
		}
	}
}
