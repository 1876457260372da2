/// <summary>
/// Gets Notify from an ISpeedSubject when the speed-up starts (true) or ends (false).
/// </summary>
public interface ISpeedObserver
{
    void Notify(bool isSpeedUp);
}
