// Stand-in for the Flash Player ActiveX control (AxInterop.ShockwaveFlashObjects), which runs only on Windows.
// Its movie is a text file with one fscommand a line: the command, one space, then the args.
// When its handle is created it raises FSCommand for each line, in order; SetVariable writes name=value to standard output.
using System;
using System.IO;
using System.Windows.Forms;

namespace AxShockwaveFlashObjects
{
	public delegate void _IShockwaveFlashEvents_FSCommandEventHandler( object sender, _IShockwaveFlashEvents_FSCommandEvent e );

	public class _IShockwaveFlashEvents_FSCommandEvent
	{
		public string command;
		public string args;

		public _IShockwaveFlashEvents_FSCommandEvent( string command, string args )
		{
			this.command	= command;
			this.args		= args;
		}
	}

	public class AxShockwaveFlash : Control
	{
		public event _IShockwaveFlashEvents_FSCommandEventHandler FSCommand;

		public string Movie { get; set; }

		public void SetVariable( string name, string value )
		{
			Console.WriteLine( name + "=" + value );
		}

		protected override void OnHandleCreated( EventArgs e )
		{
			base.OnHandleCreated( e );
			foreach( string line in File.ReadAllLines( Movie ) )
			{
				string[] fscommand = line.Split( new char[] { ' ' }, 2 );
				if( line.Length > 0 && FSCommand != null )
				{
					FSCommand( this, new _IShockwaveFlashEvents_FSCommandEvent( fscommand[0], ( fscommand.Length > 1 ) ? fscommand[1] : "" ) );
				}
			}
		}
	}
}
