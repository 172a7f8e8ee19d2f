/// <summary>
/// Operation ids 1 to 6, distinct from EInGameFX's numbering for the same names.
/// </summary>
public static class EOperation
{
	public const int chi = 1;
	public const int peng = 2;
	public const int gang = 3;
	public const int ting = 4;
	public const int hu = 5;
	public const int buhua = 6;
}
