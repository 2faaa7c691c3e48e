// Stand-in for the Android Native plug-in's Google Play saved games: GooglePlaySavedGamesManager, GooglePlayResult,
// GP_SpanshotLoadResult, GP_Snapshot, GP_SnapshotMeta, GP_SnapshotConflict. Each snapshot is a file
// <title>.snapshot in a folder under Application.persistentDataPath (description, played time, then the bytes);
// its modification time is the file's. The results come in the next frame (see SA_Singleton).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GooglePlaySavedGamesManager : SA_Singleton<GooglePlaySavedGamesManager>
{
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveResult = delegate { };
	public static event Action<GooglePlayResult> ActionAvailableGameSavesLoaded = delegate { };
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded = delegate { };
	public static event Action ActionNewGameSaveRequest = delegate { };
	public static event Action<GP_SnapshotConflict> ActionConflict = delegate { };

	List<GP_SnapshotMeta> m_available = new List<GP_SnapshotMeta>();

	/// <summary>The snapshots found by the last LoadAvailableSavedGames, newest first.</summary>
	public List<GP_SnapshotMeta> AvailableGameSaves { get { return m_available; } }

	/// <summary>Stores the snapshot (a snapshot of the same name is replaced). The cover image is not kept.</summary>
	public void CreateNewSnapshot(string name, string description, Texture2D coverImage, byte[] data, long playedTime)
	{
		Debug.Log("[SavedGames] CreateNewSnapshot " + name + " (" + description + ", " + data.Length + " bytes, played " + playedTime + ")");
		GP_Snapshot snapshot = Write(name, description, data, playedTime);
		Later(delegate {
			ActionGameSaveResult(new GP_SpanshotLoadResult(true, "Snapshot saved: " + name, snapshot));
		});
	}

	public void LoadAvailableSavedGames()
	{
		Debug.Log("[SavedGames] LoadAvailableSavedGames");
		Later(delegate {
			m_available.Clear();
			if (Directory.Exists(Folder))
			{
				foreach (string file in Directory.GetFiles(Folder, "*.snapshot"))
					m_available.Add(Read(file).meta);
			}
			m_available.Sort((a, b) => b.LastModifiedTimestamp.CompareTo(a.LastModifiedTimestamp));
			ActionAvailableGameSavesLoaded(new GooglePlayResult(true, m_available.Count + " saved games"));
		});
	}

	public void LoadSpanshotByName(string name)
	{
		Debug.Log("[SavedGames] LoadSpanshotByName " + name);
		Later(delegate {
			string file = FileOf(name);
			if (File.Exists(file))
				ActionGameSaveLoaded(new GP_SpanshotLoadResult(true, "Snapshot loaded: " + name, Read(file)));
			else
				ActionGameSaveLoaded(new GP_SpanshotLoadResult(false, "No snapshot named " + name, null));
		});
	}

	static string Folder
	{
		get { return Path.Combine(Application.persistentDataPath, "PlayGames", "Snapshots"); }
	}

	static string FileOf(string name)
	{
		return Path.Combine(Folder, name + ".snapshot");
	}

	internal static GP_Snapshot Write(string name, string description, byte[] data, long playedTime)
	{
		Directory.CreateDirectory(Folder);
		using (BinaryWriter writer = new BinaryWriter(File.Create(FileOf(name))))
		{
			writer.Write(description);
			writer.Write(playedTime);
			writer.Write(data.Length);
			writer.Write(data);
		}
		return Read(FileOf(name));
	}

	static GP_Snapshot Read(string file)
	{
		GP_SnapshotMeta meta = new GP_SnapshotMeta();
		byte[] bytes;
		using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
		{
			meta.Title = Path.GetFileNameWithoutExtension(file);
			meta.Description = reader.ReadString();
			meta.TotalPlayedTime = reader.ReadInt64();
			bytes = reader.ReadBytes(reader.ReadInt32());
		}
		meta.LastModifiedTimestamp = new DateTimeOffset(File.GetLastWriteTimeUtc(file)).ToUnixTimeMilliseconds();
		return new GP_Snapshot(meta, bytes);
	}
}

public class GooglePlayResult
{
	public readonly bool isSuccess;
	public readonly string message;

	public GooglePlayResult(bool isSuccess, string message)
	{
		this.isSuccess = isSuccess;
		this.message = message;
	}
}

public class GP_SpanshotLoadResult : GooglePlayResult
{
	/// <summary>The snapshot saved or loaded; null when it failed.</summary>
	public readonly GP_Snapshot Snapshot;

	public GP_SpanshotLoadResult(bool isSuccess, string message, GP_Snapshot snapshot) : base(isSuccess, message)
	{
		Snapshot = snapshot;
	}
}

public class GP_Snapshot
{
	public readonly GP_SnapshotMeta meta;
	public readonly byte[] bytes;

	public GP_Snapshot(GP_SnapshotMeta meta, byte[] bytes)
	{
		this.meta = meta;
		this.bytes = bytes;
	}
}

public class GP_SnapshotMeta
{
	public string Title;
	public string Description;
	/// <summary>Milliseconds since 1970 (UTC).</summary>
	public long LastModifiedTimestamp;
	public long TotalPlayedTime;
}

/// <summary>Two versions of one snapshot; Resolve stores the chosen one. (One local store never conflicts.)</summary>
public class GP_SnapshotConflict
{
	public readonly GP_Snapshot Snapshot;
	public readonly GP_Snapshot ConflictingSnapshot;

	public GP_SnapshotConflict(GP_Snapshot snapshot, GP_Snapshot conflictingSnapshot)
	{
		Snapshot = snapshot;
		ConflictingSnapshot = conflictingSnapshot;
	}

	public void Resolve(GP_Snapshot snapshot)
	{
		GooglePlaySavedGamesManager.Write(snapshot.meta.Title, snapshot.meta.Description, snapshot.bytes, snapshot.meta.TotalPlayedTime);
	}
}
