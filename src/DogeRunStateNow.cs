/// <summary>
/// Where a runner is on the race track (DogeRun.Now), saved in DogePlaceState.
/// </summary>
public enum DogeRunStateNow
{
    LineUp,
    CircleUp,
    LineDown,
    CircleDown
}
