/*
 * Drives sfFile end to end. Each test builds a movie of "sfFile.<method>" lines whose args are
 * WDDX structs carrying a numbered callback_id, plays it through an sfMain form, and checks the
 * callbacks the form prints to standard output as $SFData. Every instance works in its own random
 * temp folder, created in the constructor and deleted with its contents in Dispose. Call and Play
 * share the movie lines and the calls counter, so a test makes all its Calls before its single
 * Play.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Mueller.Wddx;
using Xunit;

namespace SharpFlash.Tests
{
	//each test plays a movie in the program's window and reads its answers from standard output
	public class sfFileTests : IDisposable
	{
		/// <summary>
		/// The answer of a command that only reports success: true and an empty message.
		/// </summary>
		private static readonly object[] done = new object[] { true, "" };
		private string dir = Path.Combine( Path.GetTempPath(), Path.GetRandomFileName() );
		private List<string> movie = new List<string>();
		/// <summary>
		/// Each Call takes the next value as its callback_id, and Play expects exactly this many
		/// callbacks.
		/// </summary>
		private int calls = 0;

		public sfFileTests()
		{
			Directory.CreateDirectory( dir );
		}

		public void Dispose()
		{
			Directory.Delete( dir, true );
		}

		private string InDir( string name )
		{
			return Path.Combine( dir, name );
		}

		//adds an fscommand line to the movie: its args a struct of the names and values given
		private void Call( string method, params object[] args )
		{
			Hashtable argsObject = new Hashtable();
			// The id travels as a string, "0", "1" and so on, in the order Play checks them.
			argsObject["callback_id"] = ( calls++ ).ToString();
			// Args alternate name and value, so Call("exists", "path", p) gives {callback_id,
			// path: p}; an odd count throws on args[i + 1].
			for( int i = 0; i < args.Length; i += 2 )
			{
				argsObject[args[i]] = args[i + 1];
			}
			// The WDDX packet follows the first space, where the player splits each line into
			// command and args.
			movie.Add( "sfFile." + method + " " + new WddxSerializer().Serialize( argsObject ) );
		}

		//plays the movie; answers each callback's args, decoded, in order
		private List<object[]> Play()
		{
			string movieFile = InDir( "movie.txt" );
			File.WriteAllLines( movieFile, movie );
			StringWriter output = new StringWriter();
			// Output is redirected while the form lives, and finally restores the console even if
			// the form throws.
			TextWriter stdout = Console.Out;
			Console.SetOut( output );
			try
			{
				// Setting Movie in the constructor plays every line, so all commands have run
				// before Show.
				using( sfMain form = new sfMain( movieFile ) )
				{
					form.Show();
				}
			}
			finally
			{
				Console.SetOut( stdout );
			}

			List<object[]> answers = new List<object[]>();
			// Since '.' stops at a line break, each callback must sit on one output line.
			foreach( Match callback in Regex.Matches( output.ToString(), @"\$SFData=<sf><callback><id>(\d+)</id><args>(.*)</args></callback></sf>" ) )
			{
				// The n-th callback must carry id n, so answers come back in call order.
				Assert.Equal( answers.Count.ToString(), callback.Groups[1].Value );
				List<object> args = new List<object>();
				foreach( Match arg in Regex.Matches( callback.Groups[2].Value, "<arg>(.*?)</arg>" ) )
				{
					args.Add( new WddxDeserializer().Deserialize( arg.Groups[1].Value ) );
				}
				answers.Add( args.ToArray() );
			}
			// A command that answered nothing, or answered twice, fails this count.
			Assert.Equal( calls, answers.Count );
			return answers;
		}

		/// <summary>
		/// Only a non-empty message is required; its text is not checked.
		/// </summary>
		private static void AssertFailed( object[] answer )
		{
			Assert.Equal( false, answer[0] );
			Assert.NotEmpty( (string)answer[1] );
		}

		[Fact]
		public void CopyOverwritesOnlyWhenAsked()
		{
			File.WriteAllText( InDir( "a" ), "first" );
			File.WriteAllText( InDir( "b" ), "second" );
			// The first copy creates c, the second must fail because c exists, and the third
			// overwrites it, so c ends as "second".
			Call( "copy", "from", InDir( "a" ), "to", InDir( "c" ), "overwrite", false );
			Call( "copy", "from", InDir( "b" ), "to", InDir( "c" ), "overwrite", false );
			Call( "copy", "from", InDir( "b" ), "to", InDir( "c" ), "overwrite", true );
			List<object[]> answers = Play();

			Assert.Equal( done, answers[0] );
			AssertFailed( answers[1] );
			Assert.Equal( done, answers[2] );
			Assert.Equal( "second", File.ReadAllText( InDir( "c" ) ) );
		}

		[Fact]
		public void DeleteFileRemovesIt()
		{
			File.WriteAllText( InDir( "a" ), "" );
			Call( "deleteFile", "path", InDir( "a" ) );

			Assert.Equal( done, Play()[0] );
			Assert.False( File.Exists( InDir( "a" ) ) );
		}

		[Fact]
		public void ExistsTellsWhetherTheFileIsThere()
		{
			File.WriteAllText( InDir( "a" ), "" );
			Call( "exists", "path", InDir( "a" ) );
			Call( "exists", "path", InDir( "none" ) );
			List<object[]> answers = Play();

			Assert.Equal( new object[] { true }, answers[0] );
			Assert.Equal( new object[] { false }, answers[1] );
		}

		[Fact]
		public void MoveRenamesTheFile()
		{
			File.WriteAllText( InDir( "a" ), "text" );
			Call( "move", "from", InDir( "a" ), "to", InDir( "b" ) );

			Assert.Equal( done, Play()[0] );
			Assert.False( File.Exists( InDir( "a" ) ) );
			Assert.Equal( "text", File.ReadAllText( InDir( "b" ) ) );
		}

		[Fact]
		public void SaveTextWritesOrAppendsAndLoadTextReadsItBack()
		{
			// Markup characters, quotes and CR LF must survive the WDDX trip both ways; the second
			// call appends two spaces.
			Call( "saveText", "file", InDir( "t" ), "text", "a < b & \"c\"\r\n", "append", false );
			Call( "saveText", "file", InDir( "t" ), "text", "  ", "append", true );
			Call( "loadText", "file", InDir( "t" ) );
			Call( "loadText", "file", InDir( "none" ) );
			List<object[]> answers = Play();

			Assert.Equal( done, answers[0] );
			Assert.Equal( done, answers[1] );
			Assert.Equal( new object[] { true, "a < b & \"c\"\r\n  " }, answers[2] );
			AssertFailed( answers[3] );
			Assert.Equal( "a < b & \"c\"\r\n  ", File.ReadAllText( InDir( "t" ) ) );
		}

		[Fact]
		public void SaveObjectAndLoadObjectRoundTripAStruct()
		{
			Hashtable obj = new Hashtable();
			obj["name"] = "x";
			obj["count"] = 3;
			obj["ratio"] = 0.5;
			obj["when"] = new DateTime( 2020, 1, 2, 3, 4, 5 );
			// count is an int, matching the int the deserializer makes of a whole number; the list
			// nests null and a struct.
			obj["list"] = new ArrayList { true, null, new Hashtable { { "deep", "" } } };
			Call( "saveObject", "file", InDir( "o" ), "obj", obj );
			Call( "loadObject", "file", InDir( "o" ) );
			Call( "loadObject", "file", InDir( "none" ) );
			List<object[]> answers = Play();

			Assert.Equal( done, answers[0] );
			Assert.Equal( new object[] { true, obj }, answers[1] );
			AssertFailed( answers[2] );
		}

		[Fact]
		public void SetAttributesMakesTheFileReadOnly()
		{
			File.WriteAllText( InDir( "a" ), "" );
			// The mask goes as an int, and the final check expects ReadOnly alone.
			Call( "setAttributes", "path", InDir( "a" ), "attributeMask", (int)FileAttributes.ReadOnly );
			Call( "getAttributes", "path", InDir( "a" ) );
			Call( "getAttributes", "path", InDir( "none" ) );
			List<object[]> answers = Play();

			Assert.Equal( done, answers[0] );
			Assert.Equal( new object[] { true, (int)FileAttributes.ReadOnly }, answers[1] );
			AssertFailed( answers[2] );
			Assert.Equal( FileAttributes.ReadOnly, File.GetAttributes( InDir( "a" ) ) );
		}

		[Fact]
		public void LastWriteAndAccessTimesAreSetAndReadBack()
		{
			DateTime local = new DateTime( 2021, 3, 4, 5, 6, 7 ), utc = new DateTime( 2019, 10, 11, 12, 13, 14 );
			File.WriteAllText( InDir( "a" ), "" );
			Call( "setLastWriteTime", "path", InDir( "a" ), "writeTime", local );
			Call( "getLastWriteTime", "path", InDir( "a" ) );
			Call( "setLastAccessTime", "path", InDir( "a" ), "accessTime", local );
			Call( "getLastAccessTime", "path", InDir( "a" ) );
			Call( "setLastAccessTimeUtc", "path", InDir( "a" ), "accessTime", utc );
			Call( "getLastAccessTimeUtc", "path", InDir( "a" ) );
			//the time as a movie sends it: 2 hours ahead of UTC
			movie.Add( "sfFile.setLastWriteTimeUtc <wddxPacket version='1.0'><header/><data><struct><var name='callback_id'><string>" + ( calls++ )
				+ "</string></var><var name='path'><string>" + InDir( "a" ) + "</string></var><var name='writeTime'><dateTime>2019-10-11T14:13:14+2:0</dateTime></var></struct></data></wddxPacket>" );
			// 14:13:14 at +2:0 is the same instant as utc, which is why this getter expects utc.
			Call( "getLastWriteTimeUtc", "path", InDir( "a" ) );
			List<object[]> answers = Play();

			// Answers come in set/get pairs: i 0 and 2 are the local pairs, 4 and 6 the UTC ones.
			for( int i = 0; i < answers.Count; i += 2 )
			{
				Assert.Equal( done, answers[i] );
				Assert.Equal( new object[] { true, ( i < 4 ) ? local : utc }, answers[i + 1] );
			}
			// The later UTC setters replace the earlier local times, so both file times end as
			// utc.
			Assert.Equal( utc, File.GetLastWriteTimeUtc( InDir( "a" ) ) );
			Assert.Equal( utc, File.GetLastAccessTimeUtc( InDir( "a" ) ) );
		}

		[Fact]
		public void CreationTimeIsReadAndNotSetOnAMissingFile()
		{
			File.WriteAllText( InDir( "a" ), "" );
			Call( "getCreationTime", "path", InDir( "a" ) );
			Call( "getCreationTimeUtc", "path", InDir( "a" ) );
			// "none" does not exist, so both setters must fail; the getters are checked only for
			// type.
			Call( "setCreationTime", "path", InDir( "none" ), "creationTime", DateTime.Now );
			Call( "setCreationTimeUtc", "path", InDir( "none" ), "creationTime", DateTime.UtcNow );
			List<object[]> answers = Play();

			Assert.IsType<DateTime>( answers[0][1] );
			Assert.IsType<DateTime>( answers[1][1] );
			AssertFailed( answers[2] );
			AssertFailed( answers[3] );
		}

		[Fact]
		public void OtherCommandsArePassedOver()
		{
			// Commands without the sfFile prefix are skipped and add no callback, so the only
			// answer is from exists.
			movie.Add( "fullscreen true" );
			movie.Add( "quit" );
			Call( "exists", "path", InDir( "none" ) );

			Assert.Equal( new object[] { false }, Play()[0] );
		}

		[Fact]
		public void StartWithoutAMovieSaysHowToStart()
		{
			StringWriter error = new StringWriter();
			TextWriter stderr = Console.Error;
			Console.SetError( error );
			try
			{
				// Runs Main with no arguments through the entry point, so it prints usage instead
				// of opening a window.
				typeof( sfMain ).Assembly.EntryPoint.Invoke( null, new object[] { new string[0] } );
			}
			finally
			{
				Console.SetError( stderr );
			}
			Assert.StartsWith( "usage:", error.ToString() );
		}
	}
}
