/*
 * Writes objects as JsonUtility JSON, encoded to UTF-8 and then to Base64, and reverses both steps
 * when reading. Any read failure, such as a missing file or text that is not valid Base64, is
 * logged and yields default(T).
 */
using System.IO;
using System.Text;
using SaveGameFree.Serializers;
using UnityEngine;

namespace SaveGameFree.Serializers {
	public class JsonSerializer : ISerializer {
		public void Serialize (object obj, string filePath) {
			string jsonString = JsonUtility.ToJson (obj);
			try {
				var bytes = Encoding.UTF8.GetBytes (jsonString);
				jsonString = System.Convert.ToBase64String (bytes);
				File.WriteAllText (filePath, jsonString);
			} catch (System.Exception e) {
				Debug.LogException (e);
			}
		}

		public T Deserialize<T> (string filePath) {
			T data = default (T);
			try {
				string fileText = File.ReadAllText (filePath);
				var bytes = System.Convert.FromBase64String (fileText);
				fileText = Encoding.UTF8.GetString (bytes);
				data = JsonUtility.FromJson<T> (fileText);
			} catch (System.Exception e) {
				Debug.LogException (e);
			}
			return data;
		}
	}
}
