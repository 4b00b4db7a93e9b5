public sealed class ResourceInfo
{
    public string Text;
    public int Offset;
    public int Length;
    public int Flags;

    public ResourceInfo()
    {
    }
}
