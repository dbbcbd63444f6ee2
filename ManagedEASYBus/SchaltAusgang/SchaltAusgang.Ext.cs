namespace ManagedEASYBus.GIA20EB.SchaltAusgang
{
	/// <summary>
	/// Kennung für den Schaltausgang. 
	/// </summary>
	public enum eSchaltAusgang : int
	{
		/// <summary>
		/// Unlike the counter enums, NPN is 0 and PNP 1 here.
		/// </summary>
		NPN,
		PNP,
		PushPull,
	}
}
