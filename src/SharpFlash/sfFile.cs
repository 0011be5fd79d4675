/*
 * Carries out file-system requests from a hosted Flash movie and writes each result back into that
 * movie. Command picks a handler by the exact method string, and each handler deserializes the
 * WDDX args packet into a Hashtable keyed by argument name. The handler then performs one
 * System.IO.File call, turning any exception into a false flag plus the exception message. Every
 * handler finishes by building the same reply envelope, which echoes the request's callback_id and
 * lists WDDX-encoded arguments, and stores it in the movie's $SFData variable through SetVariable.
 * The only state shared between calls is the static serializer and deserializer pair.
 */
using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using AxShockwaveFlashObjects;
using Mueller.Wddx;

namespace SharpFlash
{
	/// <summary>
	/// Every operation is static and keeps no per-call state, so callers never need an instance.
	/// </summary>
	public class sfFile
	{
		//serializer
		private static WddxSerializer wddxSerializer = new WddxSerializer();
		//deserializer
		private static WddxDeserializer wddxDeserializer = new WddxDeserializer();

		/// <summary>
		/// There are no instance fields to set up here.
		/// </summary>
		public sfFile()
		{
		}

		/// <summary>
		/// Routes a request to the handler whose name exactly matches method, using a
		/// case-sensitive switch. A name that matches no case falls through without calling
		/// anything, so no $SFData reply is written for it.
		/// </summary>
		public static void Command( Form form, AxShockwaveFlash flashApp, string args, string method )
		{
			switch( method )
			{
				case "copy":
					copy( flashApp, args );
					break;

				case "deleteFile":
					deleteFile( flashApp, args );
					break;

				case "exists":
					exists( flashApp, args );
					break;

				case "move":
					move( flashApp, args );
					break;

				case "loadObject":
					loadObject( flashApp, args );
					break;

				case "saveObject":
					saveObject( flashApp, args );
					break;

				case "loadText":
					loadText( flashApp, args );
					break;

				case "saveText":
					saveText( flashApp, args );
					break;
				
				case "getAttributes":
					getAttributes( flashApp, args );
					break;
				
				case "setAttributes":
					setAttributes( flashApp, args );
					break;
				
				case "getCreationTime":
					getCreationTime( flashApp, args );
					break;
				
				case "setCreationTime":
					setCreationTime( flashApp, args );
					break;

				case "getCreationTimeUtc":
					getCreationTimeUtc( flashApp, args );
					break;
				
				case "setCreationTimeUtc":
					setCreationTimeUtc( flashApp, args );
					break;
				
				case "getLastAccessTime":
					getLastAccessTime( flashApp, args );
					break;
				
				case "setLastAccessTime":
					setLastAccessTime( flashApp, args );
					break;

				case "getLastAccessTimeUtc":
					getLastAccessTimeUtc( flashApp, args );
					break;
				
				case "setLastAccessTimeUtc":
					setLastAccessTimeUtc( flashApp, args );
					break;
				
				case "getLastWriteTime":
					getLastWriteTime( flashApp, args );
					break;
				
				case "setLastWriteTime":
					setLastWriteTime( flashApp, args );
					break;

				case "getLastWriteTimeUtc":
					getLastWriteTimeUtc( flashApp, args );
					break;
				
				case "setLastWriteTimeUtc":
					setLastWriteTimeUtc( flashApp, args );
					break;
			}
		}
		
		/// <summary>
		/// Copies the file at "from" to "to". With overwrite false, File.Copy throws when the
		/// target already exists, and the reply becomes false plus that message.
		/// </summary>
		public static void copy( AxShockwaveFlash flashApp, string argsPacket )
		{
			string resultMessage 	= "";
			bool success 			= true;
			// Deserializing the packet happens outside the try, and so does reading callback_id
			// for the reply. A malformed packet, or a callback_id that is not a string, therefore
			// throws to the caller and no reply is written.
			Hashtable argsObject 	= (Hashtable)wddxDeserializer.Deserialize( argsPacket );

			try
			{
				// The bool cast unboxes the deserialized value. A missing overwrite key yields
				// null, unboxing null throws inside the try, and the request is reported as a
				// failure.
				File.Copy(
					(string)argsObject["from"],
					(string)argsObject["to"],
					(bool)argsObject["overwrite"] );
			}
			catch( Exception e )
			{
				success = false;
				resultMessage = e.Message;
			}
			
			// Reply layout shared by the handlers: the callback_id inside <id>, then one <arg> per
			// WDDX value. For example, a failed copy with callback_id 7 becomes
			// <sf><callback><id>7</id><args><arg>(false)</arg><arg>(message)</arg></args></callback></sf>.
			flashApp.SetVariable(
					"$SFData",
					"<sf><callback><id>" 
					+ (string)argsObject["callback_id"]
					+ "</id><args><arg>"
					+ wddxSerializer.Serialize( success )
					+ "</arg><arg>"
					+ wddxSerializer.Serialize( resultMessage )
					+ "</arg></args></callback></sf>"
				  );
		}
		
		/// <summary>
		/// Deletes the file at "path". File.Delete does not throw when the file is absent, so
		/// deleting a missing path still reports success with an empty message.
		/// </summary>
		public static void deleteFile( AxShockwaveFlash flashApp, string argsPacket )
		{
			string resultMessage 	= "";
			bool success 			= true;
			Hashtable argsObject 	= (Hashtable)wddxDeserializer.Deserialize( argsPacket );
			
			try
			{
				File.Delete(
					(string)argsObject["path"]
					);
			}
			catch( Exception e )
			{
				success = false;
				resultMessage = e.Message;
			}
			
			flashApp.SetVariable(
					"$SFData",
					"<sf><callback><id>" 
					+ (string)argsObject["callback_id"]
					+ "</id><args><arg>"
					+ wddxSerializer.Serialize( success )
					+ "</arg><arg>"
					+ wddxSerializer.Serialize( resultMessage )
					+ "</arg></args></callback></sf>"
				  );
		}
		
		/// <summary>
		/// Sends a single argument, the WDDX boolean from File.Exists, and has no error slot.
		/// File.Exists returns false instead of throwing for invalid, null or inaccessible paths,
		/// so no try is needed around it.
		/// </summary>
		public static void exists( AxShockwaveFlash flashApp, string argsPacket )
		{
			Hashtable argsObject 	= (Hashtable)wddxDeserializer.Deserialize( argsPacket );
			
			flashApp.SetVariable(
					"$SFData",
					"<sf><callback><id>" 
					+ (string)argsObject["callback_id"]
					+ "</id><args><arg>"
					+ wddxSerializer.Serialize( File.Exists( (string)argsObject["path"] ) )
					+ "</arg></args></callback></sf>"
				  );
		}
		
		/// <summary>
		/// Moves or renames "from" to "to". File.Move has no overwrite option, so an existing
		/// target makes it throw and the reply reports failure with that message.
		/// </summary>
		public static void move( AxShockwaveFlash flashApp, string argsPacket )
		{
			string resultMessage 	= "";
			bool success 			= true;
			Hashtable argsObject 	= (Hashtable)wddxDeserializer.Deserialize( argsPacket );

			try
			{
				File.Move(
					(string)argsObject["from"],
					(string)argsObject["to"]
					);
			}
			catch( Exception e )
			{
				success = false;
				resultMessage = e.Message;
			}
			
			flashApp.SetVariable(
					"$SFData",
					"<sf><callback><id>" 
					+ (string)argsObject["callback_id"]
					+ "</id><args><arg>"
					+ wddxSerializer.Serialize( success )
					+ "</arg><arg>"
					+ wddxSerializer.Serialize( resultMessage )
					+ "</arg></args></callback></sf>"
				  );
		}
		
		/// <summary>
		/// Writes "text" to "file". The file's contents are replaced when append is false and added
		/// to at the end when append is true.
		/// </summary>
		public static void saveText( AxShockwaveFlash flashApp, string argsPacket )
		{
			string resultMessage 	= "";
			bool success 			= true;
			Hashtable argsObject 	= (Hashtable)wddxDeserializer.Deserialize( argsPacket );

			try
			{
				StreamWriter f;
				// append must deserialize as a boolean. Any other type, or a missing key, makes
				// the unboxing cast throw inside the try, and the failure is reported before any
				// file is opened.
				if( (bool)argsObject["append"] == false )
				{
					// CreateText creates the file or truncates an existing one to zero length
					// before writing.
					f = File.CreateText((string)argsObject["file"]);
				}
				else
				{
					// AppendText creates the file if it does not exist, so append true also works
					// for a new file.
					f = File.AppendText((string)argsObject["file"]);
				}
				f.Write((string)argsObject["text"]);
				f.Flush();
				f.Close();
			}
			catch( Exception e )
			{
				success = false;
				resultMessage = e.Message;
			}
			
			flashApp.SetVariable(
					"$SFData",
					"<sf><callback><id>" 
					+ (string)argsObject["callback_id"]
					+ "</id><args><arg>"
					+ wddxSerializer.Serialize( success )
					+ "</arg><arg>"
					+ wddxSerializer.Serialize( resultMessage )
					+ "</arg></args></callback></sf>"
				  );
		}
		
		/// <summary>
		/// Returns the whole file as text. On success resultMessage is reused to hold the contents,
		/// so the second argument is either the file text or the error message, and only the
		/// success flag tells them apart.
		/// </summary>
		public static void loadText( AxShockwaveFlash flashApp, string argsPacket )
		{
			string resultMessage 	= "";
			bool success 			= true;
			Hashtable argsObject 	= (Hashtable)wddxDeserializer.Deserialize( argsPacket );

			try
			{
				StreamReader f = File.OpenText((string)argsObject["file"]);
				resultMessage = f.ReadToEnd();
				f.Close();
			}
			catch( Exception e )
			{
				success = false;
				resultMessage = e.Message;
			}

			flashApp.SetVariable(
					"$SFData",
					"<sf><callback><id>" 
					+ (string)argsObject["callback_id"]
					+ "</id><args><arg>"
					+ wddxSerializer.Serialize( success )
					+ "</arg><arg>"
					+ wddxSerializer.Serialize( resultMessage )
					+ "</arg></args></callback></sf>"
				  );
		}

		/// <summary>
		/// Serializes "obj" back into a WDDX packet and writes it as the file's full contents,
		/// replacing any earlier file. loadObject reads such a file back.
		/// </summary>
		public static void saveObject( AxShockwaveFlash flashApp, string argsPacket )
		{
			string resultMessage 	= "";
			bool success 			= true;
			Hashtable argsObject 	= (Hashtable)wddxDeserializer.Deserialize( argsPacket );

			try
			{
				StreamWriter f = File.CreateText((string)argsObject["file"]);
				// The value being serialized is the already-deserialized object, so the file holds
				// a freshly built WDDX packet rather than the raw incoming request text.
				f.Write( wddxSerializer.Serialize(argsObject["obj"]).ToString() );
				f.Flush();
				f.Close();
			}
			catch( Exception e )
			{
				success = false;
				resultMessage = e.Message;
			}

			flashApp.SetVariable(
					"$SFData",
					"<sf><callback><id>" 
					+ (string)argsObject["callback_id"]
					+ "</id><args><arg>"
					+ wddxSerializer.Serialize( success )
					+ "</arg><arg>"
					+ wddxSerializer.Serialize( resultMessage )
					+ "</arg></args></callback></sf>"
				  );
		}
		
		/// <summary>
		/// Returns a stored WDDX packet without decoding it. The file text is placed directly into
		/// the second &lt;arg&gt;, so the file must already contain a WDDX packet, such as the one
		/// saveObject writes.
		/// </summary>
		public static void loadObject( AxShockwaveFlash flashApp, string argsPacket )
		{
			string resultMessage 	= "";
			bool success 			= true;
			Hashtable argsObject 	= (Hashtable)wddxDeserializer.Deserialize( argsPacket );
			
			try
			{
				StreamReader f = File.OpenText((string)argsObject["file"]);
				resultMessage = f.ReadToEnd();
				f.Close();
			}
			catch( Exception e )
			{
				success = false;
				// The error text is serialized here because the reply below inserts resultMessage
				// as it is. This keeps the second <arg> a WDDX packet on both the success and
				// failure paths.
				resultMessage = wddxSerializer.Serialize(e.Message).ToString();
			}

			flashApp.SetVariable(
					"$SFData",
					"<sf><callback><id>" 
					+ (string)argsObject["callback_id"]
					+ "</id><args><arg>"
					+ wddxSerializer.Serialize( success )
					+ "</arg><arg>"
					+ resultMessage
					+ "</arg></args></callback></sf>"
				  );
		}
		
		/// <summary>
		/// Reports the file's attributes as the numeric value of its FileAttributes flags. For
		/// example, a read-only, hidden file gives ReadOnly 1 | Hidden 2 = 3.
		/// </summary>
		public static void getAttributes( AxShockwaveFlash flashApp, string argsPacket )
		{
			bool success 			= true;
			string resultMessage 	= "";
			int attributes			= 0;
			Hashtable argsObject 	= (Hashtable)wddxDeserializer.Deserialize( argsPacket );

			try {
				// The enum is cast to int, so the reply carries a plain integer rather than an
				// enum value.
				attributes = (int)File.GetAttributes((string)argsObject["path"]);
			}
			catch( Exception e )
			{
				success			= false;
				resultMessage	= e.Message;
			}
			
			// The second argument depends on success: it is the attribute number when the call
			// worked and the error message otherwise, so callers must check the flag before
			// reading it.
			flashApp.SetVariable(
					"$SFData",
					"<sf><callback><id>" 
					+ (string)argsObject["callback_id"]
					+ "</id><args><arg>"
					+ wddxSerializer.Serialize( success )
					+ "</arg><arg>"
					+ ((success) ? wddxSerializer.Serialize( attributes )
								 : wddxSerializer.Serialize( resultMessage ))
					+ "</arg></args></callback></sf>"
				  );
		}
		
		/// <summary>
		/// Replaces the file's attributes with attributeMask as a whole. File.SetAttributes sets
		/// exactly the flags given, so flags left out of the mask are cleared, not kept.
		/// </summary>
		public static void setAttributes( AxShockwaveFlash flashApp, string argsPacket )
		{
			string resultMessage 	= "";
			bool success 			= true;
			Hashtable argsObject 	= (Hashtable)wddxDeserializer.Deserialize( argsPacket );
			
			try
			{
				// The unboxing cast succeeds only when the deserialized value is boxed as an int,
				// FileAttributes' underlying type, or as FileAttributes itself. Otherwise the
				// InvalidCastException is caught and reported like any other failure.
				File.SetAttributes(
					(string)argsObject["path"],
					(FileAttributes)argsObject["attributeMask"]
					);
			}
			catch( Exception e )
			{
				success = false;
				resultMessage = e.Message;
			}
			
			flashApp.SetVariable(
					"$SFData",
					"<sf><callback><id>" 
					+ (string)argsObject["callback_id"]
					+ "</id><args><arg>"
					+ wddxSerializer.Serialize( success )
					+ "</arg><arg>"
					+ wddxSerializer.Serialize( resultMessage )
					+ "</arg></args></callback></sf>"
				  );
		}
		
		/// <summary>
		/// Returns the file's local creation time as a WDDX date on success. The new DateTime()
		/// start value is never sent, because a failure sends the message in its place.
		/// </summary>
		public static void getCreationTime( AxShockwaveFlash flashApp, string argsPacket )
		{
			bool success 				= true;
			string resultMessage 		= "";
			DateTime creationTime		= new DateTime();
			Hashtable argsObject		= (Hashtable)wddxDeserializer.Deserialize( argsPacket );

			try {
				creationTime = File.GetCreationTime((string)argsObject["path"]);
			}
			catch( Exception e )
			{
				success			= false;
				resultMessage	= e.Message;
			}
			
			flashApp.SetVariable(
					"$SFData",
					"<sf><callback><id>" 
					+ (string)argsObject["callback_id"]
					+ "</id><args><arg>"
					+ wddxSerializer.Serialize( success )
					+ "</arg><arg>"
					+ ((success) ? wddxSerializer.Serialize( creationTime )
								 : wddxSerializer.Serialize( resultMessage ))
					+ "</arg></args></callback></sf>"
				  );
		}
		
		/// <summary>
		/// creationTime must deserialize as a DateTime. A missing key or any other type fails the
		/// unboxing cast inside the try and is reported. File.SetCreationTime applies the value as
		/// local time.
		/// </summary>
		public static void setCreationTime( AxShockwaveFlash flashApp, string argsPacket )
		{
			string resultMessage 	= "";
			bool success 			= true;
			Hashtable argsObject	= (Hashtable)wddxDeserializer.Deserialize( argsPacket );
			
			try
			{
				File.SetCreationTime(
					(string)argsObject["path"],
					(DateTime)argsObject["creationTime"]
					);
			}
			catch( Exception e )
			{
				success = false;
				resultMessage = e.Message;
			}
			
			flashApp.SetVariable(
					"$SFData",
					"<sf><callback><id>" 
					+ (string)argsObject["callback_id"]
					+ "</id><args><arg>"
					+ wddxSerializer.Serialize( success )
					+ "</arg><arg>"
					+ wddxSerializer.Serialize( resultMessage )
					+ "</arg></args></callback></sf>"
				  );
		}
		
		/// <summary>
		/// Same reply shape as getCreationTime, but File.GetCreationTimeUtc returns the time in
		/// UTC.
		/// </summary>
		public static void getCreationTimeUtc( AxShockwaveFlash flashApp, string argsPacket )
		{
			bool success 			= true;
			string resultMessage 	= "";
			DateTime creationTime	= new DateTime();
			Hashtable argsObject	= (Hashtable)wddxDeserializer.Deserialize( argsPacket );
			
			try {
				creationTime = File.GetCreationTimeUtc((string)argsObject["path"]);
			}
			catch( Exception e )
			{
				success			= false;
				resultMessage	= e.Message;
			}
			
			flashApp.SetVariable(
					"$SFData",
					"<sf><callback><id>" 
					+ (string)argsObject["callback_id"]
					+ "</id><args><arg>"
					+ wddxSerializer.Serialize( success )
					+ "</arg><arg>"
					+ ((success) ? wddxSerializer.Serialize( creationTime )
								 : wddxSerializer.Serialize( resultMessage ))
					+ "</arg></args></callback></sf>"
				  );
		}
		
		/// <summary>
		/// Reads the same creationTime key as setCreationTime, but File.SetCreationTimeUtc
		/// interprets the value as UTC.
		/// </summary>
		public static void setCreationTimeUtc( AxShockwaveFlash flashApp, string argsPacket )
		{
			string resultMessage 	= "";
			bool success 			= true;
			Hashtable argsObject 	= (Hashtable)wddxDeserializer.Deserialize( argsPacket );
			
			try
			{
				File.SetCreationTimeUtc(
					(string)argsObject["path"],
					(DateTime)argsObject["creationTime"] );
			}
			catch( Exception e )
			{
				success = false;
				resultMessage = e.Message;
			}
			
			flashApp.SetVariable(
					"$SFData",
					"<sf><callback><id>" 
					+ (string)argsObject["callback_id"]
					+ "</id><args><arg>"
					+ wddxSerializer.Serialize( success )
					+ "</arg><arg>"
					+ wddxSerializer.Serialize( resultMessage )
					+ "</arg></args></callback></sf>"
				  );
		}
		
		/// <summary>
		/// Mirrors getCreationTime for the last-access stamp, in local time. A failure sends the
		/// error message in place of the date.
		/// </summary>
		public static void getLastAccessTime( AxShockwaveFlash flashApp, string argsPacket )
		{
			bool success 				= true;
			string resultMessage 		= "";
			DateTime lastAccessTime		= new DateTime();
			Hashtable argsObject		= (Hashtable)wddxDeserializer.Deserialize( argsPacket );

			try {
				lastAccessTime = File.GetLastAccessTime((string)argsObject["path"]);
			}
			catch( Exception e )
			{
				success			= false;
				resultMessage	= e.Message;
			}
			
			flashApp.SetVariable(
					"$SFData",
					"<sf><callback><id>" 
					+ (string)argsObject["callback_id"]
					+ "</id><args><arg>"
					+ wddxSerializer.Serialize( success )
					+ "</arg><arg>"
					+ ((success) ? wddxSerializer.Serialize( lastAccessTime )
								 : wddxSerializer.Serialize( resultMessage ))
					+ "</arg></args></callback></sf>"
				  );
		}

		/// <summary>
		/// Expects the new time under the key accessTime. A missing or non-DateTime value fails the
		/// cast inside the try and is reported as a failure.
		/// </summary>
		public static void setLastAccessTime( AxShockwaveFlash flashApp, string argsPacket )
		{
			string resultMessage 	= "";
			bool success 			= true;
			Hashtable argsObject 	= (Hashtable)wddxDeserializer.Deserialize( argsPacket );
			
			try
			{
				File.SetLastAccessTime(
					(string)argsObject["path"],
					(DateTime)argsObject["accessTime"]
					);
			}
			catch( Exception e )
			{
				success = false;
				resultMessage = e.Message;
			}
			
			flashApp.SetVariable(
					"$SFData",
					"<sf><callback><id>" 
					+ (string)argsObject["callback_id"]
					+ "</id><args><arg>"
					+ wddxSerializer.Serialize( success )
					+ "</arg><arg>"
					+ wddxSerializer.Serialize( resultMessage )
					+ "</arg></args></callback></sf>"
				  );
		}
		
		/// <summary>
		/// UTC counterpart of getLastAccessTime, with the same flag-then-date-or-message reply.
		/// </summary>
		public static void getLastAccessTimeUtc( AxShockwaveFlash flashApp, string argsPacket )
		{
			bool success 			= true;
			string resultMessage 	= "";
			DateTime lastAccessTime	= new DateTime();
			Hashtable argsObject	= (Hashtable)wddxDeserializer.Deserialize( argsPacket );
			
			try {
				lastAccessTime = File.GetLastAccessTimeUtc((string)argsObject["path"]);
			}
			catch( Exception e )
			{
				success			= false;
				resultMessage	= e.Message;
			}
			
			flashApp.SetVariable(
					"$SFData",
					"<sf><callback><id>" 
					+ (string)argsObject["callback_id"]
					+ "</id><args><arg>"
					+ wddxSerializer.Serialize( success )
					+ "</arg><arg>"
					+ ((success) ? wddxSerializer.Serialize( lastAccessTime )
								 : wddxSerializer.Serialize( resultMessage ))
					+ "</arg></args></callback></sf>"
				  );
		}
		
		/// <summary>
		/// Shares the accessTime key with setLastAccessTime, but File.SetLastAccessTimeUtc
		/// interprets the value as UTC.
		/// </summary>
		public static void setLastAccessTimeUtc( AxShockwaveFlash flashApp, string argsPacket )
		{
			string resultMessage 	= "";
			bool success 			= true;
			Hashtable argsObject	= (Hashtable)wddxDeserializer.Deserialize( argsPacket );
			
			try
			{
				File.SetLastAccessTimeUtc(
					(string)argsObject["path"],
					(DateTime)argsObject["accessTime"]
					);
			}
			catch( Exception e )
			{
				success = false;
				resultMessage = e.Message;
			}
			
			flashApp.SetVariable(
					"$SFData",
					"<sf><callback><id>" 
					+ (string)argsObject["callback_id"]
					+ "</id><args><arg>"
					+ wddxSerializer.Serialize( success )
					+ "</arg><arg>"
					+ wddxSerializer.Serialize( resultMessage )
					+ "</arg></args></callback></sf>"
				  );
		}

		/// <summary>
		/// Mirrors getCreationTime for the last-write stamp, in local time. The date is sent only
		/// when the read succeeded.
		/// </summary>
		public static void getLastWriteTime( AxShockwaveFlash flashApp, string argsPacket )
		{
			bool success 				= true;
			string resultMessage 		= "";
			DateTime lastWriteTime		= new DateTime();
			Hashtable argsObject 		= (Hashtable)wddxDeserializer.Deserialize( argsPacket );
			
			try {
				lastWriteTime = File.GetLastWriteTime((string)argsObject["path"]);
			}
			catch( Exception e )
			{
				success			= false;
				resultMessage	= e.Message;
			}
			
			flashApp.SetVariable(
					"$SFData",
					"<sf><callback><id>" 
					+ (string)argsObject["callback_id"]
					+ "</id><args><arg>"
					+ wddxSerializer.Serialize( success )
					+ "</arg><arg>"
					+ ((success) ? wddxSerializer.Serialize( lastWriteTime )
								 : wddxSerializer.Serialize( resultMessage ))
					+ "</arg></args></callback></sf>"
				  );
		}

		/// <summary>
		/// Reads the new time from the key writeTime, which File.SetLastWriteTime applies as local
		/// time. A missing key is reported as a failure through the caught cast exception.
		/// </summary>
		public static void setLastWriteTime( AxShockwaveFlash flashApp, string argsPacket )
		{
			string resultMessage 	= "";
			bool success 			= true;
			Hashtable argsObject	= (Hashtable)wddxDeserializer.Deserialize( argsPacket );
			
			try
			{
				File.SetLastWriteTime(
					(string)argsObject["path"],
					(DateTime)argsObject["writeTime"]
					);
			}
			catch( Exception e )
			{
				success = false;
				resultMessage = e.Message;
			}
			
			flashApp.SetVariable(
					"$SFData",
					"<sf><callback><id>" 
					+ (string)argsObject["callback_id"]
					+ "</id><args><arg>"
					+ wddxSerializer.Serialize( success )
					+ "</arg><arg>"
					+ wddxSerializer.Serialize( resultMessage )
					+ "</arg></args></callback></sf>"
				  );
		}
		
		/// <summary>
		/// UTC counterpart of getLastWriteTime, with the same flag-then-date-or-message reply.
		/// </summary>
		public static void getLastWriteTimeUtc( AxShockwaveFlash flashApp, string argsPacket )
		{
			bool success 			= true;
			string resultMessage 	= "";
			DateTime lastWriteTime	= new DateTime();
			Hashtable argsObject	= (Hashtable)wddxDeserializer.Deserialize( argsPacket );
			
			try {
				lastWriteTime = File.GetLastWriteTimeUtc((string)argsObject["path"]);
			}
			catch( Exception e )
			{
				success			= false;
				resultMessage	= e.Message;
			}
			
			flashApp.SetVariable(
					"$SFData",
					"<sf><callback><id>" 
					+ (string)argsObject["callback_id"]
					+ "</id><args><arg>"
					+ wddxSerializer.Serialize( success )
					+ "</arg><arg>"
					+ ((success) ? wddxSerializer.Serialize( lastWriteTime )
								 : wddxSerializer.Serialize( resultMessage ))
					+ "</arg></args></callback></sf>"
				  );
		}
		
		/// <summary>
		/// Reads the same writeTime key as setLastWriteTime, but File.SetLastWriteTimeUtc
		/// interprets the value as UTC.
		/// </summary>
		public static void setLastWriteTimeUtc( AxShockwaveFlash flashApp, string argsPacket )
		{
			string resultMessage 	= "";
			bool success 			= true;
			Hashtable argsObject	= (Hashtable)wddxDeserializer.Deserialize( argsPacket );
			
			try
			{
				File.SetLastWriteTimeUtc(
					(string)argsObject["path"],
					(DateTime)argsObject["writeTime"]
					);
			}
			catch( Exception e )
			{
				success = false;
				resultMessage = e.Message;
			}
			
			flashApp.SetVariable(
					"$SFData",
					"<sf><callback><id>" 
					+ (string)argsObject["callback_id"]
					+ "</id><args><arg>"
					+ wddxSerializer.Serialize( success )
					+ "</arg><arg>"
					+ wddxSerializer.Serialize( resultMessage )
					+ "</arg></args></callback></sf>"
				  );
		}
	}
}
