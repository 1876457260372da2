/// <summary>
/// The DogeRunStateNow track places, with Idle added first.
/// </summary>
public enum RabbitStateNow
{
    Idle,
    LineUp,
    CircleUp,
    LineDown,
    CircleDown
}
