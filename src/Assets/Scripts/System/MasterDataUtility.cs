/*
 * Decodes master data strings. Decrypt base64-decodes its input and runs AES-CBC with PKCS7
 * padding through one shared RijndaelManaged that is built lazily on first use. Decompress
 * base64-decodes and expands the bytes with CLZF2. Both return the result as UTF-8 text.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

public class MasterDataUtility
{
	private static RijndaelManaged rijndael = null;

	private static void Init()
	{
		if(rijndael != null)
		{
			return;
		}
		
		// The network key is written twice in a row. Its SHA-256 hash becomes the 256-bit key, and
		// the first 16 bytes of that hash become the IV.
		string key = NetworkManager.Instance.getKeyNetwork() + NetworkManager.Instance.getKeyNetwork();
		byte[] hash = new SHA256Managed().ComputeHash(System.Text.Encoding.ASCII.GetBytes (key));
		byte[] iv = new byte[16];
		System.Array.Copy(hash, iv, iv.Length);

		rijndael = new RijndaelManaged();
		rijndael.BlockSize	= 128;
		rijndael.KeySize	= 256;
		rijndael.Padding	= PaddingMode.PKCS7;
		rijndael.Mode		= CipherMode.CBC;
		rijndael.Key		= hash;
		rijndael.IV			= iv;
	}
	
	public static string Decrypt(string crypted)
	{
		string decrypted = null;
		
		Init();
		
		byte[] bytes = System.Convert.FromBase64String(crypted);
		
		var dec = rijndael.CreateDecryptor();
		
		decrypted = Encoding.UTF8.GetString(dec.TransformFinalBlock(bytes, 0, bytes.Length));
		
		return decrypted;
	}
	
	public static string Decompress(string compressed)
	{
		string decompressed = null;

		decompressed = System.Text.Encoding.UTF8.GetString(CLZF2.Decompress(System.Convert.FromBase64String(compressed)));
		
		return decompressed;
	}
}
