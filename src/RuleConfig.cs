using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pay lines: which cells each rule covers. Resources "RuleConfig" holds one
/// "id TAB cells" a line, a cell numbered reel*3 + row with row 2 the top.
/// </summary>
public class RuleConfig : DataBase
{
    private Dictionary<int, string> m_Rules = new Dictionary<int, string>();

    public override void F_InitData()
    {
        TextAsset table = Resources.Load("RuleConfig") as TextAsset;
        foreach (string line in table.text.Split('\n'))
        {
            string[] parts = line.TrimEnd('\r').Split('\t');
            if (parts.Length == 2)
            {
                m_Rules[int.Parse(parts[0])] = parts[1];
            }
        }
    }

    public string F_GetRuleInfoById(int ruleId)
    {
        return m_Rules[ruleId];
    }
}
