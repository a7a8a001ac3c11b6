namespace P2Objects
{
    /// <summary>
    /// The kinds of node of the source model's tree, the keys of P2BaseObject.g_Map.
    /// </summary>
    public enum Categories
    {
        Title,
        Component,
        Stream,
    }
}
