using UnityEngine;

/// <summary>
/// What a place holds, saved with the player's data. An empty place has a null ID.
/// </summary>
public struct DogePlaceState
{
    public string ID;
    public bool IsBoxing;
    public eBoxType BoxType;
    public bool IsOnRace;
    // The runner's position, rotation and track state while IsOnRace.
    public Vector3 NowPos;
    public Quaternion NowAngle;
    public DogeRunStateNow DogeRunStateNow;
}
