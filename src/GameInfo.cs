using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Collections;
using UnityEngine;

public class GameInfo {
	Hashtable table;

    public GameInfo() {
    	table = new Hashtable();
    }

	public bool Contains (string name) {
		return table.Contains(name);
	}

	public void SetInt(string name, int value) {
		table[name] = value;
	}

	public int GetInt(string name) {
		if (table.Contains(name)) {
			return (int)table[name];
		}
		return 0;
	}

	public void SetBool(string name, bool value) {
		table[name] = value;
	}
	
	public bool GetBool(string name) {
		if (table.Contains(name)) {
			return (bool)table[name];
		}
		return false;
    }

	public void SetStrings(string name, string[] values) {
		table[name] = values;
	}
	
	public string[] GetStrings(string name) {
		if (table.Contains(name)) {
			return table[name] as string[];
		}
		return null;
    }

    public void SetFloat(string name, float value) {
        table[name] = value;
    }

    public float GetFloat(string name) {
        if (table.Contains(name)) {
            return (float)table[name];
        }
        return 0;
    }

	public void Save() {
		#if !LIGHT
		FileStream file = File.Create(Application.persistentDataPath + "/gameinfo.dat");
		BinaryFormatter bf = new BinaryFormatter();
		bf.Serialize(file, table);
		file.Close();
		#endif
    }

	public void Load() {
		#if !LIGHT
		if (File.Exists(Application.persistentDataPath + "/gameinfo.dat")) {
			FileStream file = File.Open(Application.persistentDataPath + "/gameinfo.dat", FileMode.Open);
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new GameInfoBinder();
			try {
				table = bf.Deserialize(file) as Hashtable;
			} catch (SerializationException) {
				// An unreadable save is left for the next Save to replace, and the game starts afresh.
			} finally {
				file.Close();
			}
		}
        #endif
	}

	// Only the types that the game info table stores may be read back.
	sealed class GameInfoBinder : SerializationBinder {
		static readonly Type[] allowedTypes = {
			typeof(Hashtable), typeof(object), typeof(object[]), typeof(string), typeof(string[]),
			typeof(int), typeof(bool), typeof(float)
		};

		public override Type BindToType(string assemblyName, string typeName) {
			foreach (Type type in allowedTypes) {
				if (type.FullName == typeName) {
					return type;
				}
			}
			throw new SerializationException("Unexpected type in game info: " + typeName);
		}
	}
}
