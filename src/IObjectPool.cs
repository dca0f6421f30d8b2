/// <summary>
/// Generic pool contract that hands out objects and takes released ones back.
/// </summary>
public interface IObjectPool<PooledObject>
{
    PooledObject GetObject();
    void ReleaseObject(PooledObject pooledObject);
}
