/*
 * Keeps open alerts as a stack: F_ShowAlert pushes, and each close pops the top, destroys its view
 * and then sends the stored callback. A view is the style's prefab instance, or a new empty
 * object, renamed to the style and given an AlertBack sprite child. Each AlertHandler component on
 * the view receives the open parameter. Entries whose view compares equal to null are pruned
 * before each read.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens and closes the alert windows, each over a backdrop. Each style's view is the prefab under
/// Resources "Alert/STYLE"; a style with no view opens a blank placeholder named after it.
/// </summary>
public class AlertMgr : EventHandler
{
    private class AlertInfo
    {
        public GameObject view;
        public UIWidget back;
        public GameObject callbackObj;
        public string callbackFun;
    }

    private ControlMgr m_ControlMgr;
    private List<AlertInfo> m_Alerts = new List<AlertInfo>();

    public AlertMgr(ControlMgr controlMgr)
    {
        m_ControlMgr = controlMgr;
        // Registers for EscCloseAlert so that HandleEventMsg can close the top alert.
        m_ControlMgr.m_EventMgr.F_RegisterEvent(EM_GAMEEVENT.EscCloseAlert, this);
    }

    public GameObject V_TopAlert
    {
        get { return F_IsHasAlert() ? m_Alerts[m_Alerts.Count - 1].view : null; }
    }

    public void F_ShowAlert(EM_AlertStyle style, string parameter, GameObject callbackObj = null, string callbackFun = null)
    {
        GameObject prefab = Resources.Load("Alert/" + style.ToString()) as GameObject;
        GameObject view = prefab != null ? Object.Instantiate(prefab) : new GameObject();
        view.name = style.ToString();
        GameObject back = new GameObject("AlertBack");
        // The backdrop is a child of the view, so destroying the view removes it too.
        back.transform.parent = view.transform;
        m_Alerts.Add(new AlertInfo { view = view, back = back.AddComponent<UISprite>(), callbackObj = callbackObj, callbackFun = callbackFun });
        foreach (MonoBehaviour comp in view.GetComponents<MonoBehaviour>())
        {
            if (comp is AlertHandler)
            {
                ((AlertHandler)comp).F_ShowAlert(parameter);
            }
        }
    }

    public bool F_IsHasAlert()
    {
        // Pruning here keeps V_TopAlert, the alpha setter and closing away from entries whose view
        // is gone.
        m_Alerts.RemoveAll(a => a.view == null);
        return m_Alerts.Count > 0;
    }

    public void F_SetAlertBackAlpha(float alpha)
    {
        if (F_IsHasAlert())
        {
            m_Alerts[m_Alerts.Count - 1].back.alpha = alpha;
        }
    }

    public void F_SetAlertRetVal(EM_AlertRetVal retVal, string parameter)
    {
        CloseTopAlert();
    }

    public void F_AfterSetAlertRetVal(EM_AlertRetVal retVal)
    {
        CloseTopAlert();
    }

    public void HandleEventMsg(EM_GAMEEVENT EventId, string Parameter1, string Parameter2)
    {
        // A view with its own event handler closes itself.
        if (F_IsHasAlert() && V_TopAlert.GetComponent<EventHandler>() == null)
        {
            F_SetAlertRetVal(EM_AlertRetVal.forgo, string.Empty);
        }
    }

    private void CloseTopAlert()
    {
        if (!F_IsHasAlert())
        {
            return;
        }
        AlertInfo alert = m_Alerts[m_Alerts.Count - 1];
        // The entry leaves the stack before the callback is sent, so code run by the callback sees
        // the next alert as the top.
        m_Alerts.Remove(alert);
        Object.Destroy(alert.view);
        // The callback is sent only when both an object and a non-empty method name were given.
        if (alert.callbackObj != null && !string.IsNullOrEmpty(alert.callbackFun))
        {
            alert.callbackObj.SendMessage(alert.callbackFun);
        }
    }
}
