// Replacement for the Mueller.Wddx library, which no package registry serves: the WDDX 1.0 packets
// (null, boolean, number, string, dateTime, array, struct) that sfFile reads and writes.
using System;
using System.Collections;
using System.Globalization;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace Mueller.Wddx
{
	public class WddxSerializer
	{
		public string Serialize( object obj )
		{
			StringBuilder packet = new StringBuilder( "<wddxPacket version='1.0'><header/><data>" );
			Write( packet, obj );
			return packet.Append( "</data></wddxPacket>" ).ToString();
		}

		private static void Write( StringBuilder packet, object obj )
		{
			if( obj == null )
			{
				packet.Append( "<null/>" );
			}
			else if( obj is bool )
			{
				packet.Append( ( (bool)obj ) ? "<boolean value='true'/>" : "<boolean value='false'/>" );
			}
			else if( obj is string )
			{
				packet.Append( "<string>" );
				//control characters, line breaks among them, travel as <char code='hh'/>
				foreach( char c in (string)obj )
				{
					packet.Append( ( c < ' ' ) ? String.Format( "<char code='{0:x2}'/>", (int)c ) : SecurityElement.Escape( c.ToString() ) );
				}
				packet.Append( "</string>" );
			}
			else if( obj is DateTime )
			{
				packet.Append( "<dateTime>" + ( (DateTime)obj ).ToString( "yyyy-M-d'T'H:m:s", CultureInfo.InvariantCulture ) + "</dateTime>" );
			}
			else if( obj is IDictionary )
			{
				packet.Append( "<struct>" );
				foreach( DictionaryEntry entry in (IDictionary)obj )
				{
					packet.Append( "<var name='" + SecurityElement.Escape( entry.Key.ToString() ) + "'>" );
					Write( packet, entry.Value );
					packet.Append( "</var>" );
				}
				packet.Append( "</struct>" );
			}
			else if( obj is ICollection )
			{
				packet.Append( "<array length='" + ( (ICollection)obj ).Count + "'>" );
				foreach( object item in (ICollection)obj )
				{
					Write( packet, item );
				}
				packet.Append( "</array>" );
			}
			else
			{
				packet.Append( "<number>" + Convert.ToString( obj, CultureInfo.InvariantCulture ) + "</number>" );
			}
		}
	}

	public class WddxDeserializer
	{
		public object Deserialize( string packet )
		{
			XmlDocument document = new XmlDocument();
			document.PreserveWhitespace = true;
			document.LoadXml( packet );
			return Read( (XmlElement)document.SelectSingleNode( "/wddxPacket/data/*" ) );
		}

		private static object Read( XmlElement element )
		{
			switch( element.Name )
			{
				case "null":
					return null;

				case "boolean":
					return element.GetAttribute( "value" ) == "true";

				case "number":
					double number = Double.Parse( element.InnerText, CultureInfo.InvariantCulture );
					//a whole number is an int, so that it unboxes as one
					if( number == Math.Floor( number ) && number >= Int32.MinValue && number <= Int32.MaxValue )
					{
						return (int)number;
					}
					return number;

				case "string":
					StringBuilder text = new StringBuilder();
					foreach( XmlNode node in element.ChildNodes )
					{
						text.Append( ( node is XmlElement ) ? ( (char)Convert.ToInt32( ( (XmlElement)node ).GetAttribute( "code" ), 16 ) ).ToString() : node.Value );
					}
					return text.ToString();

				case "dateTime":
					Match time = Regex.Match( element.InnerText, @"(\d+)-(\d+)-(\d+)T(\d+):(\d+):(\d+)(([+-])(\d+):(\d+))?" );
					int[] digits = new int[11];
					for( int i = 1; i <= 10; i++ )
					{
						Int32.TryParse( time.Groups[i].Value, out digits[i] );
					}
					DateTime dateTime = new DateTime( digits[1], digits[2], digits[3], digits[4], digits[5], digits[6] );
					if( !time.Groups[7].Success )
					{
						return dateTime;
					}
					TimeSpan offset = new TimeSpan( digits[9], digits[10], 0 );
					return new DateTimeOffset( dateTime, ( time.Groups[8].Value == "-" ) ? -offset : offset ).LocalDateTime;

				case "array":
					ArrayList array = new ArrayList();
					foreach( XmlElement item in element.SelectNodes( "*" ) )
					{
						array.Add( Read( item ) );
					}
					return array;

				case "struct":
					Hashtable table = new Hashtable();
					foreach( XmlElement var in element.SelectNodes( "var" ) )
					{
						table[var.GetAttribute( "name" )] = Read( (XmlElement)var.SelectSingleNode( "*" ) );
					}
					return table;
			}
			throw new FormatException( "not a WDDX value: " + element.Name );
		}
	}
}
