/// <summary>
/// A marker interface that declares no members of its own.
/// </summary>
public interface IDamageable
{
}
