namespace ManagedEASYBus.GIA20EB.MessArten
{
	/// <summary>
	/// Kennung für die gemessen Signalart.
	/// </summary>
	public enum eMessArten : int
	{
		/// <summary>
		/// Spannung is 0 and SchnittstellenBetrieb is 8; each kind has its own sub-range enum in
		/// the matching namespace.
		/// </summary>
		Spannung,
		Strom,
		WiderstandTemperaturAbhaengig,
		Thermoelement,
		Frequenz,
		Drehzahl,
		AufwaertsZaehler,
		AbwaertsZaehler,
		SchnittstellenBetrieb,
	}
}
