/// <summary>
/// Anything that SmartPool.Despawn hands back to its pool; PrepareForPool resets it for reuse.
/// </summary>
public interface IPoolable
{
    void PrepareForPool();
}
