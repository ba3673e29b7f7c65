using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace CalbeVio.Network
{
	public static class HashHelper
	{
		private static readonly Regex HashField = new Regex("\"" + Request.Request.HashFieldInResponse + "\"\\s*:\\s*\"[^\"]*\"");
		private static readonly string EmptyHashField = "\"" + Request.Request.HashFieldInResponse + "\":\"\"";

		/// <summary>
		/// MD5 of the UTF-8 bytes, as 32 lower-case hex digits.
		/// </summary>
		public static string ComputeMd5Sum(string text)
		{
			byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
			StringBuilder result = new StringBuilder();
			foreach (byte b in hash)
			{
				result.Append(b.ToString("x2"));
			}
			return result.ToString();
		}

		/// <summary>
		/// The hash a server reply carries: the MD5 of the reply text, with its own hash value left
		/// empty, followed by the secret.
		/// </summary>
		public static string GetHashValue(string json, string secret)
		{
			return ComputeMd5Sum(HashField.Replace(json, EmptyHashField) + secret);
		}
	}
}
