namespace Analytics
{
	/// <summary>
	/// Receives finished session payloads and error reports.
	/// </summary>
	internal interface ISessionSink
	{
		void ReportError(ErrorReport report);

		void ReportSession(PayloadWriter writer);
	}
}
