/*
 * Turns server error codes into localized messages for the engagement flow. The table is filled on
 * first use and keeps language keys, which GetErrorCode passes through GetLang. Codes -10002 and
 * -10003 get special messages, and -10003 inserts the name from the player's pending request.
 * Unknown codes return an empty string.
 */
using System.Collections.Generic;
using TeldeRia.Common.Data;
//将errorCode转换为文字描述类
public class ErrorCodeToString {
  /// <summary>
  /// Filled once by init; after that, its non-zero count stops init from running again.
  /// </summary>
  static private Dictionary<int, string> codeDict = new Dictionary<int, string>();
  /// <summary>
  /// 初始化
  /// </summary>
  static void init() {
      codeDict.Add( -1, "订婚双方必须为好友关系" );
      codeDict.Add( -2, "只有单身角色才可发起订婚" );
      codeDict.Add( -3, "只有等级大于等于30级，才可申请订婚" );
      codeDict.Add( -4, "等级必须大于等于30级，才可接受订婚" );
      codeDict.Add( -5, "金币不足，无法申请订婚" );
      codeDict.Add( -6, "订婚双方必须为好友关系，且好友度必须大于等于【好友度数量】，才可申请订婚" );
      codeDict.Add( -7, "订婚双方必须为好友关系，且好友度必须大于等于【好友度数量】，才可申请订婚" );
      codeDict.Add( -8, "双方好友度必须大于等于【好友度数量】，才可申请订婚" );
      codeDict.Add( -9, "金币不足，无法申请订婚" );
      codeDict.Add( -10, "没有结婚所消耗的物品" );
      codeDict.Add( -11, "订婚指定的道具数量不够" );
      codeDict.Add( -12, "您所要的订婚玩家，当前有其他角色正在申请" );
      codeDict.Add( -13, "对方已经为非单身状态，无法订婚" );
      codeDict.Add( -14, "对方已经为非单身状态，无法订婚" );
      codeDict.Add( -15, "系统错误" );
      codeDict.Add( -16, "您已经申请过订婚了" );
      codeDict.Add( -17, "定金超过最大值" );
      codeDict.Add( -18, "订婚钻石和物品都不足" );

      codeDict.Add( -100, "没有人发起订婚" );
      codeDict.Add( -101, "您所申请的角色查无此人，请重新输入" );

      codeDict.Add( -200, "没有申请" );
      codeDict.Add( -201, "roleID和申请者的roleID不一致" );

      codeDict.Add( -300, "只有双方成为情侣关系才可取消" );
      codeDict.Add( -301, "申请订婚后XX小时内，无法取消申请" );

      codeDict.Add( -400, "只有双方成为情侣关系才可取消" );
      codeDict.Add( -401, "roleid不一致" );
      codeDict.Add( -402, "金币不足，无法申请订婚" );
      codeDict.Add( -500, "未找到队伍信息" );
      codeDict.Add( -501, "只有队长才能发起协议取消订婚" );
      codeDict.Add( -502, "不能有其他人" );
      codeDict.Add( -503, "距离太远" );
      codeDict.Add( -505, "队长不是订婚的对象" );
      codeDict.Add( -1000, "未找到的Type类型" );
      codeDict.Add( -10000, "您已订婚，只有单身角色才可申请订婚" );
      codeDict.Add( -10001, "您已订婚，只有单身角色才可申请订婚" );
      // This text is not used: GetErrorCode returns its own message for -10002 and -10003.
      codeDict.Add( -10002, "您当前已向【xx】发起了订婚，请耐心等待" );
      codeDict.Add( -10003, "当前[xx] 已向您发起订婚申请，请先回复" );
      codeDict.Add( -10100, "对方已经为非单身状态，无法订婚" );
      codeDict.Add( -10101, "对方已经为非单身状态，无法订婚" );
      codeDict.Add( -10102, "对方已经为非单身状态，无法订婚" );
      codeDict.Add( -10103, "您所要的订婚玩家，当前有其他角色正在申请" );
  }
  static public string GetErrorCode(int code) {
    // Fills the table on first call.
    if (codeDict.Count <= 0) {
      init();
    }
      if (codeDict.ContainsKey(code)) {
        if (code == -10002) {
          return GameGlobal.GetLang("您已发起了订婚，请耐心等待");
        }
        else if (code == -10003) {
          // Reads the applicant's name from the stored request at call time, so the message names
          // the current requester.
          return GameGlobal.GetLang("当前") + "【" + GameGlobal.Data.roleData.EngagedApply.OtherRoleName + "】" + GameGlobal.GetLang("已向您发起订婚申请，请先回复");
        }
        return GameGlobal.GetLang(codeDict[ code ]);
      }
      else {
        // An empty string means an unknown code; callers can test for it to show nothing.
        return string.Empty;
      }
  }
  
}
