/*
 * Defines eAbwaertsZaehler variants, implicitly numbered TTL 0, PNP 1 and NPN 2.
 */
namespace ManagedEASYBus.GIA20EB.MessArten.AbwaertsZaehler
{
	public enum eAbwaertsZaehler : int
	{
		TTL,
		PNP,
		NPN,
	}
}
