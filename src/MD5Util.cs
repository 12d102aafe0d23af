/*
 * Produces 32-character lowercase hex MD5 digests of an ASCII string, a file's contents or a byte
 * array; the file and array versions log any exception and return an empty string.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;


#pragma warning disable 282
public class MD5Util
{
	public MD5Util()
	{
	}

	/// <summary>
	/// 返回MD5加密后的16进制字符串
	/// </summary>
	public static string Encrypt(string input)
	{
		MD5 md5 = MD5.Create();
		// Encoding.ASCII turns each non-ASCII character into '?', so strings that differ only in
		// such characters hash the same.
		byte[] data = Encoding.ASCII.GetBytes(input);
		byte[] hash = md5.ComputeHash(data);
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < hash.Length; i++)
		{
			sb.Append(hash[i].ToString("x2"));
		}
		return sb.ToString();
	}

	/// <summary>
	/// 获取文件的MD5码
	/// </summary>
	public static string GetFileHash(string filePath)
	{
		try
		{
			FileStream file = File.Open(filePath, FileMode.Open, FileAccess.Read);
			// The whole file is loaded into one buffer sized from the stream length cast to int.
			int len = (int)file.Length;
			Byte[] buffer = new Byte[len];
			file.Read(buffer, 0, len);
			file.Close();
			file.Dispose();
			MD5 md5 = new MD5CryptoServiceProvider();
			byte[] retVal = md5.ComputeHash(buffer);
			string result = "";
			foreach (byte number in retVal)
			{
				result += number.ToString("x2");
			}
			return result;
		}
		catch (Exception e)
		{
			Debuger.LogException(e);
			return string.Empty;
		}
	}

	/// <summary>
	/// 获取Byte数组的MD5码
	/// </summary>
	public static string GetFileHash(Byte[] data)
	{

		try
		{

			MD5 md5 = new MD5CryptoServiceProvider();
			byte[] retVal = md5.ComputeHash(data);
			string result = "";
			foreach (byte number in retVal)
			{
				result += number.ToString("x2");
			}
			return result;
		}
		catch (Exception e)
		{
			Debuger.LogException(e);
			return string.Empty;
		}
	}
}

#pragma warning restore 282
