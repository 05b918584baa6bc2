/*
 * Opens the queue login view, carrying the given WaitingClientData in the public m_Data field.
 */
using TeldeRia.Common.Data;
using UIFramework;
using UnityEngine;
using UnityEngine.UI;

public class QueueLoginViewContext : BaseContext
{
    public WaitingClientData m_Data;
    public QueueLoginViewContext(WaitingClientData data) : base(UIType.QueueLoginView)
    {
        m_Data = data;
    }
}
