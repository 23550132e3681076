/// <summary>
/// Text interface with an empty body; it declares nothing.
/// </summary>
public interface INSText
{
}
