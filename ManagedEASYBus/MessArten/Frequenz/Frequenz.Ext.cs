/*
 * eFrequenz repeats these variants, so reordering members would change their integer values.
 */
namespace ManagedEASYBus.GIA20EB.MessArten.Frequenz
{
	public enum eFrequenz : int
	{
		TTL,
		PNP,
		NPN,
	}
}
