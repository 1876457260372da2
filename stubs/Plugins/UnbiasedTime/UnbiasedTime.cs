// Stand-in for UnbiasedTime (cheat-proof clock plug-in): the engine's clock.
using System;

public class UnbiasedTime
{
    public static UnbiasedTime Instance { get; } = new UnbiasedTime();

    public DateTime Now()
    {
        return UnityEngine.Engine.Now;
    }
}
