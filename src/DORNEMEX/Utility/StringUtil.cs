using System;
using System.Globalization;
using DORNEMEX.Game;

namespace DORNEMEX.Utility
{
	/// <summary>
	/// How the menus write numbers, money, places and goals.
	/// </summary>
	public static class StringUtil
	{
		/// <summary>
		/// Dollars with thousands separators: 1234 gives "$1,234", -50 gives "-$50".
		/// </summary>
		public static string MakeCashString(this int amount)
		{
			return MakeCashString((long)amount);
		}

		public static string MakeCashString(this long amount)
		{
			string digits = Math.Abs(amount).ToString("N0", CultureInfo.InvariantCulture);
			return (amount < 0 ? "-$" : "$") + digits;
		}

		/// <summary>
		/// A count with thousands separators: 12345 gives "12,345".
		/// </summary>
		public static string MakeCountString(int count)
		{
			return count.ToString("N0", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// 1 gives "1st", 2 "2nd", 3 "3rd", 11 to 13 "11th" to "13th", 22 "22nd".
		/// </summary>
		public static string MakeOrdinalString(this int number)
		{
			int last_two = Math.Abs(number) % 100;
			string suffix = "th";
			if (last_two < 11 || last_two > 13)
			{
				switch (last_two % 10)
				{
					case 1: suffix = "st"; break;
					case 2: suffix = "nd"; break;
					case 3: suffix = "rd"; break;
				}
			}
			return number.ToString(CultureInfo.InvariantCulture) + suffix;
		}

		/// <summary>
		/// A fraction written as a whole percentage: 0.15 gives "15%".
		/// </summary>
		public static string MakePercentageString(float fraction)
		{
			return Math.Round(fraction * 100f).ToString(CultureInfo.InvariantCulture) + "%";
		}

		/// <summary>
		/// The sign is always written: 3 gives "+3", -3 gives "-3", 0 gives "0".
		/// </summary>
		public static string MakeSignedString(int value)
		{
			return (value > 0 ? "+" : string.Empty) + value.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// "s" for any count but one, for "1 race" and "3 races".
		/// </summary>
		public static string PluralSuffix(int count)
		{
			return count == 1 ? string.Empty : "s";
		}

		/// <summary>
		/// A length in miles to the nearest eighth, reduced: 0.375 gives "3/8", 0.5 "1/2", 1.25
		/// "1 1/4", 1 "1".
		/// </summary>
		public static string MakeFraction(float value)
		{
			int eighths = (int)Math.Round(value * 8f);
			int whole = eighths / 8;
			int numerator = eighths % 8;
			int denominator = 8;
			while (numerator != 0 && numerator % 2 == 0)
			{
				numerator /= 2;
				denominator /= 2;
			}
			if (numerator == 0)
			{
				return whole.ToString(CultureInfo.InvariantCulture);
			}
			string fraction = numerator + "/" + denominator;
			return whole > 0 ? whole + " " + fraction : fraction;
		}

		/// <summary>
		/// A finishing goal from a zero-based place: 0 is a win, 4 a top 5 finish. In lower case
		/// for use inside a sentence ("Get a top 5 finish"), otherwise in title case ("Top 5
		/// Finish").
		/// </summary>
		public static string MakeGoalDescription(int finish_pos, bool lower_case)
		{
			string goal = finish_pos <= 0 ? "Win" : "Top " + (finish_pos + 1) + " Finish";
			return lower_case ? goal.ToLowerInvariant() : goal;
		}

		/// <summary>
		/// The showcase heat a sponsor asks the player to race in.
		/// </summary>
		public static string MakeHeatGoalDescription(ShowcaseHeatRequirement requirement)
		{
			switch (requirement)
			{
				case ShowcaseHeatRequirement.RACED_IN_C_MAIN: return "Make the C Main";
				case ShowcaseHeatRequirement.RACED_IN_B_MAIN: return "Make the B Main";
				case ShowcaseHeatRequirement.RACED_IN_A_MAIN: return "Make the A Main";
				case ShowcaseHeatRequirement.RACED_IN_QUALIFY_DASH: return "Make the Qualifying Dash";
				default: return "Race in the Showcase";
			}
		}

		/// <summary>
		/// The career calendar's day as it reads in a sentence, e.g. SATURDAY gives "Saturday".
		/// </summary>
		public static string ConvertWeekdayToString(DORNEMEX.GameState.DayOfWeek day)
		{
			string name = day.ToString();
			return name.Substring(0, 1) + name.Substring(1).ToLowerInvariant();
		}
	}
}
