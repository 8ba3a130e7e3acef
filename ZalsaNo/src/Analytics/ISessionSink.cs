namespace Analytics
{
	/// <summary>
	/// A record that reads itself from the binary payload and writes itself to it.
	/// </summary>
	internal interface ISessionSink
	{
		void ReadFrom(ErrorReport reader);

		void WriteTo(PayloadWriter writer);
	}
}
