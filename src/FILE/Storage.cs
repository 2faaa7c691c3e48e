/*
 * Stores string and int values by key in two dictionaries and saves them as an encrypted file.
 * Save serializes both tables into m_stream, encrypts the bytes with AES, and writes a 4-byte
 * length followed by the ciphertext under Application.persistentDataPath. Load reads the length
 * and ciphertext back and decrypts them; LoadFromBuffer then parses the result, replacing both
 * tables. Any exception inside Load makes it return false.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace FILE
{
	public class Storage
	{
		/// <summary>
		/// GetNumber returns this for a missing key, so callers can tell absence from a stored 0; a
		/// stored value equal to it reads the same as absent.
		/// </summary>
		public const int NULL_NUMBER = -314134321;

		/// <summary>
		/// Shared instance, used only by Test.
		/// </summary>
		static private Storage Inst = new Storage();

		/// <summary>
		/// Unencrypted serialized bytes from the last Save or load; GetData returns them.
		/// </summary>
		private byte[] 								m_buffer = null;
		private Dictionary<string, string> 	 		strings = new Dictionary<string, string>();
		private Dictionary<string, int> 			numbers = new Dictionary<string, int>();

		private MemoryStream						m_stream = new MemoryStream();
		private int 								length_size = 4;
		/// <summary>
		/// Static scratch space for reading 4-byte integers, shared by every Storage instance.
		/// </summary>
		static private byte[] 						m_bytes_number = new byte[4];

		public byte[] GetData()
		{
			return m_buffer;
		}

		////////// String/Int: get/set
		public void SetString(string key, string value)
		{
			// Adds or overwrites the entry; a null key throws from the dictionary.
			if (strings.ContainsKey(key))
			{
				strings[key] = value;
			}
			else
			{
				strings.Add(key, value);
			}
		}

		public void SetNumber(string key, int value)
		{
			if (numbers.ContainsKey(key))
			{
				numbers[key] = value;
			}
			else
			{
				numbers.Add(key, value);
			}
		}

		public string GetString(string key)
		{
			if (strings.ContainsKey(key))
			{
				return strings[key];
			}
			return null;
		}

		public int GetNumber(string key)
		{
			if (numbers.ContainsKey(key))
			{
				return numbers[key];
			}
			return NULL_NUMBER;
		}
		////////// String/Int: get/set

		//////////  IO Processing Unit
		#region IO

		private void BindToStream()
		{
			// A fresh stream stops bytes from an earlier Save carrying over. For example, strings
			// {"a":"b"} and numbers {"n":7} serialize to 4+6+6+4+6+4 = 30 bytes.
			m_stream.Dispose();
			m_stream = new MemoryStream();
			
			WriteInt(strings.Count);
			foreach (KeyValuePair<string, string> pair in strings)
			{
				WriteString(pair.Key);
				WriteString(pair.Value);
			}
			
			WriteInt(numbers.Count);
			foreach (KeyValuePair<string, int> pair in numbers)
			{
				WriteString(pair.Key);
				WriteInt(pair.Value);
			}
		}

		private void BindFromStream()
		{
			// Both tables are cleared first, so a parse that throws leaves only the entries read
			// before the failure. A repeated key in the data throws from Add.
			strings.Clear();
			numbers.Clear();
			
			int count = ReadInt();
			for (int i = 0; i < count; ++i)
			{
				string key = ReadString();
				string val = ReadString();
				strings.Add(key, val);
			}

			count = ReadInt();
			for (int i = 0; i < count; ++i)
			{
				string key = ReadString();
				int val = ReadInt();
				numbers.Add(key, val);
			}
			m_stream.Dispose();
		}

		public void Save(string file_name)
		{
			BindToStream();
			
			// m_buffer keeps the plain bytes; only the file copy is encrypted.
			m_buffer = m_stream.ToArray();

			string password = "PASSWORD_PLACEHOLDER";
			string salt = "SALT_PLACEHOLDER";
			byte[] encrypted_buffer = EncryptBuffer(m_buffer, password, salt);
			// The ciphertext length goes first as a 4-byte int, so Load knows how many bytes to
			// read.
			byte[] temp = System.BitConverter.GetBytes(encrypted_buffer.Length);

			string save_path = Application.persistentDataPath + "/" + file_name;
			// FileMode.Create replaces any existing file.
			using (FileStream stream = new FileStream(save_path, FileMode.Create, FileAccess.Write))
			{
				stream.Write(temp, 0, temp.Length);
				stream.Write(encrypted_buffer, 0, encrypted_buffer.Length);
			}
		}

		public bool Load(string file_name)
		{
			string save_path = Application.persistentDataPath + "/" + file_name;
			try
			{
				// A missing file returns false and leaves the current data untouched.
				if (System.IO.File.Exists(save_path))
				{
					byte[] encrypted_buffer;
					using (FileStream stream = new FileStream(save_path, FileMode.Open, FileAccess.Read))
					{
						byte[] temp = new byte[4];
						stream.Read(temp, 0, 4);
						int length = System.BitConverter.ToInt32(temp, 0);
						encrypted_buffer = new byte[length];
						stream.Read(encrypted_buffer, 0, length);
					}

					string password = "PASSWORD_PLACEHOLDER";
					string salt = "SALT_PLACEHOLDER";
					encrypted_buffer = DecryptBuffer(encrypted_buffer, password, salt);
					
					return LoadFromBuffer(encrypted_buffer);
				}
				return false;
			}
			catch (System.Exception)
			{
			}
			return false;
		}

		/// <summary>
		/// Takes plain serialized bytes, such as those from GetData, not the encrypted file
		/// contents. If parsing throws, it logs and returns false.
		/// </summary>
		public bool LoadFromBuffer(byte[] load_buffer)
		{
			try
			{
				m_buffer = load_buffer;

				Debug.Log("============= Load. m_buffer.length : " + m_buffer.Length);
				m_stream = new MemoryStream(m_buffer);

				BindFromStream();
				return true;
			}
			catch (System.Exception e)
			{
				Debug.Log("=== Load Error : " + e.Message);
			}
			return false;
		}
		
		/// <summary>
		/// Copies the raw UTF-16 code units, two bytes per char in machine byte order, without any
		/// Encoding object.
		/// </summary>
		private static byte[] GetBytes(string str)
		{
			byte[] bytes = new byte[str.Length * 2];
			System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
			return bytes;
		}
		
		/// <summary>
		/// Reverses GetBytes.
		/// </summary>
		private static string GetString(byte[] bytes)
		{
			char[] chars = new char[bytes.Length / 2];
			System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
			return new string(chars);
		}
		
		/// <summary>
		/// The prefix is a byte count, not a char count: "key" writes 6, then 6 bytes.
		/// </summary>
		private void WriteString(string write_string)
		{
			int size = write_string.Length * 2;
			byte[] size_b = System.BitConverter.GetBytes(size);
			
			byte[] string_b = GetBytes(write_string);
			
			m_stream.Write(size_b, 0, length_size);
			m_stream.Write(string_b, 0, size);
		}
		
		private void WriteInt(int value)
		{
			byte[] value_b = System.BitConverter.GetBytes(value);
			
			m_stream.Write(value_b, 0, 4);
		}

		/// <summary>
		/// Reads the byte count that WriteString wrote, then that many bytes, and rebuilds the
		/// string.
		/// </summary>
		private string ReadString()
		{
			m_stream.Read(m_bytes_number, 0, length_size);
			int size = System.BitConverter.ToInt32(m_bytes_number, 0);
			
			byte[] temp = new byte[size];
			m_stream.Read(temp, 0, size);
			
			return GetString(temp);
		}
		
		private int ReadInt()
		{
			m_stream.Read(m_bytes_number, 0, 4);
			return System.BitConverter.ToInt32(m_bytes_number, 0);
		}
		#endregion
		////////// IO Processing Unit

		public void PrintLog()
		{
			Debug.Log("Strings =====");
			foreach (KeyValuePair<string, string> pair in strings)
			{
				string str = string.Format("[{0}] = {1}", pair.Key, pair.Value);
				Debug.Log(str);
			}
			
			Debug.Log("Numbers =====");
			foreach (KeyValuePair<string, int> pair in numbers)
			{
				string str = string.Format("[{0}] = {1}", pair.Key, pair.Value);
				Debug.Log(str);
			}
		}

		/// <summary>
		/// Key and IV both come from one PBKDF2 derivation: the first 32 bytes become the AES-256
		/// key and the next 16 the IV. The same password and salt therefore give the same pair in
		/// both directions. FlushFinalBlock writes the final padded block before the bytes are
		/// taken.
		/// </summary>
		private static byte[] EncryptBuffer(byte[] source_buffer, string password, string salt) 
		{ 
			RijndaelManaged aes = new RijndaelManaged(); 
			byte[] salt_byte = Encoding.ASCII.GetBytes(salt); 
			Rfc2898DeriveBytes KeyDerivation = new Rfc2898DeriveBytes(password, salt_byte);
			ICryptoTransform encryptor = aes.CreateEncryptor(KeyDerivation.GetBytes(32), KeyDerivation.GetBytes(16)); 
			
			MemoryStream memStream = new MemoryStream(); 
			CryptoStream cryptStream = new CryptoStream(memStream, encryptor, CryptoStreamMode.Write);
			
			cryptStream.Write(source_buffer, 0, source_buffer.Length);
			cryptStream.FlushFinalBlock();
			
			byte[] result = memStream.ToArray(); 
			memStream.Close();
			cryptStream.Close(); 
			return result; 
		}
		
		/// <summary>
		/// Needs the same password and salt as EncryptBuffer so it derives the same key and IV.
		/// </summary>
		private static byte[] DecryptBuffer(byte[] encrypted_buffer, string password, string salt) 
		{
			RijndaelManaged aes = new RijndaelManaged(); 
			byte[] salt_byte = Encoding.ASCII.GetBytes(salt); 
			Rfc2898DeriveBytes KeyDerivation = new Rfc2898DeriveBytes(password, salt_byte);
			ICryptoTransform decryptor = aes.CreateDecryptor(KeyDerivation.GetBytes(32), KeyDerivation.GetBytes(16)); 
			
			MemoryStream memStream = new MemoryStream(encrypted_buffer); 
			CryptoStream cryptStream = new CryptoStream(memStream, decryptor, CryptoStreamMode.Read);
			
			// Sized to the ciphertext, which is at least as long as the plaintext. Bytes past the
			// decrypted data stay zero, and BindFromStream stops after its counted entries before
			// it reaches them.
			byte[] result = new byte[encrypted_buffer.Length]; 
			// Read may return less than asked for, so read until the stream is done.
			for (int read = 0, count = 1; count > 0; read += count)
				count = cryptStream.Read(result, read, result.Length - read);

			memStream.Close();
			cryptStream.Close(); 
			
			return result; 
		}

		/// <summary>
		/// Uses the file "test". When it saves, it writes 5 strings and 10 numbers, with
		/// Number_key0 to Number_key9 holding 0 to 900 in steps of 100.
		/// </summary>
		public static void Test()
		{
			string file_name = "test";
			
			bool success = Inst.Load(file_name);
			if (success) // Load 성공은 보유한 데이터로 Print
			{
				Inst.PrintLog ();
			}
			else // Load 실패는 데이터를 셋팅하여 Save
			{
				for (int i = 0; i < 5; i++)
				{
					Inst.SetString("String_key" + i, "Test_value");
				}
				for (int i = 0; i < 10; i++)
				{
					Inst.SetNumber("Number_key" + i, i * 100);
				}
				Inst.Save(file_name);
			}
		}
	}
}
