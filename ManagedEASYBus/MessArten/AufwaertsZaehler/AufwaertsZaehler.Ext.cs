/*
 * eAufwaertsZaehler has the same three variants, numbered from zero in declaration order.
 */
namespace ManagedEASYBus.GIA20EB.MessArten.AufwaertsZaehler
{
	public enum eAufwaertsZaehler : int
	{
		TTL,
		PNP,
		NPN,
	}
}
