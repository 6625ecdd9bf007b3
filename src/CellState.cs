/// <summary>
/// Lists three cell states: neutral, captured, and captured while replicating.
/// </summary>
public enum CellState
{
	Neutral,
	Captured,
	CapturedReplicating
}
