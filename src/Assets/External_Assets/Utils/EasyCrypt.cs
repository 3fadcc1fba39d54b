using System;
using System.Text;

namespace Assets.External_Assets.Utils {
	/// <summary>
	/// Decodes the coupon server's replies: the reply body is the UTF-8 text in base64.
	/// </summary>
	public static class EasyCrypt {
		public static string Decrypt(string value) {
			return Encoding.UTF8.GetString(Convert.FromBase64String(value.Trim()));
		}
	}
}
