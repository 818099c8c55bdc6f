/// <summary>
/// A table row: found by its UID, fixed up by PostLoad after loading.
/// </summary>
public interface BaseData
{
    int UID { get; }
    void PostLoad();
}
