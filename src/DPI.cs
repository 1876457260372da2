/// <summary>
/// Screen ratio, height to width.
/// </summary>
public enum DPI
{
    DPI_16_9,
    DPI_16_10,
    DPI_4_3,
    DPI_18_9
}
