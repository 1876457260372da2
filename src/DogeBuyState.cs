/// <summary>
/// How often a pet was bought on this stage; each buy raises its price.
/// </summary>
public struct DogeBuyState
{
    public int Times;
    public bool Is10Per;
}
