using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Ionic.Zlib;

namespace Assets.External_Assets.Utils {
	/// <summary>
	/// GZip compression to and from base64 text, so compressed data can travel in strings.
	/// </summary>
	public static class ZipHelper {
		public static string Compress(string text) {
			return Compress(Encoding.UTF8.GetBytes(text));
		}

		public static string Compress(byte[] bytes, CompressionLevel level = CompressionLevel.Default) {
			using (var output = new MemoryStream()) {
				using (var zip = new GZipStream(output, CompressionMode.Compress, level)) {
					zip.Write(bytes, 0, bytes.Length);
				}
				return Convert.ToBase64String(output.ToArray());
			}
		}

		/// <summary>
		/// Bytes from the text that Compress made; an empty text gives no bytes.
		/// </summary>
		public static byte[] UncompressBytes(string compressed) {
			if (string.IsNullOrEmpty(compressed)) {
				return new byte[0];
			}

			using (var input = new MemoryStream(Convert.FromBase64String(compressed)))
			using (var zip = new GZipStream(input, CompressionMode.Decompress))
			using (var output = new MemoryStream()) {
				zip.CopyTo(output);
				return output.ToArray();
			}
		}

		public static string UncompressString(string compressed) {
			return Encoding.UTF8.GetString(UncompressBytes(compressed));
		}

		/// <summary>
		/// Reads the bytes as consecutive values of T, e.g. with BitConverter.ToInt64 every 8 bytes
		/// give one long; a short tail is left out.
		/// </summary>
		public static List<T> ToListOf<T>(byte[] bytes, Func<byte[], int, T> converter) where T : struct {
			int size = Marshal.SizeOf(typeof(T));
			var result = new List<T>(bytes.Length / size);
			for (int i = 0; i + size <= bytes.Length; i += size) {
				result.Add(converter(bytes, i));
			}
			return result;
		}
	}
}
