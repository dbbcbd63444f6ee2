/*
 * eSpannung ranges are numbered in declaration order, from 0 for 0-10 V to 3 for 0-50 mV.
 */
namespace ManagedEASYBus.GIA20EB.MessArten.Spannung
{
	public enum eSpannung : int
	{
		Spannung010V,            // 0-10 V
		Spannung02V,             // 0-2 V
		Spannung01V,             // 0-1 V
		Spannung050mV,           // 0-50 mV
	}
}
