
/// <summary>
/// An object that ObjectPool can take back: Clear drops what it holds before it is reused.
/// </summary>
public interface IClear
{
    void Clear();
}
