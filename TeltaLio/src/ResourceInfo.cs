/// <summary>
/// Holds a name with integer color, weight and style values.
/// </summary>
public sealed class ResourceInfo
{
    public string Name;
    public int Color;
    public int Weight;
    public int Style;

    public ResourceInfo()
    {
    }
}
