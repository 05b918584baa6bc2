/*
 * Carries the branch-line list to ServerBranchLineView, which reads clientLineData in OnEnter to
 * build its cells.
 */
using System.Collections.Generic;
using TeldeRia.Common.Data;

public class ServerBranchLineContent : UIFramework.BaseContext
{
    public List<ClientLineData> clientLineData;
    public ServerBranchLineContent(List<ClientLineData> Data) : base(UIFramework.UIType.ServerBranchLineView)
    {
        clientLineData = Data;
    }
}
