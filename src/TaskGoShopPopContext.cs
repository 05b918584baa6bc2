/*
 * UI context that opens TaskGoShopPopView and passes the given TaskNode as its view data.
 */
using UnityEngine;
using UnityEngine.UI;

using UIFramework;

public class TaskGoShopPopContext : BaseContext
{
    public TaskGoShopPopContext(TaskNode node) : base(UIType.TaskGoShopPopView)
    {
        ViewType.Data = node;
    }
}
