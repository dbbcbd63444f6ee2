/*
 * eStrom is internal, so it is usable only within its assembly; 4-20mA is 0 and 0-20mA is 1.
 */
namespace ManagedEASYBus.GIA20EB.MessArten.Strom
{
	internal enum eStrom : int
	{
		Strom420mA,              // 4-20mA
		Strom020mA,              // 0-20mA
	}
}
