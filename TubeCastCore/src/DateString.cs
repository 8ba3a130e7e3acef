/*
 * Holds time-unit words under a Code and picks the singular or plural form of year, month or week
 * from a count.
 */
namespace TubeCastCore
{
	public class DateString
	{
		public string Code;
		public string Year;
		public string Years;
		public string Month;
		public string Months;
		public string Week;
		public string Weeks;
		public string Day;
		public string Hour;
		public string Minute;
		public string Second;

		/// <summary>
		/// Only a count of exactly 1 gives Year; 0, negatives and larger counts all give Years.
		/// </summary>
		public string GetYear(int NbYears)
		{
			return NbYears == 1 ? Year : Years;
		}

		public string GetMonth(int NbMonths)
		{
			return NbMonths == 1 ? Month : Months;
		}

		public string GetWeek(int NbWeeks)
		{
			return NbWeeks == 1 ? Week : Weeks;
		}
	}
}
