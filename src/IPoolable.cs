/// <summary>
/// Callbacks for objects kept in PoolerScript's pool, plus a readiness check.
/// </summary>
public interface IPoolable
{
    void OnPoolEnter();
    void OnPoolExit();
    bool IsReady();
}
