using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Base of the data stores that DBMgr creates.
/// </summary>
public class DataBase
{
    protected ControlMgr m_ControlMgr;

    public void F_SetControlMgr(ControlMgr controlMgr)
    {
        m_ControlMgr = controlMgr;
    }

    public virtual void F_InitData()
    {
    }

    public virtual void F_ReSetData()
    {
    }

    protected virtual void CheckAllDataReal()
    {
    }

    public virtual void F_GetGameDataFromServer()
    {
    }

    /// <summary>
    /// The element NAME of a server reply's root, or null when the reply has none.
    /// </summary>
    protected static XmlNode Node(string xml, string name)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        return doc.SelectSingleNode("root/" + name);
    }

    protected static string Attr(XmlNode node, string name, string fallback)
    {
        return node == null || node.Attributes[name] == null ? fallback : node.Attributes[name].Value;
    }

    protected static string Text(string xml, string name)
    {
        XmlNode node = Node(xml, name);
        return node == null ? string.Empty : node.InnerText;
    }

    protected static List<string> List(string text)
    {
        return new List<string>(text.Split(',', StringSplitOptions.RemoveEmptyEntries));
    }
}
