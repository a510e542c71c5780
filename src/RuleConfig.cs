/// <summary>
/// The pay lines: which cells each rule covers.
/// </summary>
public class RuleConfig : DataBase
{
    public string F_GetRuleInfoById(int ruleId)
    {
        return null;
    }
}
