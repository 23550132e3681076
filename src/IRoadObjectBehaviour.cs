/// <summary>
/// Road object behaviour interface; its body is empty.
/// </summary>
public interface IRoadObjectBehaviour
{
}
