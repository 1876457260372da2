/// <summary>
/// Driven by UpdateSystem each frame while IsEnable is true.
/// </summary>
public interface IUpdateMono
{
    bool IsEnable();
    void FixedUpdateDo();
    void UpdateDo();
    void LateUpdateDo();
}
