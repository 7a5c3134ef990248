/// <summary>
/// A relic the player holds.
/// </summary>
public interface IRelic
{
}
