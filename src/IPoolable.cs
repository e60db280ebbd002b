/// <summary>
/// An object that PoolManager keeps in a named pool instead of destroying it.
/// </summary>
public interface IPoolable
{
    /// <summary>
    /// True while the object sits in its pool.
    /// </summary>
    bool IsRecycled { get; set; }

    /// <summary>
    /// Called when the object goes back to its pool, to reset it before it is handed out again.
    /// </summary>
    void OnRecycled();

    /// <summary>
    /// Called when the pool is cleared, to really destroy the object.
    /// </summary>
    void DestroySelf();
}
