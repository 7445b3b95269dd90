using UnityEngine;
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The store the game shares. Each value is written as invariant text, AES-encrypted under a key
/// hashed from the device identifier, and kept as base64 in a DataStore: a random IV followed by
/// the cipher bytes.
/// </summary>
public class EncryptedDataStore : IDataStore {
	private const int IV_LENGTH = 16;
	private static IDataStore instance;
	private DataStore dataStore = new DataStore();
	private byte[] key;

	public static IDataStore Instance() {
		if (instance == null) {
			instance = new EncryptedDataStore();
		}
		return instance;
	}

	private EncryptedDataStore() {
		using (SHA256 sha256 = SHA256.Create()) {
			key = sha256.ComputeHash(Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier));
		}
	}

	public void SetPlayerOption<T>(string option, T value) {
		dataStore.SetPlayerOption(option, Encrypt(Convert.ToString(value, CultureInfo.InvariantCulture)));
	}

	/// <summary>
	/// Read by T, so a null string default still reads a string. A missing key gives 0, 0f or "".
	/// </summary>
	public T GetPlayerOption<T>(string option, T defaultValue) {
		string stored = dataStore.GetPlayerOption(option, string.Empty);
		string text = stored == string.Empty ? string.Empty : Decrypt(stored);
		if (typeof(T) == typeof(string)) {
			return (T)(object)text;
		} else if (typeof(T) == typeof(int)) {
			return (T)(object)(text == string.Empty ? 0 : int.Parse(text, CultureInfo.InvariantCulture));
		} else if (typeof(T) == typeof(float)) {
			return (T)(object)(text == string.Empty ? 0f : float.Parse(text, CultureInfo.InvariantCulture));
		}
		return defaultValue;
	}

	public void ForceWrite() {
		dataStore.ForceWrite();
	}

	private string Encrypt(string text) {
		using (Aes aes = Aes.Create()) {
			aes.Key = key;
			aes.GenerateIV();
			byte[] plain = Encoding.UTF8.GetBytes(text);
			byte[] cipher;
			using (ICryptoTransform encryptor = aes.CreateEncryptor()) {
				cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
			}
			byte[] data = new byte[IV_LENGTH + cipher.Length];
			Buffer.BlockCopy(aes.IV, 0, data, 0, IV_LENGTH);
			Buffer.BlockCopy(cipher, 0, data, IV_LENGTH, cipher.Length);
			return Convert.ToBase64String(data);
		}
	}

	private string Decrypt(string stored) {
		byte[] data = Convert.FromBase64String(stored);
		byte[] iv = new byte[IV_LENGTH];
		Buffer.BlockCopy(data, 0, iv, 0, IV_LENGTH);
		using (Aes aes = Aes.Create())
		using (ICryptoTransform decryptor = aes.CreateDecryptor(key, iv)) {
			return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, IV_LENGTH, data.Length - IV_LENGTH));
		}
	}
}
