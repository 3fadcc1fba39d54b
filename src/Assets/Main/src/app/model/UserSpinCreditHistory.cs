/*
 * Keeps a per-spin record of the player's credit as a flat binary file of 8-byte longs and turns
 * it back into lists and log lines. AddCreditBeforeSpin and ActionSpinEnd share the static flag
 * m_AddCreditToHistory. Spin end appends the current soft currency and clears the flag, so the
 * next before-spin value overwrites that entry instead of adding one. ENABLE gates every method
 * except GenerateLogFromAnalytics.
 */
using Assets.External_Assets.Utils;
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine;
using Ionic.Zlib;
using Newtonsoft.Json;

namespace Assets.Main.src.app.model
{
	public class UserSpinCreditHistory
	{
		/// <summary>
		/// When false, the write, load and clear methods return without touching the file, and
		/// LoadCreditHistory returns empty defaults.
		/// </summary>
		public static bool ENABLE = true;
		public static readonly string FILE_PATH_AND_NAME = Application.persistentDataPath + "/playerCreditHistory.dat";
		/// <summary>
		/// True means the next AddCreditBeforeSpin appends. ActionSpinEnd sets it false so that
		/// call overwrites the entry it just appended.
		/// </summary>
		private static bool m_AddCreditToHistory = true;

		public static void AddCreditBeforeSpin(long creditHistory)
		{
			if (ENABLE == false)
			{
				return;
			}
			if (m_AddCreditToHistory == true)
			{
				//Append Mode
				UserSpinCreditHistory.WriteToHistory(creditHistory);
			}
			else
			{
				//Update LastValue
				UserSpinCreditHistory.WriteToHistory(creditHistory, true);
			}
			// Trace for two spins, with b for a before-spin value and e for an end value: b1 gives
			// [b1], end gives [b1,e1], b2 overwrites to [b1,b2], end gives [b1,b2,e2]. A second
			// ActionSpinEnd with no AddCreditBeforeSpin in between writes nothing.
			m_AddCreditToHistory = true;
		}

		public static void ActionSpinEnd()
		{
			if (ENABLE == false)
			{
				return;
			}
			if (m_AddCreditToHistory == true)
			{
				long creditHistory = ProfileHelper.GetSoftCurrency();
				//Append Mode
				UserSpinCreditHistory.WriteToHistory(creditHistory);
				m_AddCreditToHistory = false;
			}
		}

		/// <summary>
		/// Writes one 8-byte value in BitConverter's machine byte order, either appended or over
		/// the last 8 bytes. A missing file is created holding just this value, whatever
		/// updateLastValue is.
		/// </summary>
		private static void WriteToHistory(long creditHistory, bool updateLastValue = false)
		{
			try
			{
				if (File.Exists(FILE_PATH_AND_NAME))
				{
					// File is exist, append
					FileMode fileMode = FileMode.Append;
					if (updateLastValue == true)
					{
						//update last value
						fileMode = FileMode.Open;
					}
					using (FileStream fs = File.Open(FILE_PATH_AND_NAME, fileMode))
					{
						byte[] bytes = BitConverter.GetBytes(creditHistory);
						// FileMode.Open starts at position 0, so a file shorter than 8 bytes gets
						// the value written from its start.
						if (updateLastValue == true)
						{
							// update last value
							if (fs.Length >= 8)
								fs.Position = fs.Length - sizeof(long);
						}
						fs.Write(bytes, 0, bytes.Length);
						fs.Close();
					}
				}
				else
				{
					// Create and append
					using (FileStream fs = File.Create(FILE_PATH_AND_NAME))
					{
						byte[] bytes = BitConverter.GetBytes(creditHistory);
						fs.Write(bytes, 0, bytes.Length);
						fs.Close();
					}
				}
			}
			catch (FileNotFoundException e)
			{
				Console.WriteLine(e.Message);
			}
		}

		/// <summary>
		/// Always returns a non-null object whose members start empty. When the file is read, Data
		/// holds the raw bytes, CreditHistory the values converted from them with
		/// BitConverter.ToInt64, and CompressedData their best-compression ZipHelper.Compress
		/// result.
		/// </summary>
		public static HistoryCreditInfo LoadCreditHistory()
		{
			HistoryCreditInfo creditInfo = new HistoryCreditInfo();
			creditInfo.CompressedData = string.Empty;
			creditInfo.CreditHistory = new List<long>();
			creditInfo.Data = new byte[] { };

			if (ENABLE == false)
			{
				return creditInfo;
			}
			if (File.Exists(FILE_PATH_AND_NAME))
			{
				try
				{
					using (FileStream fs = new FileStream(FILE_PATH_AND_NAME, FileMode.Open, FileAccess.Read))
					{
						long length = fs.Length;
						byte[] bytes = new byte[length];
						fs.Read(bytes, 0, (int) length);
						creditInfo.CreditHistory = ZipHelper.ToListOf(bytes, BitConverter.ToInt64);
						creditInfo.Data = bytes;
						creditInfo.CompressedData = ZipHelper.Compress(bytes, CompressionLevel.BestCompression);
					}
				}
				catch (FileNotFoundException e)
				{
					Console.WriteLine(e.Message);
				}
			}
			return creditInfo;
		}

		public static void Clear()
		{
			if (ENABLE == false)
			{
				return;
			}
			if (File.Exists(FILE_PATH_AND_NAME))
			{
				File.Delete(FILE_PATH_AND_NAME);
			}
		}

		/// <summary>
		/// Input is compressed history, the literal text extra_credit, then compressed JSON of
		/// CreditExtraVo entries; without that separator parts[1] throws. Each history value yields
		/// one line joined by '-': spin number, level, value, then sum and count of payment entries
		/// and of the others, blanks being one space. Example: spin 3 with value 5000 and payments
		/// of 100 and 200 at level 2 gives "3-2-5000-300-2- - ".
		/// </summary>
		public static List<string> GenerateLogFromAnalytics(string input)
		{
			var stringSeparators = new[] { "extra_credit" };
			string[] parts = input.Split(stringSeparators, StringSplitOptions.None);
			string compressStakeCoinHistory = parts[0];
			string compressCreditExtraVo = parts[1];

			List<long> stakeCoinHistory = ZipHelper.ToListOf(ZipHelper.UncompressBytes(compressStakeCoinHistory), BitConverter.ToInt64);
			string creditExtraJson = ZipHelper.UncompressString(compressCreditExtraVo);
			List<CreditExtraVo> creditExtraVo = JsonConvert.DeserializeObject<List<CreditExtraVo>>(creditExtraJson);
			if (creditExtraVo == null)
			{
				creditExtraVo = new List<CreditExtraVo>();
			}

			List<string> log = new List<string>();

			for (int i = 0; i < stakeCoinHistory.Count; i++)
			{
				// Entry Index is matched against this 1-based position, so the first stored value
				// pairs with Index 1.
				int spinIndex = i + 1;
				string sepator = "-";
				string extraCreditLevel = " ";
				string extraCreditPaymentTotalAmount = " ";
				string extraCreditPaymentTotalPaymentCount = " ";

				// Payment Find
				List<CreditExtraVo> paymentExtraCredit = creditExtraVo.FindAll(x => x.Index == spinIndex && x.IsPayment == true);

				if (paymentExtraCredit.Count > 0)
				{
					extraCreditPaymentTotalPaymentCount = paymentExtraCredit.Count.ToString();
					extraCreditLevel = paymentExtraCredit[0].Level.ToString();
					long total = 0;
					for (int j = 0; j < paymentExtraCredit.Count; j++)
					{
						total += paymentExtraCredit[j].Credit;
					}
					extraCreditPaymentTotalAmount = total.ToString();
				}

				// No Payment Find
				List<CreditExtraVo> noPaymentExtraCredit = creditExtraVo.FindAll(x => x.Index == spinIndex && x.IsPayment == false);

				string extraCreditTotalPaidAmount = " ";
				string extraCreditTotalPaidPaymentCount = " ";
				if (noPaymentExtraCredit.Count > 0)
				{
					extraCreditTotalPaidPaymentCount = noPaymentExtraCredit.Count.ToString();
					// When both kinds exist for a spin, the level shown comes from the first
					// non-payment entry, since this overwrites the payment one.
					extraCreditLevel = noPaymentExtraCredit[0].Level.ToString();
					long total = 0;
					for (int j = 0; j < noPaymentExtraCredit.Count; j++)
					{
						total += noPaymentExtraCredit[j].Credit;
					}
					extraCreditTotalPaidAmount = total.ToString();
				}

				string item =
					spinIndex + sepator
					+ extraCreditLevel + sepator
					+ stakeCoinHistory[i] + sepator
					+ extraCreditPaymentTotalAmount + sepator
					+ extraCreditPaymentTotalPaymentCount + sepator
					+ extraCreditTotalPaidAmount + sepator
					+ extraCreditTotalPaidPaymentCount
					;

				log.Add(item);
			}
			return log;
		}
	}
}
