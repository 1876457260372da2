using UnityEngine;

/// <summary>
/// Base of every popup and tip. While one is open the idle drag tip and the timed spawns wait;
/// closing it lets them go on.
/// </summary>
public class GUIBase : MonoBehaviour
{
    protected void Awake()
    {
        SingletonMono<UIStation>.Instance.Add(this);
    }

    public virtual void Show()
    {
        SingletonMono<GameSystem>.Instance.ResidentIdle();
        SingletonMono<CloneSystem>.Instance.CanNotDoCloneTime = true;
    }

    protected void Hide()
    {
        SingletonMono<GameSystem>.Instance.BackToIdle();
        SingletonMono<CloneSystem>.Instance.CanNotDoCloneTime = false;
    }
}
