/// <summary>
/// Marks an owner as Player, Enemy or None; Player is default zero.
/// </summary>
public enum GenomeOwnerEnum
{
	Player,
	Enemy,
	None
}
