/*
 * Gives a type T helpers that turn T into XML text and back through XmlSerializer and in-memory
 * string readers and writers.
 */
#region using directives

using System;
using System.IO;

using System.Xml.Serialization;

#endregion

public abstract class Serializable<T> {
	public static T Deserialize(string xml) {
		TextReader reader = new StringReader( xml );
		XmlSerializer s = new XmlSerializer( typeof(T) );
		T ret = (T)s.Deserialize(reader);
		reader.Close();
		return ret;
	}

	public static string Serialize(T thisObject) {
		return Serialize( thisObject, new XmlSerializer( typeof(T) ) );
	}

	/// <summary>
	/// Same as Serialize(T), with a serializer the caller keeps and reuses.
	/// </summary>
	public static string Serialize(T thisObject, XmlSerializer s) {
		TextWriter writer = new StringWriter();
		s.Serialize( writer, thisObject );
		writer.Close();
		// StringWriter keeps its text after Close, so reading it afterwards still works.
		return writer.ToString();
	}

	public static T FromXML(string xml) {
		return Deserialize( xml );
	}

	public string ToXML() {
		// Casting through object only succeeds when T is the deriving class itself, else it
		// throws.
		return Serialize( (T)(object)this );
	}

	public string ToXML(XmlSerializer serializer) {
		return Serialize( (T)(object)this, serializer );
	}
}
