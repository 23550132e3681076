/// <summary>
/// Placements of a bubble: centred, on the left or on the right.
/// </summary>
public enum BubbleType
{
    Center,
    Left,
    Right
}
