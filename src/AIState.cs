/// <summary>
/// What a bot is doing: roaming the level, driving to a target, or stopped and shooting at it.
/// </summary>
public enum AIState
{
	Roaming,
	GoToTarget,
	ShootTarget
}
