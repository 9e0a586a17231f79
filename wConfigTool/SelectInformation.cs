/// <summary>
/// Holds per-index keys and a two-dimensional grid of child strings.
/// </summary>
struct SelectInformation
{
    public string[] SelectIndexToKey;
    public string[,] SelectIndexToChildList;
};
