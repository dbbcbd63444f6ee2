namespace ManagedEASYBus.GIA20EB.AusgangsFunktion
{
	/// <summary>
	/// Member values are implicit, counted from zero in declaration order, so inserting or
	/// reordering members shifts every later value.
	/// </summary>
	public enum eAusgangsFunktion : int
	{
		/// <summary>
		/// Value 0, which is also the default of an uninitialised field of this type.
		/// </summary>
		KeineAusgangsFunktion,
		/// <summary>
		/// Regler mit Hysterese
		/// </summary>
		Regler2Punkt,
		Regler3Punkt,
		/// <summary>
		/// Regler mit Alarmfunktion
		/// </summary>
		Regler2PunktMitAlarmFunktion,
		/// <summary>
		/// Alarmfunktion gemeinsam
		/// </summary>
		AlarmFunktionGemeinsam,
		/// <summary>
		/// Alarmfunktion getrennt
		/// </summary>
		AlarmFunktionGetrennt,
	}
}
