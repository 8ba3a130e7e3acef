namespace ZalsaNo.Models
{
	/// <summary>
	/// A named string value.
	/// </summary>
	public class Parameter
	{
		public string Name { get; set; }

		public string Value { get; set; }
	}
}
