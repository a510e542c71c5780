/// <summary>
/// A machine's combined-block rule.
/// </summary>
public class CombBlock
{
}
