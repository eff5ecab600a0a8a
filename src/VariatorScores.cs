/// <summary>
/// Subclass of Variator that adds no members, so it behaves as Variator.
/// </summary>
public class VariatorScores : Variator
{
}
