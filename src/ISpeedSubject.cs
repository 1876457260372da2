/// <summary>
/// Tells its observers when the speed-up starts or ends (GameSystem).
/// </summary>
public interface ISpeedSubject
{
    void Register(ISpeedObserver observer);
    void UnRegister(ISpeedObserver observer);
}
