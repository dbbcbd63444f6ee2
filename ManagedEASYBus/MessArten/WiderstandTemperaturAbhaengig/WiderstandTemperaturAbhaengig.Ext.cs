namespace ManagedEASYBus.GIA20EB.MessArten.WiderstandTemperaturAbhaengig
{
	/// <summary>
	/// Kennung für die gemessene analoge Größe.
	/// </summary>
	public enum eWiderstandTemperaturAbhaengig : int
	{
		/// <summary>
		/// Pt100ZehntelGradAufloesung is 0, Pt100 1, Pt1000 2; order fixes the values.
		/// </summary>
		Pt100ZehntelGradAufloesung,
		Pt100,
		Pt1000,
	}
}
