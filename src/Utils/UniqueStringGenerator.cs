/*
 * Builds random strings from the 36 characters 0-9 and A-Z with one shared Random instance, ten
 * characters long by default or of a clamped length.
 */
using System;
using System.Text;

namespace BelreLio.Utils
{
	/// <summary>
	/// Generates random strings.
	/// </summary>
	public class UniqueStringGenerator
	{
		#region General Members

		/// <summary>
		/// Returns the next random string.
		/// </summary>
		/// <returns>
		/// The next random string.
		/// </returns>
		public static string Next()
		{
			StringBuilder sb = new StringBuilder(10);

			for (int i = 0; i < 10; i++)
				sb.Append(chars[rnd.Next(chars.Length)]);

			return sb.ToString();
		}

		public static string Next(int length)
		{
			// The length is clamped to 1..100, so Next(0) yields one character and Next(250)
			// yields 100.
			length = Math.Max(length, 1);
			length = Math.Min(length, 100);

			StringBuilder sb = new StringBuilder(length);

			for (int i = 0; i < length; i++)
				sb.Append(chars[rnd.Next(chars.Length)]);

			return sb.ToString();
		}

		#endregion General Members

		#region Member Variables

		/// <summary>
		/// Seeded once when the class is first used and shared by both overloads, so successive
		/// calls continue one sequence. Nothing compares a result with earlier ones.
		/// </summary>
		protected static Random rnd = new Random();

		/// <summary>
		/// rnd.Next(chars.Length) returns an index from 0 to 35, so every entry is equally likely
		/// at each position.
		/// </summary>
		protected static string[] chars = new string[] {
														   "0",
														   "1",
														   "2",
														   "3",
														   "4",
														   "5",
														   "6",
														   "7",
														   "8",
														   "9",
														   "A",
														   "B",
														   "C",
														   "D",
														   "E",
														   "F",
														   "G",
														   "H",
														   "I",
														   "J",
														   "K",
														   "L",
														   "M",
														   "N",
														   "O",
														   "P",
														   "Q",
														   "R",
														   "S",
														   "T",
														   "U",
														   "V",
														   "W",
														   "X",
														   "Y",
														   "Z"
													   };

		#endregion Private Variables

	}
}
