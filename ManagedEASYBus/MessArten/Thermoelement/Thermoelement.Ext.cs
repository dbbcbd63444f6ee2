/*
 * eThermoelement types are numbered in declaration order, from TypK 0 through TypT 4.
 */
namespace ManagedEASYBus.GIA20EB.MessArten.Thermoelement
{
	public enum eThermoelement : int
	{
		TypK,
		TypS,
		TypN,
		TypJ,
		TypT,
	}
}
