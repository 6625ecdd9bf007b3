/// <summary>
/// Lists three level kinds; PHONE is zero, the enum's default value.
/// </summary>
public enum EditorLevels
{
	PHONE,
	TABLET,
	MULTIPLAYER
}
