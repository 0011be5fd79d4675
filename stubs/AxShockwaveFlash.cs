// Stand-in for the Flash Player ActiveX control (AxInterop.ShockwaveFlashObjects), which runs only on Windows.
// Its movie is a text file with one fscommand a line: the command, one space, then the args.
// Like the real control, it must be created (EndInit once it has a parent) before Movie is set.
// Setting Movie raises FSCommand for each line, in order; SetVariable writes name=value to standard output.
using System;
using System.ComponentModel;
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

	public class AxShockwaveFlash : Control, ISupportInitialize
	{
		public event _IShockwaveFlashEvents_FSCommandEventHandler FSCommand;

		private string movie;

		public string Movie
		{
			get { return movie; }
			set
			{
				if( !IsHandleCreated )
				{
					throw new AxHost.InvalidActiveXStateException( "Movie", AxHost.ActiveXInvokeKind.PropertySet );
				}
				movie = value;
				Play();
			}
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
			if( Parent != null )
			{
				CreateHandle();
			}
		}

		/// <summary>
		/// In this stub name=value goes to standard output; the real control sets the variable in
		/// the movie.
		/// </summary>
		public void SetVariable( string name, string value )
		{
			Console.WriteLine( name + "=" + value );
		}

		private void Play()
		{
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
