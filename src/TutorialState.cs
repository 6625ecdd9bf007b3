/// <summary>
/// Numbers tutorial steps: NONE is 0, and each other value equals its trailing digit.
/// </summary>
public enum TutorialState
{
	NONE,
	TAP_1,
	DESELECT_2 = 2, 
	ATTACK_NEUTRAL_3 = 3, 
	SELECT_2_CELLS_4 = 4,
	ATTACK_NEUTRAL_5 = 5,
	SELECTDRAG_3_CELLS_6 = 6,
	ATTACK_NEUTRAL_7 = 7,
	ATTACK_ENEMY_8 = 8,
}
