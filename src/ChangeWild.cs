/// <summary>
/// A machine's wild-change rule.
/// </summary>
public class ChangeWild
{
}
