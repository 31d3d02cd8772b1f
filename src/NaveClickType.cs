/// <summary>
/// Click delays, in seconds, for ShellManager.ProposeClick. A paid click waits longer than the
/// one-second default so a double tap cannot buy twice.
/// </summary>
public static class NaveClickType
{
	public const int PAID = 3;
}
