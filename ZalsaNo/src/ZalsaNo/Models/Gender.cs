namespace ZalsaNo.Models
{
	/// <summary>
	/// Use this to express the gender of the user. 
	/// </summary>
	/// <example>
	/// Talvivik.SetGender(Gender.Male);
	/// </example>
	public enum Gender
	{
		/// <summary>
		/// Unknown is -1, leaving Female as 0 and Male as 1.
		/// </summary>
		Unknown = -1,
		Female,
		Male
	}
}
