/// <summary>
/// The achievements that the game checks.
/// </summary>
public enum Achievement
{
	SHOT_PLAYER
}
