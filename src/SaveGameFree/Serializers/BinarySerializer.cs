/*
 * Saves and loads an object graph with BinaryFormatter and restricts which types may be created
 * during a load. Deserialize installs a RestrictedBinder built for T, so every type named in the
 * stream must pass IsAllowed. Any other type throws; the exception is caught and logged, and
 * default(T) is returned.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using SaveGameFree.Serializers;
using UnityEngine;

namespace SaveGameFree.Serializers {
	public class BinarySerializer : ISerializer {
		public void Serialize (object obj, string filePath) {
			// File.Create truncates an existing file. It runs outside the try, so a failure to
			// open the file reaches the caller instead of being logged.
			FileStream fileStream = File.Create (filePath);
			try {
				BinaryFormatter formatter = new BinaryFormatter ();
				formatter.Serialize (fileStream, obj);
			} catch (System.Exception e) {
				Debug.LogException (e);
			}
			fileStream.Close ();
		}

		public T Deserialize<T> (string filePath) {
			FileStream fileStream = File.OpenRead (filePath);
			T data = default (T);
			try {
				BinaryFormatter formatter = new BinaryFormatter ();
				formatter.Binder = new RestrictedBinder (typeof (T));
				data = (T)formatter.Deserialize (fileStream);
			} catch (System.Exception e) {
				Debug.LogException (e);
			}
			fileStream.Close ();
			return data;
		}

		private sealed class RestrictedBinder : SerializationBinder {
			private readonly Type rootType;

			public RestrictedBinder (Type rootType) {
				this.rootType = rootType;
			}

			public override Type BindToType (string assemblyName, string typeName) {
				Type type = Type.GetType (typeName + ", " + assemblyName);
				if (type == null || !IsAllowed (type)) {
					throw new SerializationException ("Type not allowed: " + typeName);
				}
				return type;
			}

			private bool IsAllowed (Type type) {
				// An array is judged by its element type: for example, KeyItem[] passes exactly
				// when KeyItem does.
				if (type.IsArray) {
					return IsAllowed (type.GetElementType ());
				}
				if (type.IsPrimitive || type.IsEnum || type == typeof (string) || type == typeof (decimal) || type == typeof (DateTime)) {
					return true;
				}
				// Delegates are rejected before the assembly check, so a delegate type declared in
				// T's own assembly still fails.
				if (typeof (Delegate).IsAssignableFrom (type)) {
					return false;
				}
				Assembly coreAssembly = typeof (object).Assembly;
				// This accepts T and any type sharing T's assembly, unless that assembly is the
				// core library, since that would admit all of System.
				if (type == rootType || (type.Assembly == rootType.Assembly && type.Assembly != coreAssembly)) {
					return true;
				}
				// A Dictionary serializes its comparer, which is why the comparer generics are
				// allowed. Each type argument must also pass: Dictionary<string,int> passes, but
				// Dictionary<string,object> fails because object is not primitive and comes from
				// the core assembly.
				if (type.IsGenericType && type.Assembly == coreAssembly && type.Namespace == "System.Collections.Generic") {
					string name = type.GetGenericTypeDefinition ().Name;
					if (name == "List`1" || name == "Dictionary`2" || name == "KeyValuePair`2" || name.EndsWith ("EqualityComparer`1")) {
						foreach (Type argument in type.GetGenericArguments ()) {
							if (!IsAllowed (argument)) {
								return false;
							}
						}
						return true;
					}
				}
				return false;
			}
		}
	}
}
