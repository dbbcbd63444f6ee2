/*
 * eDrehzahl variants take the implicit integer values TTL 0, PNP 1 and NPN 2.
 */
namespace ManagedEASYBus.GIA20EB.MessArten.Drehzahl
{
	public enum eDrehzahl : int
	{
		TTL,
		PNP,
		NPN,
	}
}
