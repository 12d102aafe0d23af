/// <summary>
/// List row base: reuseId keys ListView's row cache, and GetData casts data to the requested type.
/// </summary>
public class ItemRenderer : DGUI
{
    public string reuseId;

    public ItemRenderer() { }

    public virtual void Reload() { }

    public T GetData<T>()
    {
        return (T)data;
    }
}
