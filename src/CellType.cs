/// <summary>
/// Names five cell kinds; NORMAL comes first, so it is the default zero.
/// </summary>
public enum CellType {
	NORMAL,
	VITALITY,
	DEFENSE,
	STRENGTH,
	SPEED
}
