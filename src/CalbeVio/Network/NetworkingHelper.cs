using System;

namespace CalbeVio.Network
{
	public static class NetworkingHelper
	{
		/// <summary>
		/// Percent-encodes the UTF-8 text. A component has every reserved character escaped, '/'
		/// too; otherwise the '/' of a path are kept.
		/// </summary>
		public static string EncodeUrl(string text, bool isComponent)
		{
			if (isComponent)
			{
				return Uri.EscapeDataString(text);
			}
			return string.Join("/", Array.ConvertAll(text.Split('/'), Uri.EscapeDataString));
		}

		/// <summary>
		/// Undoes EncodeUrl; for form data a '+' is read as a space.
		/// </summary>
		public static string DecodeUrl(string text, bool isForm)
		{
			if (isForm)
			{
				text = text.Replace('+', ' ');
			}
			return Uri.UnescapeDataString(text);
		}
	}
}
