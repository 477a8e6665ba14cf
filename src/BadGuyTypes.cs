/// <summary>
/// Integer codes for three enemy kinds, held as plain constants starting at zero.
/// </summary>
public static class BadGuyTypes
{
	public const int SCOUT = 0;
	public const int FIGHTER = 1;
	public const int BOMBER = 2;
}
