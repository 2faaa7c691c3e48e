using System.Collections.Generic;

/// <summary>
/// The game's texts in the language of CFG.PUBLISH.language, one table per kind. Bind reads
/// Resources "Text/Text_eng" or "Text/Text_kor": a line holds the table name, a tab, the key, a
/// tab and the text, where "\n" in a text stands for a newline.
/// </summary>
public static class TEXT
{
	public class Table
	{
		Dictionary<string, string> m_texts = new Dictionary<string, string>();

		/// <summary>
		/// The text of key, or null when the table has no such key.
		/// </summary>
		public string this[string key]
		{
			get
			{
				string text = null;
				if (!string.IsNullOrEmpty(key))
					m_texts.TryGetValue(key, out text);
				return text;
			}
		}

		public bool IsContain(string key)
		{
			return !string.IsNullOrEmpty(key) && m_texts.ContainsKey(key);
		}

		public void Set(string key, string text)
		{
			m_texts[key] = text;
		}
	}

	public static Table Label = new Table();
	public static Table Word = new Table();
	public static Table Message = new Table();
	public static Table Comment = new Table();
	public static Table Weapon = new Table();
	public static Table WeaponAddon = new Table();
	public static Table Drone = new Table();
	public static Table Booster = new Table();

	/// <summary>
	/// Replaces every table with the texts of the current language.
	/// </summary>
	public static void Bind()
	{
		Dictionary<string, Table> tables = new Dictionary<string, Table>();
		tables["Label"] = Label = new Table();
		tables["Word"] = Word = new Table();
		tables["Message"] = Message = new Table();
		tables["Comment"] = Comment = new Table();
		tables["Weapon"] = Weapon = new Table();
		tables["WeaponAddon"] = WeaponAddon = new Table();
		tables["Drone"] = Drone = new Table();
		tables["Booster"] = Booster = new Table();

		string[] lines = MANAGER.GetTableString("Text/Text_" + CFG.PUBLISH.language).Split('\n');
		for (int i = 0; i < lines.Length; i++)
		{
			string[] cells = lines[i].TrimEnd('\r').Split('\t');
			if (cells.Length == 3 && tables.ContainsKey(cells[0]))
				tables[cells[0]].Set(cells[1], cells[2].Replace("\\n", "\n"));
		}
	}
}
