/*
 * Handles the client side of fashion-dress, wardrobe and general goods operations for the network
 * manager. Outgoing requests go out either through GoodsOperation, with a ModGoodsTypes code and
 * the item's fields, or as colon-separated strings sent straight on tcpClient; both are dropped
 * when GameGlobal.Data.PlayGame is false. Server replies arrive as NetworkEventArgs, as a string
 * array in fields or as a typed protoObj. The callbacks parse them, update the cached GoodsData or
 * RoleData held in GameGlobal, and publish LogicEvnetSystem events so UI and lobby views refresh.
 * Failures map negative return codes to localized hints shown by HintMsgView.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UIFramework;
using UIFramework.Core;
using JalraNia.TeldeRiaEngine;
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Enum;
using TeldeRia.Client.Kernel;
using TeldeRia.Network.Core;
using TeldeRia.Network;
using TeldeRia.Network.EventSystem;


public partial class GameNetworkManager : Singleton<GameNetworkManager> , IGameNetworkManager
{

	#region 网络层快捷方式

	static void AddDRessTimeCallBack(NetworkEventArgs e)
	{
		// Expects exactly four fields: return code, clothes DB id, begin time and end time; any
		// other count is reported through AssertException and the reply is ignored.
		if (!GameGlobal.AssertException(e.fields.Length == 4,
			string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)))
		{
			return;
		}
		int ret = Convert.ToInt32(e.fields[0]);
		long dressClothesID = Convert.ToInt64(e.fields[1]);
		long beginTime = Convert.ToInt64(e.fields[2]);
		long endTime = Convert.ToInt64(e.fields[3]);
		// A non-negative code means the renewal succeeded; the new time window is written only if
		// the clothes item is still in the local wardrobe cache.
		if (ret >= 0)
		{
			GoodsData ownData = null;
			if (GameGlobal.GetClothesDataByDbID(dressClothesID, out ownData) != null)
			{
				ownData.dressEndTime = endTime;
				ownData.dressBeginTime = beginTime;
				LogicEvnetSystem.Publish(LogicEventType.EVE_AddDressTime_UI, ownData);
			}
		}
		else
		{
			// Each negative code from -1 to -8 selects its own localized hint; any other negative
			// code leaves the key empty before it is localized and shown.
			string hit = string.Empty;
			if (ret == -1)
			{
				hit = "没有装备此时装";
			}
			else if (ret == -2)
			{
				hit = "没有此时装配置";
			}
			else if (ret == -3)
			{
				hit = "续费价格不能为0";
			}
			else if (ret == -4)
			{
				hit = "解锁类型不存在";
			}
			else if (ret == -5)
			{
				hit = "钻石不足";
			}
			else if (ret == -6)
			{
				hit = "续费失败";
			}
            else if (ret == -7)
            {
                hit = "时装还没有到期";
            }
            else if (ret == -8)
            {
                hit = "商城中不再出售";
            }
			hit = GameGlobal.GetLang(hit);
			HintMsgView.Hint(hit);
		}
	}

	/// <summary>
	/// Has the logic-event handler signature and ignores its arguments; it only stamps
	/// InitRoleDataTime with the corrected local tick at the moment the event fires.
	/// </summary>
	static void NetTimeInit(LogicEventType e, params object[] T)
	{
		GameNetworkManager.InitRoleDataTime = GameGlobal.GetCorrectLocalTimeTick();
	}

	static void UpdateDressCallBack(NetworkEventArgs e)
	{
		// Same four-field layout as the renewal reply: code, clothes DB id, begin time, end time.
		if (!GameGlobal.AssertException(e.fields.Length == 4,
			string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)))
		{
			return;
		}
		int ret = Convert.ToInt32(e.fields[0]);
		long dressClothesID = Convert.ToInt64(e.fields[1]);
		long beginTime = Convert.ToInt64(e.fields[2]);
		long endTime = Convert.ToInt64(e.fields[3]);
		// The UI event is published whenever the code is non-negative, even when no cached clothes
		// item matched the id.
		if (ret >= 0)
		{
			GoodsData ownData = null;
			if (GameGlobal.GetClothesDataByDbID(dressClothesID, out ownData) != null)
			{
				ownData.dressEndTime = endTime;
				ownData.dressBeginTime = beginTime;
			}
			LogicEvnetSystem.Publish(LogicEventType.EVE_UpdateDressTime_UI, ownData);
		}
		else
		{
			string hit = string.Empty;
			hit = GameGlobal.GetLang(hit);
			HintMsgView.Hint(hit);
		}
	}

	static void AddClosetItemCallBack(NetworkEventArgs e)
	{
		// Two fields: a return code and, on success, the new extra wardrobe slot count, which
		// replaces RoleData.DressAddPackage outright rather than being added to it.
		int ret = Convert.ToInt32(e.fields[0]);
		int dressAddPackage = Convert.ToInt32(e.fields[1]);
		if (ret >= 0)
		{
			GameGlobal.Data.roleData.DressAddPackage = dressAddPackage;
			LogicEvnetSystem.Publish(LogicEventType.EVE_AddDressGROUP_UI);
		}
		else
		{
			string hit = string.Empty;
			// -1 and -2 each have their own hint; any other negative code shows the localized
			// empty key.
			if (ret == -1)
			{
				hit = "材料不足";
			}
			else if (ret == -2)
			{
				hit = "格子已经上限";
			}
			hit = GameGlobal.GetLang(hit);
			HintMsgView.Hint(hit);
		}
	}

	/// <summary>
	/// Asks the server to move a bag item into the wardrobe by sending site CLOTHESCAT; the reply
	/// comes back through GoodsOperationCallback with retType TRANSFORM_TO_CLOTHESCAT.
	/// </summary>
	public static void TranformClothesToCloset(GoodsData data)
	{
		GoodsOperation((int)ModGoodsTypes.TRANSFORM_TO_CLOTHESCAT, data.Id, data.GoodsID, data.Using, (int)GoodsSiteTypes.CLOTHESCAT, data.GCount, data.BagIndex, string.Empty, 0);
	}

	public static void PutOnFashionDress(GoodsData data)
	{
		// Sends Using as 1 while keeping the item's current site; TakeOffFashionDress below
		// differs only in sending 0 and the operation code.
		GoodsOperation((int)ModGoodsTypes.PUT_ON_DRESS, data.Id, data.GoodsID, 1, data.Site, data.GCount, data.BagIndex, string.Empty, 0);
	}

	public static void TakeOffFashionDress(GoodsData data)
	{
		GoodsOperation((int)ModGoodsTypes.TAKE_OFF_DRESS, data.Id, data.GoodsID, 0, data.Site, data.GCount, data.BagIndex, string.Empty, 0);
	}

	/// <summary>
	/// Ignores null; every other call sends the given operation with the site forced to CLOTHESCAT,
	/// whatever site the item holds.
	/// </summary>
	static void OperateFashionDress(ModGoodsTypes type, GoodsData data)
	{
		if (data == null)
		{
			return;
		}
		GoodsOperation((int)type, data.Id, data.GoodsID, data.Using, (int)GoodsSiteTypes.CLOTHESCAT, data.GCount, data.BagIndex, string.Empty, 0);
	}

	/// <summary>
	/// Keeps the item's own site, unlike OperateFashionDress, so the server gets the item's current
	/// location.
	/// </summary>
	public static void AbandonClothes(GoodsData data)
	{
		GoodsOperation((int)ModGoodsTypes.RECYCLE_CLOTHES, data.Id, data.GoodsID, data.Using, data.Site, data.GCount, data.BagIndex, string.Empty, 0);
	}

	/// <summary>
	/// Sends "roleID:categoryID:isOpen" under MODE_DRESS; the server echoes categoryID and isOpen
	/// back to OperateOpenPartCallBack.
	/// </summary>
	public static void OperateOpenPart(int categoryID, int isOpen)
	{
		if (!GameGlobal.Data.PlayGame)
		{
			return;
		}
		string outString = string.Empty;
		outString = string.Format("{0}:{1}:{2}", GameGlobal.Data.CurrentSession.RoleID, categoryID, isOpen);
		tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outString, (int)TCPOutPacketType.MODE_DRESS));
	}

	static void OperateOpenPartCallBack(NetworkEventArgs e)
	{
		// Hides the network wait indicator before validating, so it clears even when the reply has
		// the wrong field count.
		HintMsgView.HideNetWaiting();
		if (!GameGlobal.AssertException(e.fields.Length == 3,
			string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)))
		{
			return;
		}
		int ret = Convert.ToInt32(e.fields[0]);
		int categoryID = Convert.ToInt32(e.fields[1]);
		int isOpen = Convert.ToInt32(e.fields[2]);

		if (ret >= 0)
		{
			// Only a successful reply changes the local DressShowList; the lobby is refreshed only
			// when the character is wearing clothes of that category.
			SetRoleDataOpenCategory(categoryID, isOpen);
			LogicEvnetSystem.Publish(LogicEventType.EVE_MOD_DRESS_PART_UI, categoryID, isOpen);
			if (GameGlobal.GetUseCategoryClothe(categoryID))
			{
				LogicEvnetSystem.Publish(LogicEventType.EVE_MOD_GOODSGROUP_LOBBY);
			}
		}
		else
		{
			// On failure the UI event still carries the server's categoryID and isOpen, so both
			// branches notify the dress panel.
			LogicEvnetSystem.Publish(LogicEventType.EVE_MOD_DRESS_PART_UI, categoryID, isOpen);
		}
	}
    /// <summary>
    /// 设置本地是否显示時裝
    /// </summary>
    /// <param name="categoryID">时装部位</param>
    /// <param name="isOpen">是否显示时装</param>
	private static void SetRoleDataOpenCategory(int categoryID, int isOpen)
	{
		// DressShowList is a fixed set of slots where 0 means empty; only the first match is
		// changed. Example: [3,0,0] with open category 5 gives [3,5,0]; closing 3 then gives
		// [0,5,0]. With no empty slot, opening changes nothing, and opening does not look for an
		// existing copy of categoryID.
		RoleData roleData = GameGlobal.Data.roleData;
		for (int i = 0; i < roleData.DressShowList.Count; i++)
		{
			int index = roleData.DressShowList[i];
			if (isOpen > 0)
			{
				if (index == 0)
				{
					roleData.DressShowList[i] = categoryID;
					break;
				}
			}
			else
			{
				if (index == categoryID)
				{
					roleData.DressShowList[i] = 0;
					break;
				}
			}
		}
	}

	static void GoodsOperationCallback(NetworkEventArgs e)
	{
        HintMsgView.HideNetWaiting();
		// Reply layout: 0 code, 1 operation type, 2 goods DB id, 3 Using, 4 Site, 5 count, 6 bag
		// index, 7 a flag that turns on the gain hints, 8 fabao index, then optional 9 jail_param,
		// 10 jail_end_time and 11 collect type; 8 to 12 fields are accepted.
		if (!GameGlobal.AssertException(e.fields.Length == 9 || e.fields.Length == 8 || e.fields.Length == 10 || e.fields.Length == 11 || e.fields.Length == 12,
			string.Format(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPServerCmds)e.CmdID)))
		{
			return;
		}
		int ret = Convert.ToInt32(e.fields[0]);
		if (ret >= 0)
		{
			long goodsDBID = Convert.ToInt64(e.fields[2]);
			// The id is looked up in the bag cache first and only then in the wardrobe cache; an
			// id found in neither is ignored.
			var clientGoodsData = GameGlobal.GetGoodsDataByDbID(goodsDBID);
			GoodsData clientClothesData = null;
			int retType = Convert.ToInt32(e.fields[1]);
			if (clientGoodsData != null)
			{
				int oldGoodBindIndex = Convert.ToInt32(e.fields[7]);
				// Count and bag index are captured before the fields overwrite the item, so the
				// gain and the old slot can be reported afterwards.
				int oldGoodsCount = clientGoodsData.GCount;
				int oldBagIndex = clientGoodsData.BagIndex;
				int comType = -1;
				var goodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(clientGoodsData.GoodsID);
				// A positive new count updates the item in place; zero or less means the stack is
				// gone, so it is removed from the bag cache.
				if (Convert.ToInt32(e.fields[5]) > 0)
				{
					clientGoodsData.Using = Convert.ToInt32(e.fields[3]);
					clientGoodsData.Site = Convert.ToInt32(e.fields[4]);
					clientGoodsData.GCount = Convert.ToInt32(e.fields[5]);
					clientGoodsData.BagIndex = Convert.ToInt32(e.fields[6]);
					if (e.fields.Length >= 10)
					{
						clientGoodsData.jail_param = e.fields[9];
					}
					if (e.fields.Length >= 11)
					{
						clientGoodsData.jail_param = e.fields[9];
						clientGoodsData.jail_end_time = Convert.ToInt64(e.fields[10]);
					}
					if (e.fields.Length >= 12)
					{
                        int dCollectType = Convert.ToInt32(e.fields[11]);
						comType = dCollectType;
						// Only the CaijiFly collect type starts the gathering award animation; the
						// collect type is kept in comType so CaijiSpecial can skip the chat line
						// below.
						if (dCollectType == (int)CollectType.CaijiFly)
						{
							LogicEvnetSystem.Publish(LogicEventType.AddCaijiAwardAnimation, goodNode);
						}
					}
					// Return code 100 is a success that also marks the item as bound.
					if (ret == 100)
					{
						clientGoodsData.Binding = 1;
					}
				}
				else
				{
					clientGoodsData.GCount = 0;
					GameGlobal.RemoveGoodsData(clientGoodsData);
				}

				// Gain is new count minus old, e.g. 3 before and 5 after gives 2. A removed item
				// has count 0, so the result is negative and no hint is shown.
				int addCount = clientGoodsData.GCount - oldGoodsCount;
				if (addCount > 0)
				{
					string titleName = "<color=#" + goodNode.GoodsColor + ">" + GameGlobal.GetLang(goodNode.Title) + "</color>";
					// Gain messages appear only when field 7 is positive: a pop-up hint with the
					// quantity, a quick-use panel check, and a battle-chat line.
					if (oldGoodBindIndex > 0)
					{
						string message = string.Format(GameGlobal.GetLang("您获得{0}x{1}"), titleName, addCount);
						HintMsgView.Hint(message);
						QuickPropsPanle.CheckAddGood(clientGoodsData, goodNode);
						string name = GameGlobal.GetLang(goodNode.Title);
						if (goodNode.ID == 113)
						{
							// For goods ID 113 the number uses integer division by 10000 followed
							// by the localized unit word, so an actualNum of 25000 is shown as 2.
							name = string.Format("<color=#" + goodNode.GoodsColor + ">" + GameGlobal.GetLang(goodNode.Title) + "</color>",(clientGoodsData.actualNum / 10000).ToString() + GameGlobal.GetLang("万"));
						}
						else if ((goodNode.ID >= 106 && goodNode.ID <= 107) || goodNode.ID == 191 || goodNode.ID == 105 || goodNode.ID == 146)
						{
                            // The listed goods IDs show actualNum unscaled; all other goods show
                            // only the coloured title.
                            name = string.Format("<color=#" + goodNode.GoodsColor + ">" + GameGlobal.GetLang(goodNode.Title) + "</color>", clientGoodsData.actualNum.ToString());
						}
						else
						{
                            name = string.Format("<color=#" + goodNode.GoodsColor + ">" + GameGlobal.GetLang(goodNode.Title) + "</color>");
						}
                        if (comType != (int)CollectType.CaijiSpecial)
                        {
                            string specialMessage = string.Format(GameGlobal.GetLang("您获得{0}"), name);
                            JalraNia.TeldeRiaEngine.TeldeRiaBaseLogic.GameChatLogic.AddBattleChatMessage(specialMessage);
                        }
						
					}
				}

				// A completed wardrobe transfer moves the item from the bag cache into the clothes
				// cache.
				if (retType == (int)ModGoodsTypes.TRANSFORM_TO_CLOTHESCAT)
				{
					GameGlobal.AddClothesData(clientGoodsData);
					GameGlobal.RemoveGoodsData(clientGoodsData);
					// The first transfer only sets AddDressByByBag; from the second transfer on, a
					// dialog offers to open the fashion screen.
					if (!GameGlobal.AddDressByByBag)
					{
						GameGlobal.AddDressByByBag = true;
					}
					else
					{
						ShowGoToDressCloset(clientGoodsData.GoodsID);
					}
					LogicEvnetSystem.Publish(LogicEventType.EVE_MOD_GOODSGROUP_UI, clientGoodsData);
					LogicEvnetSystem.Publish(LogicEventType.EVE_AddDress_UI);
				}

				// The branches below are independent checks on retType, so RECYCLE publishes both
				// its own events and the abandon or recycle refresh.
				if (retType == (int)ModGoodsTypes.RECYCLE)
				{
					LogicEvnetSystem.Publish(LogicEventName.EVE_Recycle, LogicEventName.GROUP_UI, clientGoodsData);
					LogicEvnetSystem.Publish(LogicEventType.EVE_USEGOODSRESULT, 1, clientGoodsData.GoodsID);
                    GlobalMethod.CheckRoleInfoRedPoint();
				}

                if (retType == (int)ModGoodsTypes.LOAD_EQUIP || retType == (int)ModGoodsTypes.UNLOAD_EQUIP)
                {
                    LogicEvnetSystem.Publish(LogicEventType.EVE_MOD_GOODSGROUP_LOBBY);
                    if (retType == (int)ModGoodsTypes.LOAD_EQUIP)
                    {
                        // equipLoadId remembers the last equipped item; the old bag index is
                        // passed along so the UI can clear the slot the item left.
                        GameGlobal.Data.equipLoadId = clientGoodsData.Id;
                        LogicEvnetSystem.Publish(LogicEventType.EVE_MOD_GOODSGROUP_UI, clientGoodsData, retType, oldBagIndex);
                    }
                    else
                    {
                        LogicEvnetSystem.Publish(LogicEventType.EVE_MOD_GOODSGROUP_UI, clientGoodsData);
                    }
                    LogicEvnetSystem.Publish(LogicEventType.EVE_EQUIP_LoadORUnload, clientGoodsData);
                }

				if (retType == (int)ModGoodsTypes.ABANDON || retType == (int)ModGoodsTypes.RECYCLE || retType == (int)ModGoodsTypes.RECYCLE_CLOTHES)
				{
					LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshInlayGem, LogicEventName.GROUP_UI);
					LogicEvnetSystem.Publish(LogicEventType.EVE_MOD_GOODSGROUP_UI, clientGoodsData);
				}
				if (retType == (int)ModGoodsTypes.OPERATE_BIBEAD)
				{
					LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshInlayGem, LogicEventName.GROUP_UI);
					LogicEvnetSystem.Publish(LogicEventType.EVE_Mod_GoodsValueGROUP_UI, clientGoodsData);
				}

				if (retType == (int)ModGoodsTypes.LOAD_FABAO || retType == (int)ModGoodsTypes.UNLOAD_FABAO)
				{
					// Field 8 is read only for fabao load and unload, the one case that needs the
					// fabao slot index.
					clientGoodsData.FabaoIndex = Convert.ToInt32(e.fields[8]);
					LogicEvnetSystem.Publish(LogicEventType.EVE_MOD_GOODSGROUP_UI, clientGoodsData, retType);
				}

				if (retType == (int)ModGoodsTypes.LOAD_EQUIP || retType == (int)ModGoodsTypes.LOAD_FABAO)
				{
					// Equipping an item whose Strong is below the configured MaxStrong raises the
					// MoveUPss lobby event.
					if (clientGoodsData.Strong < DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(clientGoodsData.GoodsID).MaxStrong)
					{
						LogicEvnetSystem.Publish("MoveUPss", LogicEventName.GROUP_LOBBY);
					}
				}

				LogicEvnetSystem.Publish("GoodsDataChanged", "GoodsData", clientGoodsData.GoodsID);

				// The task sidebar refreshes only when the goods match a task as judged by
				// JuageTaskGoods, and only if the sidebar instance exists.
				if (GlobalMethod.JuageTaskGoods(goodNode, true))
				{
					if (null != MainUI_SideBox.shared)
					{
						MainUI_SideBox.shared.RefreshTask(false);
					}
				}
				// 背包的时候刷新商城
				if (UISystem.IsUIOpen(UIType.SpaceView, true))
				{
					LogicEvnetSystem.Publish("Shop", "goods");
				}

				if (clientGoodsData != null)
				{
					// These goods IDs trigger the ride guide check.
					if (clientGoodsData.GoodsID == 30001111 || clientGoodsData.GoodsID == 30001112 || clientGoodsData.GoodsID == 30001113 || clientGoodsData.GoodsID == 30001114 || clientGoodsData.GoodsID == 30001004 || clientGoodsData.GoodsID == 30001001)
					{
						UIManager.Instance.guideManager.CheckRideGuide();
					}
				}
				//背包有改变，重新计算hint
				LogicEvnetSystem.Publish("refreshRoleBackState", "mainui");
                LogicEvnetSystem.Publish(LogicEventName.EVE_PetSkillBookUp, LogicEventName.GROUP_UI);
                LogicEvnetSystem.Publish(LogicEventName.EVE_MainPetSkillBookUp, LogicEventName.GROUP_UI);

			}
			else if (GameGlobal.GetClothesDataByDbID(goodsDBID, out clientClothesData) != null && clientClothesData != null)
			{
				if (Convert.ToInt32(e.fields[5]) > 0)
				{
					clientClothesData.Using = Convert.ToInt32(e.fields[3]);
					clientClothesData.Site = Convert.ToInt32(e.fields[4]);
					clientClothesData.GCount = Convert.ToInt32(e.fields[5]);
					clientClothesData.BagIndex = Convert.ToInt32(e.fields[6]);
					if (clientClothesData.Using > 0)
					{
						LogicEvnetSystem.Publish(LogicEventType.EVE_DressUpGROUP_UI, clientClothesData);
					}
					else
					{
						LogicEvnetSystem.Publish(LogicEventType.EVE_DressDwonGROUP_UI, clientClothesData);
					}
					LogicEvnetSystem.Publish(LogicEventType.EVE_MOD_GOODSGROUP_LOBBY);
				}
				else
				{
					// A zero count removes the clothes from the wardrobe cache; the discard event
					// fires only for abandon, bibead, recycle and recycle-clothes operations.
					clientClothesData.GCount = 0;
					GameGlobal.RemoveClothesData(clientClothesData);
					if (retType == (int)ModGoodsTypes.ABANDON || retType == (int)ModGoodsTypes.OPERATE_BIBEAD || retType == (int)ModGoodsTypes.RECYCLE || retType == (int)ModGoodsTypes.RECYCLE_CLOTHES)
					{
						LogicEvnetSystem.Publish(LogicEventType.EVE_DisCardDress_UI, clientClothesData);
						LogicEvnetSystem.Publish(LogicEventType.EVE_MOD_GOODSGROUP_LOBBY);
					}
				}

                LogicEvnetSystem.Publish(LogicEventName.EVE_PetSkillBookUp, LogicEventName.GROUP_UI);
                LogicEvnetSystem.Publish(LogicEventName.EVE_MainPetSkillBookUp, LogicEventName.GROUP_UI);
			}
		}
		else
		{
			// Failure codes map to three hints: full bag (PackerFull or Error), full wardrobe, or
			// failed equip; any other code shows nothing.
			if (ret == (int)RetCodeDefines.PackerFull || ret == (int)RetCodeDefines.Error)
			{
				HintMsgView.Hint(GameGlobal.GetLang("背包空间不足，请清理背包"));
			}
			else if (ret == (int)RetCodeDefines.WardrobeError)
			{
				HintMsgView.Hint(GameGlobal.GetLang("时装衣橱空间不足，请增加衣橱空间"));
			}
			else if (ret == (int)GoodsStateType.PutBagFail)
			{
				HintMsgView.Hint(GameGlobal.GetLang("穿装备失败"));
			}
		}
	}

	static void Response_ReplaceEquip(NetworkEventArgs e)
	{
		// Typed reply: anything that is not a ReplaceEquipRetData is ignored.
		ReplaceEquipRetData Data = e.protoObj as ReplaceEquipRetData;
		if (Data == null)
		{
			return;
		}

		if (Data.Ret == 0)
		{
			// Each cached entry is swapped for the server's object, which is appended to the end
			// of GoodsDataList; an id missing from the cache is not added.
			GoodsData lastDate = GameGlobal.Data.CurrentSession.roleData.GoodsDataList.Find(q => q.Id == Data.SourceEquipGoods.Id);
			if (lastDate != null)
			{
				GameGlobal.Data.CurrentSession.roleData.GoodsDataList.Remove(lastDate);
				GameGlobal.Data.CurrentSession.roleData.GoodsDataList.Add(Data.SourceEquipGoods);
			}

			GoodsData ReplaceDate = GameGlobal.Data.CurrentSession.roleData.GoodsDataList.Find(q => q.Id == Data.ReplaceEquipGoods.Id);
			if (ReplaceDate != null)
			{
				GameGlobal.Data.CurrentSession.roleData.GoodsDataList.Remove(ReplaceDate);
				GameGlobal.Data.CurrentSession.roleData.GoodsDataList.Add(Data.ReplaceEquipGoods);
			}

			LogicEvnetSystem.Publish(LogicEventType.EVE_MOD_GOODSGROUP_LOBBY);
			LogicEvnetSystem.Publish(LogicEventType.EVE_MOD_GOODSGROUP_UI, Data.SourceEquipGoods);
			// After the swap the replacement item is the equipped one, so equipLoadId takes its
			// id.
			GameGlobal.Data.equipLoadId = Data.ReplaceEquipGoods.Id;

			if (Data.ReplaceEquipGoods.Strong < DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(Data.ReplaceEquipGoods.GoodsID).MaxStrong)
			{
				LogicEvnetSystem.Publish("MoveUPss", LogicEventName.GROUP_LOBBY);
			}

			LogicEvnetSystem.Publish("GoodsDataChanged", "GoodsData", Data.SourceEquipGoods.GoodsID);
			LogicEvnetSystem.Publish("GoodsDataChanged", "GoodsData", Data.ReplaceEquipGoods.GoodsID);

			var SourceGoodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(Data.SourceEquipGoods.GoodsID);
			var ReplaceGoodsNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(Data.ReplaceEquipGoods.GoodsID);
			if (GlobalMethod.JuageTaskGoods(SourceGoodNode, true) || GlobalMethod.JuageTaskGoods(ReplaceGoodsNode, true))
			{
				if (null != MainUI_SideBox.shared)
				{
					MainUI_SideBox.shared.RefreshTask(false);
				}
			}

			//背包有改变，重新计算hint
			LogicEvnetSystem.Publish("refreshRoleBackState", "mainui");
		}
		// Published for every typed reply, success or not, with both the source and the
		// replacement item.
		LogicEvnetSystem.Publish(LogicEventType.EVE_EQUIP_LoadORUnload, Data.SourceEquipGoods, Data.ReplaceEquipGoods);
	}

	/// <summary>
	/// 法宝交换回复
	/// </summary>
	/// <param name="e"></param>
	static void Response_ReplaceFaBao(NetworkEventArgs e)
	{
		// Same swap as Response_ReplaceEquip but for fabao items; on failure nothing is published
		// at all.
		ReplaceFaBaoRetData Data = e.protoObj as ReplaceFaBaoRetData;
		if (Data == null)
		{
			return;
		}

		if (Data.Ret == 0)
		{
			GoodsData lastDate = GameGlobal.Data.CurrentSession.roleData.GoodsDataList.Find(q => q.Id == Data.SourceFaBaoGoods.Id);
			if (lastDate != null)
			{
				GameGlobal.Data.CurrentSession.roleData.GoodsDataList.Remove(lastDate);
				GameGlobal.Data.CurrentSession.roleData.GoodsDataList.Add(Data.SourceFaBaoGoods);
			}

			GoodsData ReplaceDate = GameGlobal.Data.CurrentSession.roleData.GoodsDataList.Find(q => q.Id == Data.ReplaceFaBaoGoods.Id);
			if (ReplaceDate != null)
			{
				GameGlobal.Data.CurrentSession.roleData.GoodsDataList.Remove(ReplaceDate);
				GameGlobal.Data.CurrentSession.roleData.GoodsDataList.Add(Data.ReplaceFaBaoGoods);
			}

			// One UI event carries both items with REPLACE_FABAO as the operation type, so the UI
			// can refresh both slots at once.
			LogicEvnetSystem.Publish(LogicEventType.EVE_MOD_GOODSGROUP_UI, Data.SourceFaBaoGoods, (int)ModGoodsTypes.REPLACE_FABAO, Data.ReplaceFaBaoGoods);

			if (Data.ReplaceFaBaoGoods.Strong < DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(Data.ReplaceFaBaoGoods.GoodsID).MaxStrong)
			{
				LogicEvnetSystem.Publish("MoveUPss", LogicEventName.GROUP_LOBBY);
			}

			LogicEvnetSystem.Publish("GoodsDataChanged", "GoodsData", Data.SourceFaBaoGoods.GoodsID);
			LogicEvnetSystem.Publish("GoodsDataChanged", "GoodsData", Data.ReplaceFaBaoGoods.GoodsID);

			var SourceGoodNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(Data.SourceFaBaoGoods.GoodsID);
			var ReplaceGoodsNode = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(Data.ReplaceFaBaoGoods.GoodsID);
			if (GlobalMethod.JuageTaskGoods(SourceGoodNode, true) || GlobalMethod.JuageTaskGoods(ReplaceGoodsNode, true))
			{
				if (null != MainUI_SideBox.shared)
				{
					MainUI_SideBox.shared.RefreshTask(false);
				}
			}
			LogicEvnetSystem.Publish("refreshRoleBackState", "mainui");
		}
	}

	static void CallBackPackBinding(NetworkEventArgs e)
	{
		// Needs at least three fields; TryParse turns unparsable values into 0, so a bad code is
		// simply treated as not 1.
		if (e.fields != null && e.fields.Length >= 3)
		{
			int ret = 0;
			int.TryParse(e.fields[0], out ret);
			long goodsDBID = 0;
			long.TryParse(e.fields[2], out goodsDBID);
			// Only code 1 marks the bag item as bound and refreshes its UI.
			if (ret == 1)
			{
				var goods = GameGlobal.GetGoodsDataByDbID(goodsDBID);
				goods.Binding = 1;
				LogicEvnetSystem.Publish(LogicEventType.EVE_MOD_GOODSGROUP_UI, goods);
			}
		}
	}

	static void ShowGoToDressCloset(int goodsID)
	{
		var clothesNode = DataTableManager.Get<ConfigClothes>().GetClothesXmlNodeByGoodsID(goodsID);
		// Button order fixes the result codes: 1 is the first button and does nothing; 2 is the
		// second, which opens the fashion screen.
		string[] butts = { GameGlobal.GetLang("取消"), GameGlobal.GetLang("确定") };
		string clothesName = clothesNode.Name;
		string message;
		message = GameGlobal.GetLang(clothesName) + GameGlobal.GetLang("已放入衣橱！是否立即到时装界面查看？");
		string title = string.Empty;
		HintMsgView.ShowMessageBox(title, message, butts, totalRes => {
			switch (totalRes)
			{
				case 1:

					break;
				case 2:
					// The fashion screen opens only when the role level reaches the configured
					// unlock level; otherwise a hint shows that level.
					if (GameGlobal.Data.roleData.Level >= DataTableManager.Get<ConfigSystemParams>().GetDressUnlockLevel())
					{
                        UISystem.Push(new DecorateContext(DecorateState.FashionDress), false);
					}
					else
					{
						string hint = string.Format(GameGlobal.GetLang("{0}级开启时装功能"), DataTableManager.Get<ConfigSystemParams>().GetDressUnlockLevel());
						HintMsgView.Hint(hint);
					}
					break;
			}
		});
	}

	#region 第三方回赠

	/// <summary>
	/// 发送领奖信息
	/// </summary>
	/// <param name="contentMsg">内容</param>
	public static void SendSoloLeaderGift(long dbItemID, string contentMsg)
	{
		if (!GameGlobal.Data.PlayGame)
		{
			return;
		}
		string outString = string.Empty;
		int openBagCount = 0;
		// Sends "roleID:dbItemID:contentMsg:openBagCount"; openBagCount is always 0 here.
		outString = string.Format("{0}:{1}:{2}:{3}", GameGlobal.Data.CurrentSession.RoleID, dbItemID, contentMsg, openBagCount);
		tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outString, (int)TCPOutPacketType.SOLO_SDK_CHAT_GIFT));
	}

	public static void SendSoloGiftBackCallBack(int targetRoleID, int itemID, int DBUID, long itemDBID)
	{
		if (!GameGlobal.Data.PlayGame)
		{
			return;
		}
		string outString = string.Empty;
		// Sends "roleID:targetRoleID:itemID:DBUID:itemDBID" under SOLO_SDK_CHAT_GIFT_BACK, and
		// nothing when not in game.
		outString = string.Format("{0}:{1}:{2}:{3}:{4}", GameGlobal.Data.CurrentSession.RoleID, targetRoleID, itemID, DBUID, itemDBID);
		tcpClient.SendData(TCPSendPacket.MakeTCPOutPacket(tcpClient.OutPacketPool, outString, (int)TCPOutPacketType.SOLO_SDK_CHAT_GIFT_BACK));
	}

	#endregion

	#endregion
}
