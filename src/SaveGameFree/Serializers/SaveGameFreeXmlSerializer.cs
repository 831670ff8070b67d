/*
 * Saves and loads objects with XmlSerializer. Writing uses the object's runtime type and reading
 * uses T. Reading goes through an XmlReader with DTDs prohibited and no resolver, so a document
 * carrying a DTD fails rather than pulling in external content. Every exception is logged, and
 * Deserialize then returns default(T).
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using SaveGameFree.Serializers;
using UnityEngine;

namespace SaveGameFree.Serializers {
	public class SaveGameFreeXmlSerializer : ISerializer {
		public void Serialize (object obj, string filePath) {
			try {
				XmlSerializer serializer = new XmlSerializer (obj.GetType ());
				using FileStream fileStream = File.Create (filePath);
				serializer.Serialize (fileStream, obj);
				fileStream.Close ();
			} catch (System.Exception e) {
				Debug.LogException (e);
			}
		}

		public T Deserialize<T> (string filePath) {
			T data = default (T);
			try {
				XmlSerializer deserializer = new XmlSerializer (typeof (T));
				using FileStream fileStream = File.OpenRead (filePath);
				XmlReaderSettings settings = new XmlReaderSettings ();
				settings.DtdProcessing = DtdProcessing.Prohibit;
				settings.XmlResolver = null;
				using XmlReader reader = XmlReader.Create (fileStream, settings);
				data = (T)deserializer.Deserialize (reader);
				reader.Close ();
				fileStream.Close ();
			} catch (System.Exception e) {
				Debug.LogException (e);
			}
			return data;
		}
	}
}
