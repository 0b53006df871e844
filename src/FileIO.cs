using UnityEngine;
using UnityScript.Lang;

// Reads and writes the level files under Application.dataPath. Folder and file names are matched
// without regard to case ("/Levels/Level01.txt" finds levels/level01.txt), as on the systems the
// game was made on; a name that exists exactly is used as it is.
[System.Serializable] public class FileIO : MonoBehaviour {

	//================================================
	// Reads Application.dataPath + folder + name. With split, an Array of the lines before the
	// "finish" line (or all lines when there is none), each line an Array of its comma-separated
	// fields as strings: the shape LevelBuilder's web branch builds. A line's ending "\r" is
	// dropped. No file gives an empty Array. Without split, the whole text ("" when no file).
	public static object LoadTextFile(string name, string folder, bool split){
		string path = FindPath(Application.dataPath + folder + name);
		string text = null;
		try {
			if (System.IO.File.Exists(path)) text = System.IO.File.ReadAllText(path);
		}catch (System.IO.IOException){
			text = null;
		}catch (System.UnauthorizedAccessException){
			text = null;
		}
		if (!split) return text == null ? string.Empty : text;
		
		Array lines = new Array();
		if (text == null) return lines;
		string[] all = text.Split('\n');
		for (int i = 0; i < all.Length; i++){
			string line = all[i].TrimEnd('\r');
			if (line == "finish") break;
			// The newline that ends the last line leaves an empty piece; it is not a line.
			if (i == all.Length - 1 && line.Length == 0) break;
			Array fields = line.Split(',');
			lines.Push(fields);
		}
		return lines;
	}

	//================================================
	// Writes text to Application.dataPath + folder + name, replacing the file. A folder or file
	// that exists under another case is the one written; a missing folder is made as named.
	public static void SaveTextFile(string name, string folder, string text){
		string dir = FindPath(Application.dataPath + folder);
		if (dir.Length > 0 && !System.IO.Directory.Exists(dir)) System.IO.Directory.CreateDirectory(dir);
		string path = FindPath(Join(dir, name));
		System.IO.File.WriteAllText(path, text == null ? string.Empty : text, new System.Text.UTF8Encoding(false));
	}

	//================================================
	// The path with each part that does not exist as written replaced by an entry of its folder
	// that has the same name in another case (the first in ordinal order when several do). Parts
	// with no match, and all parts after them, stay as written.
	private static string FindPath(string path){
		string full = path.Replace('\\', '/');
		string current = string.Empty;
		string rest = full;
		if (full.StartsWith("/")){
			current = "/";
			rest = full.Substring(1);
		}else if (full.Length >= 2 && full[1] == ':'){
			current = full.Substring(0, 2) + "/";
			rest = full.Substring(2).TrimStart('/');
		}
		foreach (string part in rest.Split('/')){
			if (part.Length == 0) continue;
			string next = Join(current, part);
			if (part != "." && part != ".." && !System.IO.File.Exists(next) && !System.IO.Directory.Exists(next)){
				string folder = current.Length == 0 ? "." : current;
				if (System.IO.Directory.Exists(folder)){
					string match = null;
					foreach (string entry in System.IO.Directory.GetFileSystemEntries(folder)){
						string entryName = System.IO.Path.GetFileName(entry);
						if (string.Equals(entryName, part, System.StringComparison.OrdinalIgnoreCase)){
							if (match == null || string.CompareOrdinal(entryName, match) < 0) match = entryName;
						}
					}
					if (match != null) next = Join(current, match);
				}
			}
			current = next;
		}
		return current;
	}

	//================================================
	private static string Join(string folder, string part){
		if (folder.Length == 0) return part;
		return folder.EndsWith("/") ? folder + part : folder + "/" + part;
	}
}
