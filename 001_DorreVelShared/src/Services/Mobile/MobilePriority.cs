namespace DorreVel.Shared.Services.Mobile
{
	/// <summary>
	/// Priority of a stored MobileEvent; Fatal marks a crash record.
	/// </summary>
	public enum MobilePriority
	{
		Debug,
		Info,
		Error,
		Fatal
	}
}
