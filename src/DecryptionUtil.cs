/*
 * Converts a string to and from uppercase hex text of its DES ciphertext, using the bytes of the
 * one static key as both DES key and IV, so Encryption and Decryption reverse each other.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;


#pragma warning disable 282

public class DecryptionUtil
{

	static string skey = "CHANGEME";


	public static string GetKey()
	{
		return skey;
	}

	/// <summary>
	/// hex解密
	/// </summary>
	public static string Decryption(string pToDecrypt)
	{
		DESCryptoServiceProvider des = new DESCryptoServiceProvider();
		// Each pair of hex digits becomes one byte, so "0A" gives 10; an odd trailing digit is
		// dropped by the integer halving.
		byte[] bytes = new byte[pToDecrypt.Length / 2];
		for (int x = 0; x < pToDecrypt.Length / 2; x++)
		{
			int i = (Convert.ToInt32(pToDecrypt.Substring(x * 2, 2), 16));
			bytes[x] = (byte)i;
		}
		// DES needs an 8-byte key and IV, so skey must encode to exactly 8 ASCII bytes.
		des.Key = ASCIIEncoding.ASCII.GetBytes(skey);
		des.IV = ASCIIEncoding.ASCII.GetBytes(skey);
		MemoryStream ms = new MemoryStream();
		CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
		cs.Write(bytes, 0, bytes.Length);
		cs.FlushFinalBlock();
		// Encoding.Default must match the encoding used in Encryption, or non-ASCII text will not
		// round-trip.
		return System.Text.Encoding.Default.GetString(ms.ToArray());
	}

	/// <summary>
	/// hex加密
	/// </summary>
	public static string Encryption(string pToEncrypt)
	{
		DESCryptoServiceProvider des = new DESCryptoServiceProvider();
		byte[] inputByteArray = Encoding.Default.GetBytes(pToEncrypt);
		des.Key = ASCIIEncoding.ASCII.GetBytes(skey);
		des.IV = ASCIIEncoding.ASCII.GetBytes(skey);
		MemoryStream ms = new MemoryStream();
		CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
		cs.Write(inputByteArray, 0, inputByteArray.Length);
		cs.FlushFinalBlock();
		StringBuilder ret = new StringBuilder();
		foreach (byte b in ms.ToArray())
		{
			ret.AppendFormat("{0:X2}", b);
		}

		return ret.ToString();
	}
}

#pragma warning restore 282
