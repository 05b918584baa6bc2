/*
 * Turns in-game server packets into client world changes and builds the local player's outgoing
 * game packets. Init registers each command with NetworkEventSystem and binds handlers for other
 * characters appearing and leaving, movement, teleports, skills, impacts, damage numbers, hit
 * states, effects, time sync, auto-fight and shop replies. Outgoing senders format either
 * colon-separated text or a serialized object, and most return at once unless
 * GameGlobal.Data.PlayGame is set. Positions travel as integers in thousandths of a world unit, so
 * handlers divide by 1000 and senders multiply by 1000. The class keeps no state beyond its
 * singleton; shared state lives in WorldSystem, GameGlobal.Data and the LogicEvnetSystem bus.
 */
using ImpactSystem;
using TeldeRia;
using TeldeRia.Client;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.ResManager;
using TeldeRia.Client.Scene;
using TeldeRia.Client.Skill;
using TeldeRia.Common;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Common.Resource;
using TeldeRia.Network;
using TeldeRia.Network.Core;
using TeldeRia.Network.Tool;
using TeldeRia.Util;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;




namespace TeldeRia
{
	namespace Client
	{
		namespace Network
		{
			/// <summary>
			/// Singleton reached through Instance. The private constructor stops other code from
			/// making a second object, so every handler bound in Init belongs to this one instance.
			/// </summary>
			public class TCPGameManager
			{
				private static TCPGameManager instance_;

				/// <summary>
				/// Builds the instance on first read and returns the same object afterwards; there
				/// is no locking around the check.
				/// </summary>
				public static TCPGameManager Instance
				{
					get
					{
						if (instance_ == null)
						{
							instance_ = new TCPGameManager();
						}
						return instance_;
					}
				}

				private TCPGameManager()
				{
				}

				/// <summary>
				/// Must run before game packets arrive, because handlers are bound only here.
				/// Commands registered with a type arrive with a decoded e.protoObj, which the
				/// matching handlers cast; commands registered without a type are read from the
				/// string array e.fields. Several commands are registered with no listener in this
				/// method, since registering a type and adding a listener are separate calls.
				/// </summary>
				public void Init()
				{
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_PLAY_GAME);
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SPR_MOVE, typeof(SpriteNotifyOtherMoveData));
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SPR_MOVEEND);
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SPR_POSITION);
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_OTHER_ROLE, typeof(RoleDataMini));
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_OTHER_ROLE_INFO, typeof(RoleDataMini));
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SPR_LEAVE);
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SPR_LEAVE_LIST, typeof(List<int>));
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SPR_NPCSTATELIST);
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SPR_CHANGEPOS);
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SPR_TELESPORT);
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SPR_NOTIFYSHENGXIAOGUESSSTAT);
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SYNC_TIME);
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SPR_GETWANGCHENGMAPINFO);
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SPR_NEW_EFFECT, typeof(EffectData));
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SPR_DEL_EFFECT);
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SPR_MONSTER_DEATH);
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SPR_ROLESTATUSCMD);
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SPR_SKILL_ATTACK, typeof(SpriteSkillAttackData));
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SPR_SKILL_IMPACT, typeof(SpriteSkillImpactData));
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SPR_SKILL_DAMAGE, typeof(SpriteSkillDamageData));
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SPR_SKILL_EFFECT);
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SPR_SKILL_ATTACK2);
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SPR_SKILL_BREAK);
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SPR_MOVE_BY_DICT, typeof(SpriteNotifyOtherDictMoveData));
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SPR_AUTOFIGHT);
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SPR_FINDMONSTER);
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SPR_USEGOODS);
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SPR_MODAUTODRINK);
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SPR_NPC_BUY);
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SPR_UPDATEGETTHINGSFLAG);
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SPR_RIGOR);
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SPR_FRAGILE);
					// Listener bindings: each command id is routed to one private handler below,
					// and the handler's cast or field count has to match how the command was
					// registered above.
					TeldeRia.Network.EventSystem.NetworkEventSystem.AddServerMsgListener((int)TCPGameCmds.CMD_OTHER_ROLE, OnAddOtherRole);
					TeldeRia.Network.EventSystem.NetworkEventSystem.AddServerMsgListener((int)TCPGameCmds.CMD_PLAY_GAME, OnPlayGame);
					TeldeRia.Network.EventSystem.NetworkEventSystem.AddServerMsgListener((int)TCPGameCmds.CMD_SPR_LEAVE, OnRoleLeave);
					TeldeRia.Network.EventSystem.NetworkEventSystem.AddServerMsgListener((int)TCPGameCmds.CMD_SPR_LEAVE_LIST, OnRoleLeaveList);
					TeldeRia.Network.EventSystem.NetworkEventSystem.AddServerMsgListener((int)TCPGameCmds.CMD_SPR_MOVE, OnOtherRoleMove);
					TeldeRia.Network.EventSystem.NetworkEventSystem.AddServerMsgListener((int)TCPGameCmds.CMD_SPR_MOVEEND, OnOtherRoleMoveEnd);
					TeldeRia.Network.EventSystem.NetworkEventSystem.AddServerMsgListener((int)TCPGameCmds.CMD_SPR_CHANGEPOS, OnRolePos);
					TeldeRia.Network.EventSystem.NetworkEventSystem.AddServerMsgListener((int)TCPGameCmds.CMD_SPR_TELESPORT, OnTelesport);
					TeldeRia.Network.EventSystem.NetworkEventSystem.AddServerMsgListener((int)TCPGameCmds.CMD_SPR_MOVE_BY_DICT, OnOtherRoleMoveDir);
					TeldeRia.Network.EventSystem.NetworkEventSystem.AddServerMsgListener((int)TCPGameCmds.CMD_SPR_SKILL_ATTACK, OnRoleStartSkill);
					TeldeRia.Network.EventSystem.NetworkEventSystem.AddServerMsgListener((int)TCPGameCmds.CMD_SPR_SKILL_ATTACK2, OnLikedEffect);
					TeldeRia.Network.EventSystem.NetworkEventSystem.AddServerMsgListener((int)TCPGameCmds.CMD_SPR_SKILL_BREAK, OnLikedEffectEnd);
					TeldeRia.Network.EventSystem.NetworkEventSystem.AddServerMsgListener((int)TCPGameCmds.CMD_SPR_SKILL_IMPACT, OnRoleStartImpact);
					TeldeRia.Network.EventSystem.NetworkEventSystem.AddServerMsgListener((int)TCPGameCmds.CMD_SPR_SKILL_DAMAGE, OnRoleStartDamage);
					TeldeRia.Network.EventSystem.NetworkEventSystem.AddServerMsgListener((int)TCPGameCmds.CMD_SPR_SKILL_EFFECT, OnEffectStart);
					TeldeRia.Network.EventSystem.NetworkEventSystem.AddServerMsgListener((int)TCPGameCmds.CMD_SPR_ROLESTATUSCMD, OnRoleStatus);
					TeldeRia.Network.EventSystem.NetworkEventSystem.AddServerMsgListener((int)TCPGameCmds.CMD_SPR_AUTOFIGHT, OnAutoFight);
					TeldeRia.Network.EventSystem.NetworkEventSystem.AddServerMsgListener((int)TCPGameCmds.CMD_SPR_FINDMONSTER, OnFindMonster);
					TeldeRia.Network.EventSystem.NetworkEventSystem.AddServerMsgListener((int)TCPGameCmds.CMD_SPR_MODAUTODRINK, OnModAutoDrink);
					TeldeRia.Network.EventSystem.NetworkEventSystem.AddServerMsgListener((int)TCPGameCmds.CMD_SPR_NPC_BUY, OnBuyYaoPin);
					TeldeRia.Network.EventSystem.NetworkEventSystem.AddServerMsgListener((int)TCPGameCmds.CMD_SYNC_TIME, OnTime);
					TeldeRia.Network.EventSystem.NetworkEventSystem.AddServerMsgListener((int)TCPGameCmds.CMD_SPR_MONSTER_DEATH, OnMonsterDeath);
					TeldeRia.Network.EventSystem.NetworkEventSystem.AddServerMsgListener((int)TCPGameCmds.CMD_SPR_NEW_EFFECT, OnAddEffect);
					TeldeRia.Network.EventSystem.NetworkEventSystem.AddServerMsgListener((int)TCPGameCmds.CMD_SPR_RIGOR, OnBeHitState);
					TeldeRia.Network.EventSystem.NetworkEventSystem.AddServerMsgListener((int)TCPGameCmds.CMD_SPR_FRAGILE, OnBeBigHitState);
					TeldeRia.Network.EventSystem.NetworkEventSystem.AddServerMsgListener((int)TCPGameCmds.CMD_OTHER_ROLE_INFO, OnAddNewOtherRole);
					// This registration comes after the listener block but still inside Init, so
					// it takes effect in the same call.
					TeldeRia.Network.EventSystem.NetworkEventSystem.RegisterServerMsgType((int)TCPGameCmds.CMD_SPR_RELEASESKILL_MOVE);
				}

				/// <summary>
				/// Handles CMD_OTHER_ROLE_INFO. It builds the same RoleData as OnAddOtherRole but
				/// passes true to ReCreateOther and skips the NDKRoleSpore check; packets with no
				/// RoleDataMini or a RoleID of 0 are dropped before anything is published.
				/// </summary>
				private void OnAddNewOtherRole(TeldeRia.Network.EventSystem.NetworkEventArgs e)
				{
					RoleData roleData = null;
					RoleDataMini roleDataMini = e.protoObj as RoleDataMini;
					if (roleDataMini == null || roleDataMini.RoleID == 0)
					{
						return;
					}
					// The WorldBoss key-goods flag is published before the role is built, so
					// listeners hear about it even if the conversion below yields null.
					LogicEvnetSystem.Publish("updateWBKeyTag", "WorldBoss", new object[]
					{
						roleDataMini.RoleID,
						roleDataMini.IsKeyGoods
					});
					if (roleDataMini == null)
					{
						roleData = DataHelper.BytesToObject<RoleData>(e.bytesData, 0, e.bytesData.Length);
					}
					else
					{
						// Expands the compact RoleDataMini into the full RoleData that the
						// name-colour calls and ReCreateOther take.
						roleData = GameGlobal.ClientDataToRoleDataMini(roleDataMini);
					}
					if (roleData != null)
					{
						// Name colour is added, then changed, before ReCreateOther runs, so the
						// colour entry exists by the time the character is rebuilt.
						PKModeManager.Instance.AddNameColor(roleData);
						PKModeManager.Instance.ChangeNameColor(roleData);
						WorldSystem.Instance.ReCreateOther(roleData, true);
					}
				}

				/// <summary>
				/// Spawns a world effect sent by the server. Effects cast by the local player or
				/// the player's own pet are always shown (subject to power saving and a table row
				/// existing); effects from anyone else pass through the hide setting, map rules, a
				/// distance check, a random roll and the low-memory check. Each spawn goes through
				/// NKEffectLoadMgr with a lifetime from MaxLiveTicks and a material group name, and
				/// the load callback differs for own and other effects.
				/// </summary>
				private void OnAddEffect(TeldeRia.Network.EventSystem.NetworkEventArgs e)
				{
					if (WorldSystem.Instance.PowerSavingMode)
					{
						return;
					}
					EffectData effectData = e.protoObj as EffectData;
					if (effectData != null)
					{
						// DecoID keys the SCT_EFFECT rows of the skill config; with no matching
						// EffectLogicData there is no prefab, so nothing is spawned.
						EffectLogicData effectLogicData = DataTableManager.Get<ConfigSkill>().ExtractData(SkillConfigType.SCT_EFFECT, effectData.DecoID) as EffectLogicData;
						if (effectLogicData == null)
						{
							return;
						}
						// MaxLiveTicks is read as milliseconds: 2500 gives 2.5 seconds, and 0 is
						// kept as 0 rather than scaled.
						float lifeSeconds = (effectData.MaxLiveTicks == 0) ? 0f : (effectData.MaxLiveTicks * 0.001f);
						bool isSelfEffect = false;
						if (effectData.RoleID == WorldSystem.Instance.PlayerSelfId)
						{
							isSelfEffect = true;
						}
						bool isOwnPetEffect = false;
						// Looks up the caster so a pet whose OwnerId is the local player is
						// treated like the player's own effect.
						NKCharacterInfo characterById = WorldSystem.Instance.GetCharacterById(effectData.RoleID);
						if (characterById != null && characterById.IsPet && characterById.OwnerId == WorldSystem.Instance.PlayerSelfId)
						{
							isOwnPetEffect = true;
						}
						if (!isSelfEffect && !isOwnPetEffect)
						{
							// With HideGameEffect on, other players' effects are dropped except
							// DecoID 500007, which continues to its own spawn path below.
							if (GameGlobal.Data.SysSetting.HideGameEffect && effectData.DecoID != 500007)
							{
								return;
							}
							// Takes the prefab path after its last '/', so "a/b/bingzhui" gives
							// "bingzhui"; with no '/', LastIndexOf returns -1 and the whole string
							// is used. GetAssetName then produces the name compared below.
							string assetName = GamePathUtility.GetAssetName(effectLogicData.Prefab.Substring(effectLogicData.Prefab.LastIndexOf('/') + 1));
							// Number of sides of the random roll further down; with 4, an effect
							// far from the player has one chance in four of being shown.
							int throttleDice = 4;
							bool droppedOnYiTiaoLong = false;
							if (assetName == "bingzhui" || assetName == "huoyu")
							{
								droppedOnYiTiaoLong = true;
							}
							SceneUIClasses mapSceneUIClass = GameGlobal.GetMapSceneUIClass(-1);
							// On YiTiaoLong maps the two named assets are dropped, and every other
							// effect skips the distance check and random roll of the else branch.
							if (mapSceneUIClass == SceneUIClasses.YiTiaoLong)
							{
								throttleDice = 20;
								if (droppedOnYiTiaoLong)
								{
									return;
								}
							}
							else
							{
								bool alwaysPlays = false;
								// Distance is measured on the ground plane: world x and z of the
								// player against PosX and PosY divided by 1000. A player at (10,
								// 10) and an effect at (13000, 14000) give a distance of exactly
								// 5, which is not under 5, so that effect still faces the roll.
								if (WorldSystem.Instance.PlayerSelf != null && WorldSystem.Instance.PlayerSelf.GameObj != null)
								{
									if (Vector2.Distance(new Vector2(WorldSystem.Instance.PlayerSelf.GameObj.transform.position.x, WorldSystem.Instance.PlayerSelf.GameObj.transform.position.z), new Vector2(effectData.PosX / 1000f, effectData.PosY / 1000f)) < 5f)
									{
										alwaysPlays = true;
									}
									// On WorldBossMini maps, effects from a character on the local
									// player's BattleWhichSide are always shown, whatever the
									// distance.
									if (GameGlobal.GetMapSceneUIClass(GameGlobal.Data.roleData.MapCode) == SceneUIClasses.WorldBossMini && characterById != null && characterById.CastRoleInfo() != null && characterById.CastRoleInfo().RoleData.BattleWhichSide == GameGlobal.Data.roleData.BattleWhichSide)
									{
										alwaysPlays = true;
									}
								}
								if (!alwaysPlays)
								{
									// Random.Range with ints excludes the upper bound, so only a
									// roll of 1 passes. That is one chance in throttleDice.
									int diceRoll = UnityEngine.Random.Range(0, throttleDice);
									// DecoID 500007 passes even on a losing roll.
									if (diceRoll != 1 && effectData.DecoID != 500007)
									{
										return;
									}
								}
							}
							// DecoID 500007 lives one second longer than its packet says, uses the
							// SoulEffect material group and, unlike other effects, is not cut by
							// the low-memory check.
							if (effectData.DecoID == 500007)
							{
								NKEffectLoadMgr.Instance.OnCreateSingleEffect(effectLogicData.Prefab, null, string.Empty, effectData.PosX / 1000f, GameSystem.Instance.SampleTerrainHeight(effectData.PosX / 1000f, effectData.PosY / 1000f), effectData.PosY / 1000f, lifeSeconds + 1f, "SoulEffect", OnAddEffectLoadDoneOther, false);
							}
							else
							{
								// Under low memory, other players' ordinary effects are dropped
								// after all earlier filters have passed.
								if (GameGlobal.ISLowMemory)
								{
									return;
								}
								// Height comes from sampling the terrain at the effect's ground
								// position, since the packet carries only x and y.
								NKEffectLoadMgr.Instance.OnCreateSingleEffect(effectLogicData.Prefab, null, string.Empty, effectData.PosX / 1000f, GameSystem.Instance.SampleTerrainHeight(effectData.PosX / 1000f, effectData.PosY / 1000f), effectData.PosY / 1000f, lifeSeconds, "OtherTcpSkill", OnAddEffectLoadDoneOther, false);
							}
						}
						else
						{
							// Own effects use the SelfTcpSkill material group, except DecoID
							// 210011, which uses the group other players' effects use.
							string materialPathType = "SelfTcpSkill";
							if (effectData.DecoID == 210011)
							{
								materialPathType = "OtherTcpSkill";
							}
							if (effectLogicData != null && effectData != null)
							{
								NKEffectLoadMgr.Instance.OnCreateSingleEffect(effectLogicData.Prefab, null, string.Empty, effectData.PosX / 1000f, GameSystem.Instance.SampleTerrainHeight(effectData.PosX / 1000f, effectData.PosY / 1000f), effectData.PosY / 1000f, lifeSeconds, materialPathType, OnAddEffectLoadDone, false);
							}
						}
					}
				}

				/// <summary>
				/// Load callback for own effects. It zeroes the spawned object's rotation, then
				/// looks up "effect-" plus the request path (path "x/y" gives key "effect-x/y") in
				/// the special-effect table; on a hit it reuses or adds an EffectSpecialControl and
				/// starts it with that row's ID. A null object is ignored.
				/// </summary>
				private void OnAddEffectLoadDone(NKEffectLoadRequest a, GameObject obj, int id)
				{
					if (obj != null)
					{
						obj.transform.eulerAngles = Vector3.zero;
						string key = "effect-" + a.m_path;
						if (DataTableManager.Get<Config_EffectSpecialDataItem>().EffectSpecialNameKeyDic.ContainsKey(key))
						{
							EffectSpecialControl effectSpecialControl = obj.GetComponent<EffectSpecialControl>();
							if (effectSpecialControl == null)
							{
								effectSpecialControl = obj.AddComponent<EffectSpecialControl>();
							}
							effectSpecialControl.OnStart(DataTableManager.Get<Config_EffectSpecialDataItem>().EffectSpecialNameKeyDic[key].ID);
						}
					}
				}

				/// <summary>
				/// Load callback for other players' effects: it only zeroes the rotation and never
				/// attaches EffectSpecialControl.
				/// </summary>
				private void OnAddEffectLoadDoneOther(NKEffectLoadRequest a, GameObject obj, int id)
				{
					if (obj != null)
					{
						obj.transform.eulerAngles = Vector3.zero;
					}
				}

				/// <summary>
				/// Puts a character into a short hit state. Field 1 is the target id and field 2
				/// the hit time passed unchanged to BeHitState; dead or unloaded characters are
				/// skipped, and the navigation agent is stopped first so the character does not
				/// keep walking while stunned.
				/// </summary>
				private void OnBeHitState(TeldeRia.Network.EventSystem.NetworkEventArgs e)
				{
					int.Parse(e.fields[0]);
					int id = int.Parse(e.fields[1]);
					int hitTime = int.Parse(e.fields[2]);
					NKCharacterInfo characterById = WorldSystem.Instance.GetCharacterById(id);
					if (characterById != null && !characterById.IsDead() && characterById.GameObj != null)
					{
						Agent agent = characterById.GameObj.GetComponent<Agent>();
						if (agent != null)
						{
							agent.Stop(false, false);
						}
						characterById.BeHitState(hitTime, false);
					}
				}

				/// <summary>
				/// Heavy-hit variant. Field 0 is the attacker, field 1 the target, field 2 the hit
				/// time; the attacker must resolve to a role (CastRoleInfo not null) and the target
				/// must be alive and loaded. The target gets BeHitState with the heavy flag, and in
				/// two cases also a near-death dissolve effect.
				/// </summary>
				private void OnBeBigHitState(TeldeRia.Network.EventSystem.NetworkEventArgs e)
				{
					int actorId = int.Parse(e.fields[0]);
					int targetId = int.Parse(e.fields[1]);
					int hitTime = int.Parse(e.fields[2]);
					NKCharacterInfo characterById = WorldSystem.Instance.GetCharacterById(actorId);
					NKCharacterInfo targetChar = WorldSystem.Instance.GetCharacterById(targetId);
					if (characterById != null && characterById.CastRoleInfo() != null && targetChar != null && !targetChar.IsDead() && targetChar.GameObj != null)
					{
						Agent agent = targetChar.GameObj.GetComponent<Agent>();
						if (agent != null)
						{
							agent.Stop(false, false);
						}
						targetChar.BeHitState(hitTime, true);
						// The dissolve runs when the local player hits an NPC, or when the target
						// is a coach role on a WorldBossMini map.
						if ((actorId == WorldSystem.Instance.PlayerSelfId && targetChar.IsNpc) || (targetChar.CastRoleInfo() != null && targetChar.CastRoleInfo().RoleData != null && targetChar.CastRoleInfo().RoleData.IsCoach && GameGlobal.GetMapSceneUIClass(-1) == SceneUIClasses.WorldBossMini))
						{
							// Reuses an existing NearDeathControl or adds one, so repeated heavy
							// hits do not stack components.
							NearDeathControl nearDeathControl = targetChar.GameObj.GetComponent<NearDeathControl>();
							if (nearDeathControl == null)
							{
								nearDeathControl = targetChar.GameObj.AddComponent<NearDeathControl>();
							}
							// A dissolve already running is not restarted. The attacker's
							// occupation picks the look: 0 Fire, 1 Ice, 2 Air, 3 Light; any other
							// value starts nothing. Duration is the hit time in seconds, so 1500
							// gives 1.5.
							if (!nearDeathControl.IsStart && WorldSystem.Instance.PlayerSelf != null)
							{
								switch (characterById.CastRoleInfo().RoleData.Occupation)
								{
								case 0:
									nearDeathControl.OnStart(targetChar.GameObj, DissolutionEffectType.Fire, hitTime / 1000f);
									break;
								case 1:
									nearDeathControl.OnStart(targetChar.GameObj, DissolutionEffectType.Ice, hitTime / 1000f);
									break;
								case 2:
									nearDeathControl.OnStart(targetChar.GameObj, DissolutionEffectType.Air, hitTime / 1000f);
									break;
								case 3:
									nearDeathControl.OnStart(targetChar.GameObj, DissolutionEffectType.Light, hitTime / 1000f);
									break;
								}
							}
						}
					}
				}

				private void OnDelEffect(TeldeRia.Network.EventSystem.NetworkEventArgs e)
				{
				}

				/// <summary>
				/// Marks a monster dead. Field 0 is looked up with GetNpcByTypeId; when found, Hp
				/// is set to 0, the map cell entry is removed, the UI is told the HP changed, the
				/// hurt-blood bar is cleared and, for characters with a monster node, a boss HP
				/// event is published too.
				/// </summary>
				private void OnMonsterDeath(TeldeRia.Network.EventSystem.NetworkEventArgs e)
				{
					int dynId = Convert.ToInt32(e.fields[0]);
					NKCharacterInfo npcByTypeId = WorldSystem.Instance.GetNpcByTypeId(dynId);
					if (npcByTypeId != null)
					{
						npcByTypeId.Hp = 0;
						LogicEvnetSystem.Publish("MapCell", "Remove", new object[]
						{
							npcByTypeId.Id
						});
						LogicEvnetSystem.Publish(LogicEventName.EvE_MonsetrHPChange, LogicEventName.GROUP_UI, new object[]
						{
							npcByTypeId.Id
						});
						NpcInfo npcInfo = npcByTypeId.CastNpcInfo();
						if (npcInfo != null)
						{
							WorldSystem.Instance.ClearHurtMonsterInfoBlood(npcInfo, false);
							if (npcInfo.m_monsterNode != null)
							{
								LogicEvnetSystem.Publish(LogicEventName.EvE_BossHPChange, LogicEventName.GROUP_UI, new object[]
								{
									npcByTypeId.Id
								});
							}
						}
					}
				}

				/// <summary>
				/// Works out the gap between local and server clocks. Field 1 is treated as the
				/// local tick count when the request left and field 2 as the server's time; half
				/// the round trip is added to the server time to estimate its value now. With sent
				/// 1000, now 1600 and server 5000, serverTime becomes 5300 and
				/// LocalTimeSubServerTime becomes 1600 - 5300 = -3700. LoadedServerTime is set and
				/// EVE_GOT_NET_TIME is published so waiting code can use the offset.
				/// </summary>
				private void OnTime(TeldeRia.Network.EventSystem.NetworkEventArgs e)
				{
					long sentTicks = Convert.ToInt64(e.fields[1]);
					DateTime dateTime = NKDateTime.Now();
					long nowTicks = dateTime.Ticks;
					long serverTime = Convert.ToInt64(e.fields[2]);
					serverTime += (nowTicks - sentTicks) / 2;
					TimeManager.LocalTimeSubServerTime = nowTicks - serverTime;
					TimeManager.LoadedServerTime = true;
					LogicEvnetSystem.Publish(LogicEventType.EVE_GOT_NET_TIME);
				}

				/// <summary>
				/// Checks only that the packet has five fields. GameGlobal.AssertException takes
				/// the condition and a localized count message; handlers in this class return when
				/// it yields false.
				/// </summary>
				private void OnRoleStatus(TeldeRia.Network.EventSystem.NetworkEventArgs e)
				{
					if (!GameGlobal.AssertException(e.fields.Length == 5, StringUtils.substitute(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPGameCmds)e.CmdID)))
					{
						return;
					}
				}

				/// <summary>
				/// Spawns a table-driven effect. Fields are role id, x, y (thousandths) and effect
				/// id; the id must exist in ConfigEffect, and the asset path is "Specialeffect/"
				/// plus the row's ResName, living one second. Other players' effects are hidden by
				/// HideGameEffect, pass a one-in-four roll unless the id is 20002, and are dropped
				/// under low memory; the local player's effects skip all three.
				/// </summary>
				private void OnEffectStart(TeldeRia.Network.EventSystem.NetworkEventArgs e)
				{
					int roleID = Convert.ToInt32(e.fields[0]);
					int posX = Convert.ToInt32(e.fields[1]);
					int posY = Convert.ToInt32(e.fields[2]);
					int effectId = Convert.ToInt32(e.fields[3]);
					EffectNode effectNode = null;
					if (DataTableManager.Get<ConfigEffect>().EffectConfigDict != null && DataTableManager.Get<ConfigEffect>().EffectConfigDict.ContainsKey(effectId))
					{
						effectNode = DataTableManager.Get<ConfigEffect>().EffectConfigDict[effectId];
					}
					if (effectNode == null)
					{
						return;
					}
					NKCharacterInfo characterById = WorldSystem.Instance.GetCharacterById(roleID);
					float liveTime = 1f;
					string path = $"Specialeffect/{effectNode.ResName}";
					bool isSelfEffect = false;
					if (roleID == WorldSystem.Instance.PlayerSelfId)
					{
						isSelfEffect = true;
					}
					if (!isSelfEffect)
					{
						if (GameGlobal.Data.SysSetting.HideGameEffect)
						{
							return;
						}
						// Random.Range with int bounds returns 0 to 3 here, so only a roll of 1
						// lets the effect through.
						int diceRoll = UnityEngine.Random.Range(0, 4);
						if (diceRoll != 1 && effectId != 20002)
						{
							return;
						}
						if (GameGlobal.ISLowMemory)
						{
							return;
						}
						NKEffectLoadMgr.Instance.OnCreateSingleEffect(path, null, string.Empty, posX / 1000f, GameSystem.Instance.SampleTerrainHeight(posX / 1000f, posY / 1000f), posY / 1000f, liveTime, "OtherTcpSkill", (NKEffectLoadRequest a, GameObject obj, int id) => {}, false);
					}
					else
					{
						NKEffectLoadMgr.Instance.OnCreateSingleEffect(path, null, string.Empty, posX / 1000f, GameSystem.Instance.SampleTerrainHeight(posX / 1000f, posY / 1000f), posY / 1000f, liveTime, "SelfTcpSkill", (NKEffectLoadRequest a, GameObject obj, int id) => {}, false);
					}
				}

				/// <summary>
				/// Applies server damage results to every target in the packet and shows the
				/// floating numbers. It is skipped entirely when client-side fighting is on. For
				/// each target it updates Hp and LifeV, publishes HP events, may forward impacts,
				/// runs death handling, syncs the selected target and finally decides whether to
				/// show numbers. A skillId of -999 also publishes the whole packet for effect
				/// loading after the loop.
				/// </summary>
				private void OnRoleStartDamage(TeldeRia.Network.EventSystem.NetworkEventArgs e)
				{
					if (NDKSporeMgr.Instance.m_bUseClientFight)
					{
						return;
					}
					SpriteSkillDamageData spriteSkillDamageData = e.protoObj as SpriteSkillDamageData;
					if (spriteSkillDamageData == null)
					{
						return;
					}
					// An attack counts as the local player's when the attacker is the player or a
					// pet whose MasterRoleID is the player.
					bool isOwnAttack = spriteSkillDamageData.attacker == WorldSystem.Instance.PlayerSelfId;
					PetsInfo rolePetInfo = WorldSystem.Instance.GetRolePetInfo(spriteSkillDamageData.attacker);
					if (rolePetInfo != null && rolePetInfo.PetMonsterData.MasterRoleID == WorldSystem.Instance.PlayerSelfId)
					{
						isOwnAttack = true;
					}
					int roleLifeChange = 0;
					if (spriteSkillDamageData.enemyList != null)
					{
						// The buff multiplier is summed once per packet and used for every
						// target's display string.
						int buffDemageMultiple = this.getBuffDemageMultiple();
						bool isSelfAttacker = spriteSkillDamageData.attacker == WorldSystem.Instance.PlayerSelfId;
						int i = 0;
						NKCharacterInfo characterById = WorldSystem.Instance.GetCharacterById(spriteSkillDamageData.attacker);
						while (i < spriteSkillDamageData.enemyList.Count)
						{
							DamageTarget damageTarget = spriteSkillDamageData.enemyList[i];
							if (damageTarget != null)
							{
								if (damageTarget.id == WorldSystem.Instance.PlayerSelfId)
								{
									GlobalMethod.MustCreateOtherRole(damageTarget.id);
								}
								NKCharacterInfo targetChar = WorldSystem.Instance.GetCharacterById(damageTarget.id);
								if (targetChar != null)
								{
									// Difference between the new and old Hp before Hp is
									// overwritten: Hp 800 with currLive 650 gives -150, which is
									// passed to the monster blood bar.
									float hpChange = (float)damageTarget.currLive - targetChar.Hp;
									targetChar.Hp = damageTarget.currLive;
									RoleInfo roleInfo = targetChar.CastRoleInfo();
									if (roleInfo != null)
									{
										// roleLifeChange keeps the last role target's life change from this
										// packet and carries over to later targets in the same
										// loop. A value above 0 means the target healed and is
										// shown as a separate number with type -1.
										roleLifeChange = damageTarget.currLive - roleInfo.RoleData.LifeV;
										roleInfo.RoleData.LifeV = damageTarget.currLive;
									}
									// The self HP event is published only when this target is the
									// local player's logic object.
									if (GameSystem.Instance.PlayerSelfInfo != null && targetChar.Id == GameSystem.Instance.PlayerSelfInfo.m_LogicObjectId)
									{
										LogicEvnetSystem.Publish("SelfHpChanged", "RoleData");
									}
									LogicEvnetSystem.Publish(LogicEventName.EvE_MonsetrHPChange, LogicEventName.GROUP_UI, new object[]
									{
										damageTarget.id
									});
									NpcInfo npcInfo = targetChar.CastNpcInfo();
									// Only NPC types 101, 201, 301 and 2800 get the hurt blood
									// bar, and only when the attack is the local player's.
									if (npcInfo != null && isOwnAttack && (npcInfo.NpcType == 101 || npcInfo.NpcType == 201 || npcInfo.NpcType == 301 || npcInfo.NpcType == 2800))
									{
										LogicEvnetSystem.Publish(LogicEventType.Eve_ShowHurtMonsterBlood, new object[]
										{
											npcInfo,
											true,
											hpChange
										});
									}
									if (roleInfo != null && isOwnAttack)
									{
										LogicEvnetSystem.Publish(LogicEventType.Eve_ShowHurtOtherPlayerBlood, new object[]
										{
											roleInfo.Id,
											true
										});
									}
									// For pet or NPC attackers the packet's impactIdList is
									// replayed on this target, once per impact id, as long as the
									// target is alive and has a GameObject. The impact position
									// comes from the target's packet coordinates scaled by 0.001.
									if (characterById != null && (characterById.IsPet || characterById.IsNpc) && spriteSkillDamageData.impactIdList != null)
									{
										using (List<int>.Enumerator enumerator = spriteSkillDamageData.impactIdList.GetEnumerator())
										{
											while (enumerator.MoveNext())
											{
												int current = enumerator.Current;
												NKCharacterInfo attackerChar = WorldSystem.Instance.GetCharacterById(spriteSkillDamageData.attacker);
												if (attackerChar != null && !targetChar.IsDead() && null != GameSystem.Instance.GetGameObject(targetChar.Id))
												{
													ScriptRuntime.Vector3 position = new ScriptRuntime.Vector3(damageTarget.posX * 0.001f, 0f, damageTarget.posY * 0.001f);
													ImpactSystem.ImpactSystem.Instance.SendImpactToCharacter(attackerChar, current, targetChar.Id, spriteSkillDamageData.skillId, -1, new ScriptRuntime.Vector3(attackerChar.Pos.x, attackerChar.Pos.y, attackerChar.Pos.z), targetChar.MovementStateInfo.GetFaceDir(), string.Empty, position.X, position.Z);
												}
											}
										}
									}
									// Death handling runs after Hp was updated from currLive, so
									// IsDead reflects this packet.
									if (targetChar.IsDead())
									{
										LogicEvnetSystem.Publish("MapCell", "Remove", new object[]
										{
											targetChar.Id
										});
										// Stops movement, strips all buffs and, for player
										// characters only, clears role effects on the model.
										if (targetChar.GameObj != null)
										{
											Agent agent = targetChar.GameObj.GetComponent<Agent>();
											if (agent != null)
											{
												agent.Stop(false, false);
											}
											targetChar.RemoveAllBuff();
											if (!targetChar.IsPet && !targetChar.IsNpc)
											{
												GameGlobal.ClearRoleEff(targetChar.GameObj.transform, false, true);
											}
										}
										if (roleInfo != null)
										{
											// When the local player killed a role, the current
											// target is cleared if it was that role, and a battle
											// chat line is added when the role's life changed in
											// this packet.
											if (isSelfAttacker)
											{
												if (WorldSystem.Instance.TragetCharInfo != null && WorldSystem.Instance.TragetCharInfo.Id == roleInfo.Id)
												{
													WorldSystem.Instance.ClearTargetCharInfo();
												}
												if (roleLifeChange != 0)
												{
													LogicEvnetSystem.Publish("Chat", "AddBattle", new object[]
													{
														roleInfo.RoleData.RoleName
													});
												}
											}
											WorldSystem.Instance.ClearHurtOtherPlayerInfoBlood(roleInfo.Id, false);
										}
										if (npcInfo != null)
										{
											WorldSystem.Instance.ClearHurtMonsterInfoBlood(npcInfo, false);
										}
										// The death effect plays once, while DeadTime is not yet
										// set, and only for local kills of NPCs whose type is not
										// 401 or for coach roles. A running near-death dissolve is
										// stopped so it does not fight with the death effect.
										if (targetChar.DeadTime <= 0L && ((isSelfAttacker && targetChar.IsNpc && targetChar.CastNpcInfo() != null && targetChar.CastNpcInfo().NpcType != 401) || (targetChar.CastRoleInfo() != null && targetChar.CastRoleInfo().RoleData.IsCoach)))
										{
											this.DeathEffect(targetChar, spriteSkillDamageData.skillId);
											if (targetChar.GameObj != null)
											{
												NearDeathControl nearDeathControl = targetChar.GameObj.GetComponent<NearDeathControl>();
												if (nearDeathControl != null)
												{
													nearDeathControl.OnStop();
												}
											}
										}
									}
									// When the hit character is the selected target, the cached
									// SystemMonsters life and the boss HP panel are kept in step
									// with the packet.
									if (WorldSystem.Instance.TragetCharInfo != null && damageTarget.id == WorldSystem.Instance.TragetCharInfo.Id)
									{
										NpcInfo targetNpcInfo = targetChar.CastNpcInfo();
										if (GameGlobal.Data.SystemMonsters.ContainsKey(targetChar.Id))
										{
											GameGlobal.Data.SystemMonsters[targetChar.Id].LifeV = damageTarget.currLive;
										}
										if (targetNpcInfo != null && targetNpcInfo.m_monsterNode != null)
										{
											LogicEvnetSystem.Publish(LogicEventName.EvE_BossHPChange, LogicEventName.GROUP_UI, new object[]
											{
												targetChar.Id
											});
										}
									}
								}
								// isOwnTarget means the target belongs to the local player: the player
								// itself or the player's own pet. Numbers are shown only when the
								// target is the local player's, or the attacker is (isOwnAttack).
								bool isOwnTarget = true;
								// Resolves the object the number floats over: a role first, then
								// an NPC, then a pet. A pet counts as the local player's when its
								// MasterRoleID matches.
								GameObject targetObject = null;
								RoleInfo targetRoleInfo = WorldSystem.Instance.GetRoleInfo(damageTarget.id);
								if (targetRoleInfo == null)
								{
									isOwnTarget = false;
									NpcInfo targetNpc = WorldSystem.Instance.GetNpcInfo(damageTarget.id);
									if (targetNpc != null)
									{
										targetObject = targetNpc.GameObj;
									}
									if (targetNpc == null)
									{
										PetsInfo targetPetInfo = WorldSystem.Instance.GetRolePetInfo(damageTarget.id);
										if (targetPetInfo != null)
										{
											if (targetPetInfo.PetMonsterData.MasterRoleID == WorldSystem.Instance.PlayerSelfId)
											{
												isOwnTarget = true;
											}
											targetObject = targetPetInfo.GameObj;
										}
									}
								}
								else
								{
									if (damageTarget.id != WorldSystem.Instance.PlayerSelfId)
									{
										isOwnTarget = false;
									}
									targetObject = targetRoleInfo.GameObj;
								}
								if (isOwnTarget || isOwnAttack)
								{
									if (targetObject != null)
									{
										// The packet's damage type is shifted down by one for the
										// UI, so type 1 becomes 0; -1 is used below for healing.
										int damageType = damageTarget.demageType - 1;
										string damageValue = damageTarget.damage.ToString();
										// For local-player hits on monsters under a damage
										// multiplier, the number is split into base and letters:
										// damage 1250 with multiplier 5 shows "250*F". Integer
										// division truncates, so 1251 also gives 250.
										if (isSelfAttacker && targetChar.CastNpcInfo() != null && targetChar.CastNpcInfo().m_monsterNode != null && buffDemageMultiple > 0)
										{
											string demageMultipleStr = this.getDemageMultipleStr(buffDemageMultiple);
											int baseDamage = damageTarget.damage / buffDemageMultiple;
											damageValue = $"{baseDamage.ToString()}*{demageMultipleStr}";
										}
										LogicEvnetSystem.Publish(LogicEventName.EVE_DamageUI, LogicEventName.GROUP_UI, new object[]
										{
											targetObject,
											damageType,
											damageValue,
											isOwnTarget
										});
									}
									// A positive roleLifeChange adds a second number of type -1
									// over the same object.
									if (roleLifeChange > 0)
									{
										LogicEvnetSystem.Publish(LogicEventName.EVE_DamageUI, LogicEventName.GROUP_UI, new object[]
										{
											targetObject,
											-1,
											roleLifeChange.ToString(),
											isOwnTarget
										});
									}
								}
							}
							i++;
						}
					}
					if (spriteSkillDamageData.skillId == -999)
					{
						LogicEvnetSystem.Publish(LogicEventName.EVE_LoadEffect, LogicEventName.GROUP_UI, new object[]
						{
							spriteSkillDamageData
						});
					}
				}

				/// <summary>
				/// Plays the dissolve death effect for a monster the local player killed. The look
				/// comes from the local player's occupation: 0 fire, 1 ice, 2 poison asset for Air,
				/// 3 the Light asset; other occupations leave the path empty. Nothing plays in
				/// power saving, low memory or with effects hidden.
				/// </summary>
				private void DeathEffect(NKCharacterInfo enemyChar, int skillId)
				{
					if (WorldSystem.Instance.PowerSavingMode)
					{
						return;
					}
					if (enemyChar == null || enemyChar.GameObj == null)
					{
						return;
					}
					if (WorldSystem.Instance.PlayerSelf == null)
					{
						return;
					}
					int occupation = WorldSystem.Instance.PlayerSelf.Occupation;
					string path = string.Empty;
					DissolutionEffectType dissolutionEffectType = DissolutionEffectType.None;
					switch(occupation)
					{
					case 0:
						dissolutionEffectType = DissolutionEffectType.Fire;
						break;
					case 1:
						dissolutionEffectType = DissolutionEffectType.Ice;
						break;
					case 2:
						dissolutionEffectType = DissolutionEffectType.Air;
						break;
					case 3:
						dissolutionEffectType = DissolutionEffectType.Light;
						break;
					}
					switch(dissolutionEffectType)
					{
					case DissolutionEffectType.Ice:
						path = "specialeffect/death_ice_2.unity3d";
						break;
					case DissolutionEffectType.Fire:
						path = "specialeffect/death_fire_2.unity3d";
						break;
					case DissolutionEffectType.Air:
						path = "specialeffect/death_poison_2.unity3d";
						break;
					case DissolutionEffectType.Light:
						path = "specialeffect/death_naima_2.unity3d";
						break;
					}
					if (GameGlobal.ISLowMemory)
					{
						return;
					}
					if (GameGlobal.Data.SysSetting.HideGameEffect)
					{
						return;
					}
					// Asks the HitEffect pool for a three-second effect. If one comes back at once
					// it is moved to the enemy's Effectroot, turned to face the local player,
					// shown, and the enemy model is hidden; without an Effectroot the effect is
					// hidden instead.
					GameObject effectObject = NKEffectLoadMgr.Instance.OnCreateEffectFromPool("HitEffect", path, 3f, true, NKPoolObject.PoolHideType.disable, null) as GameObject;
					if (effectObject != null)
					{
						GameUtility.ReplaceLayerInChildren(effectObject, LayerMask.NameToLayer("Monster"));
						Transform effectRoot = GameSystem.FindChildRecursive(enemyChar.GameObj.transform, "Effectroot");
						if (effectRoot != null)
						{
							effectObject.transform.SetParent(null);
							effectObject.transform.position = effectRoot.position;
							if (WorldSystem.Instance.PlayerSelf != null && WorldSystem.Instance.PlayerSelf.GameObj != null)
							{
								Vector3 toPlayer = WorldSystem.Instance.PlayerSelf.GameObj.transform.position - enemyChar.GameObj.transform.position;
								effectObject.transform.forward = toPlayer.normalized;
							}
							effectObject.SetActive(true);
							enemyChar.GameObj.SetActive(false);
						}
						else
						{
							effectObject.SetActive(false);
						}
					}
					else
					{
						// When the pool has nothing ready, loading is registered with the enemy's
						// GameObject passed along, and LoadHitEffDoneCallBack finishes the job.
						NKEffectLoadMgr.Instance.OnRegistCallBack(path, LoadHitEffDoneCallBack, false, enemyChar.GameObj, null, null, null, null, null, null, true);
					}
				}

				/// <summary>
				/// Finishes DeathEffect after an asynchronous load. It reads the enemy object from
				/// m_sysUser, takes a pooled object for the loaded asset, places it at Effectroot
				/// with identity rotation, shows it and hides the enemy. Any missing piece stops
				/// the callback with nothing shown.
				/// </summary>
				private void LoadHitEffDoneCallBack(NKAssetBundleLoadRequest req)
				{
					GameObject loadedAsset = req.m_loadObj as GameObject;
					if (loadedAsset == null)
					{
						return;
					}
					GameObject enemyObject = req.m_sysUser as GameObject;
					if (enemyObject == null)
					{
						return;
					}
					NKPoolObject nKPoolObject = TeldeRiaObjectPoolMgr.Instance.OnGetPoolObject("HitEffect", req.m_path, loadedAsset, 3f, true, NKPoolObject.PoolHideType.disable);
					if (nKPoolObject == null)
					{
						return;
					}
					GameObject effectObject = nKPoolObject.m_object;
					if (effectObject == null)
					{
						return;
					}
					GameUtility.ReplaceLayerInChildren(effectObject, LayerMask.NameToLayer("Monster"));
					Transform effectRoot = GameSystem.FindChildRecursive(enemyObject.transform, "Effectroot");
					if (effectRoot != null)
					{
						effectObject.transform.SetParent(null);
						effectObject.transform.position = effectRoot.position;
						effectObject.transform.rotation = Quaternion.identity;
						effectObject.SetActive(true);
						enemyObject.SetActive(false);
					}
					else
					{
						effectObject.SetActive(false);
					}
				}

				/// <summary>
				/// Starts a five-second near-death dissolve on a monster, chosen through a chain of
				/// tables. The skill row is skillId * 1000 + 1 (42 gives 42001); its DongTeID picks
				/// an animation-effect row, whose DissolutionId picks the dissolution row that
				/// supplies _NearDeathEffectType. Monsters with a nonzero TransferDissolveID, and
				/// dead or unloaded ones, are left alone.
				/// </summary>
				private void NearDeathEffect(NKCharacterInfo enemyChar, int skillId)
				{
					MonsterNode monsterNode = enemyChar.CastNpcInfo().m_monsterNode;
					if (monsterNode == null)
					{
						return;
					}
					if (monsterNode.TransferDissolveID != 0)
					{
						return;
					}
					SkillLogicData skillLogicData = DataTableManager.Get<ConfigSkill>().GetSkillLogicData(skillId * 1000 + 1);
					if (skillLogicData == null)
					{
						return;
					}
					if (!DataTableManager.Get<Config_AnimationEffectDataItem>()._Dict.ContainsKey(skillLogicData.DongTeID))
					{
						return;
					}
					AnimationEffectDataItem animationEffectDataItem = DataTableManager.Get<Config_AnimationEffectDataItem>()._Dict[skillLogicData.DongTeID];
					if (animationEffectDataItem == null)
					{
						return;
					}
					if (!DataTableManager.Get<Config_AE_DissolutionDataItem>()._Dict.ContainsKey(animationEffectDataItem.DissolutionId))
					{
						return;
					}
					AE_DissolutionDataItem aE_DissolutionDataItem = DataTableManager.Get<Config_AE_DissolutionDataItem>()._Dict[animationEffectDataItem.DissolutionId];
					if (aE_DissolutionDataItem == null)
					{
						return;
					}
					if (enemyChar.GameObj == null)
					{
						return;
					}
					if (enemyChar.IsDead())
					{
						return;
					}
					NearDeathControl nearDeathControl = enemyChar.GameObj.GetComponent<NearDeathControl>();
					if (nearDeathControl == null)
					{
						nearDeathControl = enemyChar.GameObj.AddComponent<NearDeathControl>();
					}
					nearDeathControl.OnStart(enemyChar.GameObj, aE_DissolutionDataItem._NearDeathEffectType, 5f);
					// 5000 matches the five-second dissolve above if BeHitState takes
					// milliseconds, as the other callers pass packet hit times.
					enemyChar.BeHitState(5000f, true);
				}

				/// <summary>
				/// Turns a multiplier into letters, one per decimal digit: 7 gives "H" and 23 gives
				/// "CD". Only the tens and units are looked up, so 105 gives an empty tens part
				/// plus "F".
				/// </summary>
				private string getDemageMultipleStr(int value)
				{
					string letters = string.Empty;
					if (value > 9)
					{
						letters += this.getMultipleStr(value / 10);
					}
					return letters + this.getMultipleStr(value % 10);
				}

				/// <summary>
				/// Maps one digit to a letter, 0 to "A" up through 9 to "J"; anything else gives an
				/// empty string.
				/// </summary>
				private string getMultipleStr(int value)
				{
					switch (value)
					{
					case 0:
						return "A";
					case 1:
						return "B";
					case 2:
						return "C";
					case 3:
						return "D";
					case 4:
						return "E";
					case 5:
						return "F";
					case 6:
						return "G";
					case 7:
						return "H";
					case 8:
						return "I";
					case 9:
						return "J";
					default:
						return string.Empty;
					}
				}

				/// <summary>
				/// Adds DemageMultiple over every buff on the local player, so buffs of 2 and 3
				/// give 5. Returns 0 when no role exists or PlayerSelf is null; OnRoleStartDamage
				/// treats 0 as no multiplier.
				/// </summary>
				private int getBuffDemageMultiple()
				{
					int multipleSum = 0;
					if (GameGlobal.IsRoleExist() && WorldSystem.Instance.PlayerSelf != null)
					{
						List<Buff> buffs = WorldSystem.Instance.PlayerSelf.m_buffs;
						for (int i = 0; i < buffs.Count; i++)
						{
							Buff buff = buffs[i];
							multipleSum += buff.DemageMultiple;
						}
					}
					return multipleSum;
				}

				/// <summary>
				/// Replays a server impact on each listed target. With client-side fighting on, the
				/// local player's own impacts are skipped; each loaded target gets
				/// SendImpactToCharacter with the caster's position, the target's facing and the
				/// packet position scaled by 0.001.
				/// </summary>
				private void OnRoleStartImpact(TeldeRia.Network.EventSystem.NetworkEventArgs e)
				{
					SpriteSkillImpactData spriteSkillImpactData = e.protoObj as SpriteSkillImpactData;
					if (NDKSporeMgr.Instance.m_bUseClientFight && spriteSkillImpactData.roleID == GameSystem.Instance.PlayerSelfInfo.RoleID)
					{
						return;
					}
					// A caster that is not loaded on this client has no position, so the packet is
					// dropped.
					NKCharacterInfo characterById = WorldSystem.Instance.GetCharacterById(spriteSkillImpactData.roleID);
					if (characterById == null)
					{
						return;
					}
					foreach (ImpactTarget impactTarget in spriteSkillImpactData.enemyList)
					{
						NKCharacterInfo targetChar = WorldSystem.Instance.GetCharacterById(impactTarget.id);
						if (targetChar != null)
						{
							ScriptRuntime.Vector3 position = new ScriptRuntime.Vector3(impactTarget.posX * 0.001f, 0f, impactTarget.posY * 0.001f);
							ImpactSystem.ImpactSystem.Instance.SendImpactToCharacter(characterById, spriteSkillImpactData.impactId, impactTarget.id, spriteSkillImpactData.skillId, -1, new ScriptRuntime.Vector3(characterById.Pos.x, characterById.Pos.y, characterById.Pos.z), targetChar.MovementStateInfo.GetFaceDir(), string.Empty, position.X, position.Z);
						}
					}
				}

				/// <summary>
				/// Tells the server a linked skill ended, as "sessionRoleId:skillID" (role 7 and
				/// skill 42 give "7:42"). The text always uses the session's role id, while roleId
				/// only decides whether HideGameEffect suppresses the send.
				/// </summary>
				public void SendLinkedEffectEnd(int roleId, int skillID)
				{
					NKDebugTool.LogWarning("SendLinkedEffectEnd : skillid == " + skillID);
					if (GameGlobal.Data.SysSetting.HideGameEffect && roleId != WorldSystem.Instance.PlayerSelfId)
					{
						return;
					}
					string buf = string.Empty;
					buf = StringUtils.substitute("{0}:{1}", GameGlobal.Data.CurrentSession.RoleID, skillID);
					GameSystem.Instance.NetworkManager.TcpClient().SendData(TCPSendPacket.MakeTCPOutPacket(GameSystem.Instance.NetworkManager.TcpClient().OutPacketPool, buf, (int)TCPGameCmds.CMD_SPR_SKILL_BREAK));
				}

				/// <summary>
				/// Ends a linked effect. Field 0 is the character and field 1 a base skill id; the
				/// current skill is interrupted only when its SkillId divided by 1000 matches, so
				/// 42003 matches 42. Linked effects on the view are cleared in every case where the
				/// character is found.
				/// </summary>
				private void OnLikedEffectEnd(TeldeRia.Network.EventSystem.NetworkEventArgs e)
				{
					if (!GameGlobal.AssertException(e.fields.Length == 2, StringUtils.substitute(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPGameCmds)e.CmdID)))
					{
						return;
					}
					int id = Convert.ToInt32(e.fields[0]);
					int baseSkillId = Convert.ToInt32(e.fields[1]);
					NKCharacterInfo characterById = WorldSystem.Instance.GetCharacterById(id);
					if (characterById != null)
					{
						SkillInfo curSkillInfo = characterById.SkillStateInfo.GetCurSkillInfo();
						if (curSkillInfo != null && curSkillInfo.SkillId / 1000 == baseSkillId)
						{
							// The local player's skill is also stopped in GameSkillSystem before
							// the controller interrupt.
							if (id == WorldSystem.Instance.PlayerSelfId)
							{
								GameModule.Skill.GameSkillSystem.Instance.StopSkill(id, true);
							}
							characterById.SkillController.ForceInterruptCurSkill();
						}
						characterById.View.ClearLikedEffect(false, 0);
					}
				}

				/// <summary>
				/// Draws a linked beam between two characters. Field 0 is the caster and field 1
				/// the target; both need GameObjects. The beam runs from the caster's left-hand
				/// bone to the target's Skilleffect node and is stored in View.m_LinkedEffect,
				/// which is what OnLikedEffectEnd clears.
				/// </summary>
				private void OnLikedEffect(TeldeRia.Network.EventSystem.NetworkEventArgs e)
				{
					if (WorldSystem.Instance.PowerSavingMode)
					{
						return;
					}
					if (!GameGlobal.AssertException(e.fields.Length == 3, StringUtils.substitute(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPGameCmds)e.CmdID)))
					{
						return;
					}
					int id = Convert.ToInt32(e.fields[0]);
					if (GameGlobal.Data.SysSetting.HideGameEffect && id != WorldSystem.Instance.PlayerSelfId)
					{
						return;
					}
					int targetId = Convert.ToInt32(e.fields[1]);
					int num = Convert.ToInt32(e.fields[2]);
					NKCharacterInfo characterById = WorldSystem.Instance.GetCharacterById(id);
					NKCharacterInfo targetChar = WorldSystem.Instance.GetCharacterById(targetId);
					if (characterById != null && characterById.GameObj != null)
					{
						if (targetChar != null && targetChar.GameObj != null)
						{
							LinkedEffect linkedEffect = new LinkedEffect();
							linkedEffect.init("specialeffect/linked01.unity3d", characterById.GameObj, "Dummy001/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Spine2/Bip001 Neck/Bip001 L Clavicle/Bip001 L UpperArm/Bip001 L Forearm/Bip001 L Hand", Vector3.zero, targetChar.GameObj, "Skilleffect");
							characterById.View.m_LinkedEffect.Add(linkedEffect);
						}
					}
				}

				/// <summary>
				/// Plays a skill cast reported by the server. Skill ids are base * 1000 + level, as
				/// the SkillDataList lookup below rebuilds them. Pets announce their skill to the
				/// UI when the fight involves the local player; characters still loading only get
				/// cooldown handling through ForceSetSkillAttackData. Other characters are
				/// re-positioned and forced into the skill; for the local player only the server
				/// cooldown is applied.
				/// </summary>
				private void OnRoleStartSkill(TeldeRia.Network.EventSystem.NetworkEventArgs e)
				{
					if (NDKSporeMgr.Instance.m_bUseClientFight)
					{
						return;
					}
					SpriteSkillAttackData spriteSkillAttackData = e.protoObj as SpriteSkillAttackData;

					if (spriteSkillAttackData != null)
					{
						SkillLogicData skillLogicData = DataTableManager.Get<ConfigSkill>().GetSkillLogicData(spriteSkillAttackData.skillId);
						if (skillLogicData == null)
						{
							return;
						}
						NKCharacterInfo characterById = WorldSystem.Instance.GetCharacterById(spriteSkillAttackData.roleID);
						if (characterById == null)
						{
							return;
						}
						if (characterById.IsPet)
						{
							// A pet's cast involves the local player when the pet is the player's,
							// or its enemy is the player or the player's pet.
							bool concernsSelf = false;
							PetsInfo petsInfo = characterById.CastRolePetInfo();
							if (petsInfo != null)
							{
								if (petsInfo.PetMonsterData.MasterRoleID == WorldSystem.Instance.PlayerSelfId)
								{
									concernsSelf = true;
								}
								else if (spriteSkillAttackData.enemy == WorldSystem.Instance.PlayerSelfId)
								{
									concernsSelf = true;
								}
								else
								{
									PetsInfo rolePetInfo = WorldSystem.Instance.GetRolePetInfo(spriteSkillAttackData.enemy);
									if (rolePetInfo != null && rolePetInfo.PetMonsterData.MasterRoleID == WorldSystem.Instance.PlayerSelfId)
									{
										concernsSelf = true;
									}
								}
							}
							if (concernsSelf)
							{
								PetSkillDataItem petSkillItemBySkillID = DataTableManager.Get<ConfigPetSkillData>().GetPetSkillItemBySkillID(spriteSkillAttackData.skillId / 1000);
								if (petSkillItemBySkillID != null)
								{
									LogicEvnetSystem.Publish(LogicEventName.EVE_PetStartSkill, LogicEventName.GROUP_UI, new object[]
									{
										spriteSkillAttackData.roleID,
										spriteSkillAttackData.skillId / 1000
									});
								}
							}
						}
						// Model loading is not finished, so the cast is not animated; cooldowns
						// still update for the local player.
						if (!characterById.m_IsCompleted)
						{
							NKDebugTool.Log("角色加载未完成，直接跳过");
							this.ForceSetSkillAttackData(spriteSkillAttackData, characterById);
							return;
						}
						if (spriteSkillAttackData.roleID != WorldSystem.Instance.PlayerSelfId)
						{
							if (characterById != null)
							{
								if (characterById.SkillController == null)
								{
									return;
								}
								// Any skill in progress is cut off first, so the server's cast
								// replaces it.
								characterById.SkillController.ForceInterruptCurSkill();
								if (characterById.IsNpc || characterById.IsPet)
								{
									// Only SkillType 0 is driven for NPCs and pets; other types
									// get the interrupt and nothing more.
									if (skillLogicData.SkillType == 0)
									{
										int roleX = spriteSkillAttackData.roleX;
										int roleY = spriteSkillAttackData.roleY;
										GameSystem.Instance.SampleTerrainHeight(roleX / 1000f, roleY / 1000f);
										GameObject casterObject = GameSystem.Instance.GetGameObject(spriteSkillAttackData.roleID);
										if (casterObject != null)
										{
											Agent agent = casterObject.GetComponent<Agent>();
											if (agent != null)
											{
												agent = casterObject.GetComponent<Agent>();
												// The caster walks to the server's cast position at
												// its own MoveSpeed, then faces the packet angle.
												agent.SetDestination(new Vector3(roleX / 1000f, GameSystem.Instance.SampleTerrainHeight(roleX / 1000f, roleY / 1000f), roleY / 1000f), false, characterById.MoveSpeed, false);
											}
										}
										if (characterById.MovementStateInfo != null)
										{
											characterById.MovementStateInfo.SetFaceDir((float)spriteSkillAttackData.angle);
										}
										if (characterById.MovementStateInfo != null)
										{
											characterById.MovementStateInfo.SetMoveDir((float)spriteSkillAttackData.angle);
										}
										NKCharacterInfo enemyChar = WorldSystem.Instance.GetCharacterById(spriteSkillAttackData.enemy);
										if (characterById.View != null)
										{
											GameObject actorObject = GameSystem.Instance.GetGameObject(characterById.View.Actor);
											if (actorObject != null)
											{
												GameModule.Skill.GameSkillSystem.ChangeDir(actorObject, (float)spriteSkillAttackData.angle);
												if (enemyChar != null)
												{
													characterById.SkillController.ForceStartSkill(spriteSkillAttackData.skillId, enemyChar);
												}
											}
										}
										// Pets record the time of their last fight; boss NPC types
										// 401, 301 and 2100 announce their role target to
										// BossFaceUI.
										if (characterById.IsPet)
										{
											characterById.LastFightTime = Time.time;
										}
										else if (enemyChar != null)
										{
											NpcInfo npcInfo = characterById.CastNpcInfo();
											RoleInfo roleInfo = enemyChar.CastRoleInfo();
											if ((npcInfo.NpcType == 401 || npcInfo.NpcType == 301 || npcInfo.NpcType == 2100) && roleInfo != null)
											{
												LogicEvnetSystem.Publish("BossAttackTarget", "BossFaceUI", new object[]
												{
													spriteSkillAttackData.roleID,
													spriteSkillAttackData.enemy,
													roleInfo.RoleData.RoleName
												});
											}
										}
									}
								}
								else
								{
									GameObject casterObject = GameSystem.Instance.GetGameObject(spriteSkillAttackData.roleID);
									NKCharacterInfo enemyChar = WorldSystem.Instance.GetCharacterById(spriteSkillAttackData.enemy);
									if (casterObject != null)
									{
										int roleX = spriteSkillAttackData.roleX;
										int roleY = spriteSkillAttackData.roleY;
										// Other players are snapped straight to the cast position
										// before the skill starts, unlike NPCs, which walk there.
										casterObject.transform.position = new Vector3(roleX / 1000f, GameSystem.Instance.SampleTerrainHeight(roleX / 1000f, roleY / 1000f), roleY / 1000f);
										casterObject.GetComponent<Agent>().SetDestination(new Vector3(roleX / 1000f, GameSystem.Instance.SampleTerrainHeight(roleX / 1000f, roleY / 1000f), roleY / 1000f), false, 1f, true);
										characterById.SkillController.OtherPlayerForceStartSkill(spriteSkillAttackData.skillId, (float)spriteSkillAttackData.angle, enemyChar);
									}
								}
							}
						}
						else
						{
							if (characterById.SkillStateInfo == null)
							{
								return;
							}
							// Applies the server's cooldown to the local player's skill. If the
							// exact skill id is unknown, the base id is matched in SkillDataList
							// and rebuilt with the stored level: SkillID 42 at level 3 gives
							// 42003. The loop stops at the first base-id match even if that lookup
							// fails.
							SkillInfo skillInfoById = characterById.SkillStateInfo.GetSkillInfoById(spriteSkillAttackData.skillId);
							if (skillInfoById != null)
							{
								skillInfoById.ConfigData.CD = spriteSkillAttackData.SkillCds;
								float cdEndTime = skillInfoById.BeginCD(characterById);
								int key = spriteSkillAttackData.skillId / 1000;
								GameGlobal.Data.m_AutoFightSkillCdEndTime[key] = cdEndTime;
								LogicEvnetSystem.Publish(LogicEventName.EVE_SKILL_CD, LogicEventName.GROUP_UI, new object[]
								{
									skillInfoById.Category,
									spriteSkillAttackData.SkillCds
								});
							}
							else if (GameGlobal.Data != null && GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.SkillDataList != null)
							{
								for (int i = 0; i < GameGlobal.Data.roleData.SkillDataList.Count; i++)
								{
									if (GameGlobal.Data.roleData.SkillDataList[i].SkillID == spriteSkillAttackData.skillId / 1000)
									{
										int skillId = GameGlobal.Data.roleData.SkillDataList[i].SkillID * 1000 + GameGlobal.Data.roleData.SkillDataList[i].SkillLevel;
										skillInfoById = characterById.SkillStateInfo.GetSkillInfoById(skillId);
										if (skillInfoById != null)
										{
											skillInfoById.ConfigData.CD = spriteSkillAttackData.SkillCds;
											skillInfoById.BeginCD(characterById);
											LogicEvnetSystem.Publish(LogicEventName.EVE_SKILL_CD, LogicEventName.GROUP_UI, new object[]
											{
												skillInfoById.Category,
												spriteSkillAttackData.SkillCds
											});
										}
										break;
									}
								}
							}
						}
					}
				}

				/// <summary>
				/// Cooldown update for a cast that arrives before the character finished loading.
				/// It applies only when the cast is the local role's; the body follows the same
				/// exact-id then level-rebuild lookup as the self branch of OnRoleStartSkill.
				/// </summary>
				private void ForceSetSkillAttackData(SpriteSkillAttackData skillData, NKCharacterInfo cb)
				{
					if (skillData == null || cb == null)
					{
						return;
					}
					if (skillData.roleID != GameGlobal.Data.RoleID || cb.SkillStateInfo == null)
					{
						return;
					}
					SkillInfo skillInfoById = cb.SkillStateInfo.GetSkillInfoById(skillData.skillId);
					if (skillInfoById != null)
					{
						skillInfoById.ConfigData.CD = skillData.SkillCds;
						float cdEndTime = skillInfoById.BeginCD(cb);
						int key = skillData.skillId / 1000;
						GameGlobal.Data.m_AutoFightSkillCdEndTime[key] = cdEndTime;
						LogicEvnetSystem.Publish(LogicEventName.EVE_SKILL_CD, LogicEventName.GROUP_UI, new object[]
						{
							skillInfoById.Category,
							skillData.SkillCds
						});
					}
					else if (GameGlobal.Data != null && GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.SkillDataList != null)
					{
						for (int i = 0; i < GameGlobal.Data.roleData.SkillDataList.Count; i++)
						{
							if (GameGlobal.Data.roleData.SkillDataList[i].SkillID == skillData.skillId / 1000)
							{
								int skillId = GameGlobal.Data.roleData.SkillDataList[i].SkillID * 1000 + GameGlobal.Data.roleData.SkillDataList[i].SkillLevel;
								skillInfoById = cb.SkillStateInfo.GetSkillInfoById(skillId);
								if (skillInfoById != null)
								{
									skillInfoById.ConfigData.CD = skillData.SkillCds;
									skillInfoById.BeginCD(cb);
									LogicEvnetSystem.Publish(LogicEventName.EVE_SKILL_CD, LogicEventName.GROUP_UI, new object[]
									{
										skillInfoById.Category,
										skillData.SkillCds
									});
								}
								break;
							}
						}
					}
				}

				/// <summary>
				/// Reports a failed map change. Field 6 is the result; any negative value clears
				/// WaitingForMapChange and shows a hint, with -1001 and -1002 getting their own
				/// texts and -1003 showing none. Non-negative results change nothing here.
				/// </summary>
				private void OnChangeMap(TeldeRia.Network.EventSystem.NetworkEventArgs e)
				{
					if (!GameGlobal.AssertException(e.fields.Length == 7, StringUtils.substitute(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPGameCmds)e.CmdID)))
					{
						return;
					}
					int result = Convert.ToInt32(e.fields[6]);
					if (result < 0)
					{
						GameGlobal.Data.WaitingForMapChange = false;
						if (result == -1001)
						{
							LogicEvnetSystem.Publish(LogicEventName.EVE_HINT_MSG, LogicEventName.GROUP_UI, new object[]
							{
								StringUtils.substitute(GameGlobal.GetLang("角色转生次数不够，无法切换地图"))
							});
						}
						else
						{
							if (result == -1002)
							{
								LogicEvnetSystem.Publish(LogicEventName.EVE_HINT_MSG, LogicEventName.GROUP_UI, new object[]
								{
									StringUtils.substitute(GameGlobal.GetLang("角色级别不够，无法切换地图"))
								});
								return;
							}
							if (result != -1003)
							{
								LogicEvnetSystem.Publish(LogicEventName.EVE_HINT_MSG, LogicEventName.GROUP_UI, new object[]
								{
									StringUtils.substitute(GameGlobal.GetLang("切换地图时错误: {0}"), result)
								});
							}
						}
					}
				}

				/// <summary>
				/// Removes each id in the decoded list through RemoveRole, in list order; a missing
				/// list does nothing.
				/// </summary>
				private void OnRoleLeaveList(TeldeRia.Network.EventSystem.NetworkEventArgs e)
				{
					List<int> roleIds = e.protoObj as List<int>;
					if (roleIds != null)
					{
						for (int i = 0; i < roleIds.Count; i++)
						{
							this.RemoveRole(roleIds[i]);
						}
					}
				}

				/// <summary>
				/// Removes one leaving character. If it is an NPC of type 401, the boss battle view
				/// flag is reset and a battle-state refresh is published before removal.
				/// </summary>
				private void OnRoleLeave(TeldeRia.Network.EventSystem.NetworkEventArgs e)
				{
					if (!GameGlobal.AssertException(e.fields.Length == 2, StringUtils.substitute(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPGameCmds)e.CmdID)))
					{
						return;
					}
					int roleID = Convert.ToInt32(e.fields[0]);
					if (WorldSystem.Instance.GetCharacterById(roleID) != null && WorldSystem.Instance.GetCharacterById(roleID).CastNpcInfo() != null && WorldSystem.Instance.GetCharacterById(roleID).CastNpcInfo().NpcType == 401)
					{
						GameGlobal.bossBattleView = false;
						LogicEvnetSystem.Publish(LogicEventType.EVE_RefreshBattleState);
					}
					this.RemoveRole(roleID);
				}

				/// <summary>
				/// Removes a character of any kind from client state. The pending move is dropped
				/// and, for ids above 1000 that are other roles, the shown-role count is reduced.
				/// For anyone but the local player, the role caches, name colour, NPC, role and pet
				/// managers and AI pet targets are cleared, then the GameObject is destroyed and
				/// its bundle may be unloaded. The local player's id only logs an error after the
				/// first two steps.
				/// </summary>
				private void RemoveRole(int roleID)
				{
					if (WorldSystem.Instance.OtherRoleWaitMovePos.ContainsKey(roleID))
					{
						WorldSystem.Instance.OtherRoleWaitMovePos.Remove(roleID);
					}
					if (roleID > 1000 && WorldSystem.Instance.GetOtherRoleInfo(roleID) != null)
					{
						WorldSystem.Instance.SubShowRole();
					}
					if (roleID != WorldSystem.Instance.PlayerSelfId)
					{
						RoleData roleData;
						if (GameGlobal.Data.OtherRoles.TryGetValue(roleID, out roleData))
						{
							GameGlobal.Data.OtherRoles.Remove(roleID);
							GameGlobal.Data.OtherRolesByName.Remove(GameGlobal.FormatRoleName(roleData));
							PKModeManager.Instance.DelNameColor(roleData);
						}
						// Read before the managers drop the id, so the bundle search below can
						// still run for roles.
						RoleInfo roleInfo = WorldSystem.Instance.RoleMgr.GetRoleInfo(roleID);
						WorldSystem.Instance.NpcMgr.RemoveNpc(roleID);
						WorldSystem.Instance.RoleMgr.RemoveUser(roleID);
						WorldSystem.Instance.RolePetMgr.RemovePet(roleID);
						AIPetMachineMgr.Instance.OnLoseTarget(roleID);
						string npcBundleName = string.Empty;
						if (roleInfo != null)
						{
							// Finds which NPC bundle list holds this role's GameObject; it must
							// happen before DestroyGameObject, and the bundle name found is used
							// afterwards.
							GameObject roleObject = GameSystem.Instance.GetGameObject(roleID);
							if (NPCResManager.Instance.PlayerTransObjDic != null)
							{
								foreach (KeyValuePair<string, List<GameObject>> current in NPCResManager.Instance.PlayerTransObjDic)
								{
									if (current.Value.Contains(roleObject))
									{
										current.Value.Remove(roleObject);
										npcBundleName = current.Key;
										// Walks backwards so RemoveAt does not shift items still
										// to be checked.
										for (int index = current.Value.Count - 1; index > 0; index--)
										{
											if (current.Value[index] == null)
											{
												current.Value.RemoveAt(index);
											}
										}
										break;
									}
								}
							}
						}
						GameSystem.DestroyGameObject(roleID);
						if (!string.IsNullOrEmpty(npcBundleName))
						{
							// Tried only after the object is destroyed, so the list no longer
							// counts it.
							NPCResManager.Instance.TryUnloadNpcAB(npcBundleName);
						}
						LogicEvnetSystem.Publish("MapCell", "Remove", new object[]
						{
							roleID
						});
					}
					else
					{
						LogSystem.Error("sesver error remove player self!", new object[0]);
					}
				}

				/// <summary>
				/// Handles CMD_OTHER_ROLE. NDKRoleSpore may take the packet first, and
				/// isTriggerOneTime is reset whether or not it does. Otherwise a RoleData is built
				/// from RoleDataMini, or deserialized from the raw bytes when the cast fails, and
				/// ReCreateOther is called with false.
				/// </summary>
				private void OnAddOtherRole(TeldeRia.Network.EventSystem.NetworkEventArgs e)
				{
					bool savedBySpore = NDKRoleSpore.Instance.OnSaveOther(e);
					GameGlobal.isTriggerOneTime = 0;
					if (savedBySpore)
					{
						return;
					}
					RoleData roleData = null;
					RoleDataMini roleDataMini = e.protoObj as RoleDataMini;
					if (roleDataMini != null)
					{
						LogicEvnetSystem.Publish("updateWBKeyTag", "WorldBoss", new object[]
						{
							roleDataMini.RoleID,
							roleDataMini.IsKeyGoods
						});
					}
					if (roleDataMini == null)
					{
						Debug.LogError("------------------>服务器发送的创建其他角色数据是空的协议为CMD_OTHER_ROLE");
						roleData = DataHelper.BytesToObject<RoleData>(e.bytesData, 0, e.bytesData.Length);
					}
					else
					{
						roleData = GameGlobal.ClientDataToRoleDataMini(roleDataMini);
					}
					if (roleData != null)
					{
						PKModeManager.Instance.AddNameColor(roleData);
						PKModeManager.Instance.ChangeNameColor(roleData);
						WorldSystem.Instance.ReCreateOther(roleData, false);
					}
					else
					{
						Debug.LogError("------------------>服务器发送的创建其他角色数据转换以后的roleData为空-CMD_OTHER_ROLE");
					}
				}

				/// <summary>
				/// Corrects a character's position. Fields are id, x, y, direction in degrees and,
				/// when there are at least six fields, a stop code in field 5. The local player, or
				/// anyone within 3 units of where the client thinks they are, is snapped in place;
				/// anyone farther away walks there instead.
				/// </summary>
				private void OnRolePos(TeldeRia.Network.EventSystem.NetworkEventArgs e)
				{
					if (NDKSporeMgr.Instance.m_bUseClientFight)
					{
						return;
					}
					int id = Convert.ToInt32(e.fields[0]);
					int posX = Convert.ToInt32(e.fields[1]);
					int posY = Convert.ToInt32(e.fields[2]);
					int dir = Convert.ToInt32(e.fields[3]);
					int stopCode = 0;
					if (e.fields.Length >= 6)
					{
						stopCode = Convert.ToInt32(e.fields[5]);
					}
					NKCharacterInfo characterById = WorldSystem.Instance.GetCharacterById(id);
					if (characterById != null)
					{
						float height = GameSystem.Instance.SampleTerrainHeight(posX / 1000f, posY / 1000f);
						if (id == GameGlobal.Data.RoleID || Vector2.Distance(new Vector2(posX / 1000f, posY / 1000f), new Vector2(characterById.MovementStateInfo.PositionX, characterById.MovementStateInfo.PositionZ)) <= 3f)
						{
							// Degrees to radians: 90 becomes about 1.5708.
							characterById.MovementStateInfo.SetFaceDir((float)(dir / 180.0 * 3.1415926535897931));
							GameSystem.UpdateGameObjectLocalPosition(id, posX / 1000f, height, posY / 1000f);
							GameObject roleObject = GameSystem.Instance.GetGameObject(id);
							if (roleObject != null)
							{
								Agent agent = roleObject.GetComponent<Agent>();
								if (agent != null)
								{
									// Destination is read before any stop so an agent that was
									// moving can be sent on again after the snap; zero means the
									// agent was disabled.
									Vector3 endPosition = Vector3.zero;
									if (agent.enabled)
									{
										endPosition = agent.agent.destination;
									}
									if (stopCode == 1)
									{
										agent.Stop(false, false);
									}
									if (endPosition != Vector3.zero && endPosition.x != float.PositiveInfinity)
									{
										NKDebugTool.LogError("寻路pos =" + endPosition);
										if (characterById.MovementStateInfo.IsMoving)
										{
											agent.SetDestination(endPosition, false, 1f, false);
										}
									}
								}
							}
						}
						else
						{
							// The direction is stored in Agent.dicOtherRoleDirCorrection so the
							// agent can apply it when the walk ends.
							if (Agent.dicOtherRoleDirCorrection.ContainsKey(id))
							{
								Agent.dicOtherRoleDirCorrection[id] = dir;
							}
							else
							{
								Agent.dicOtherRoleDirCorrection.Add(id, dir);
							}
							GameObject roleObject = GameSystem.Instance.GetGameObject(id);
							if (roleObject != null)
							{
								Agent agent = roleObject.GetComponent<Agent>();
								if (agent != null)
								{
									agent.SetDestination(new Vector3(posX / 1000f, height, posY / 1000f), true, 1f, false);
								}
							}
						}
					}
				}

				/// <summary>
				/// Moves a character by teleport or dash. Fields are id, x, y, a dash time in
				/// milliseconds and an optional teleport type. MapJump snaps the object and writes
				/// PosX and PosY into GameGlobal.Data.roleData. Otherwise a NavMesh path is
				/// computed and the character either sprints (dash time -1) or is moved by
				/// DisplacementControl over the dash time, 800 giving 0.8 seconds; neither happens
				/// without a path.
				/// </summary>
				private void OnTelesport(TeldeRia.Network.EventSystem.NetworkEventArgs e)
				{
					int id = Convert.ToInt32(e.fields[0]);
					int posX = Convert.ToInt32(e.fields[1]);
					int posY = Convert.ToInt32(e.fields[2]);
					int dashTime = Convert.ToInt32(e.fields[3]);
					int teleportTypeValue = 0;
					if (e.fields.Length > 4)
					{
						teleportTypeValue = Convert.ToInt32(e.fields[4]);
					}
					TeldeRia.Common.Enum.TeleSportType teleSportType = (TeldeRia.Common.Enum.TeleSportType)teleportTypeValue;
					NKCharacterInfo characterById = WorldSystem.Instance.GetCharacterById(id);
					if (characterById != null && characterById.GameObj != null)
					{
						float height = GameSystem.Instance.SampleTerrainHeight(posX / 1000f, posY / 1000f);
						if (teleSportType == TeldeRia.Common.Enum.TeleSportType.MapJump)
						{
							GameSystem.UpdateGameObjectLocalPosition(id, posX / 1000f, height, posY / 1000f);
							GameGlobal.Data.roleData.PosX = posX;
							GameGlobal.Data.roleData.PosY = posY;
							Agent agent = characterById.GameObj.GetComponent<Agent>();
							if (agent != null)
							{
								agent.Stop(false, false);
								if (characterById.MovementStateInfo.IsMoving)
								{
									agent.SetDestination(new Vector3(posX / 1000f, height, posY / 1000f), false, 1f, false);
								}
							}
						}
						else
						{
							Vector3 targetPos = new Vector3(posX / 1000f, height, posY / 1000f);
							bool hasPath = true;
							NavMeshPath path = new NavMeshPath();
							hasPath = NavMesh.CalculatePath(characterById.GameObj.transform.position, targetPos, -1, path);
							Agent agent = characterById.GameObj.GetComponent<Agent>();
							if (agent != null)
							{
								agent.Stop(false, false);
							}
							if (dashTime == -1)
							{
								if (hasPath)
								{
									GameSystem.SprintPosition(id, posX / 1000f, height, posY / 1000f);
								}
								// A sprint by the local player also triggers a 0.4 blur in the
								// lobby group.
								if (characterById.Id == WorldSystem.Instance.PlayerSelfId)
								{
									LogicEvnetSystem.Publish("Blur", LogicEventName.GROUP_LOBBY, new object[]
									{
										0.4f
									});
								}
							}
							else
							{
								DisplacementControl displacementControl = characterById.GameObj.GetComponent<DisplacementControl>();
								if (displacementControl == null)
								{
									displacementControl = characterById.GameObj.AddComponent<DisplacementControl>();
								}
								if (hasPath)
								{
									displacementControl.StartMove(characterById, targetPos, dashTime / 1000f);
								}
							}
						}
					}
				}

				/// <summary>
				/// Ends another character's move. Fields 0, 3, 4 and 5 are id, x, y and direction;
				/// the local player's own packets are ignored. Loaded roles within 3 units are
				/// stopped and snapped; farther ones walk there with a direction correction stored.
				/// MapCell receives the raw thousandth coordinates.
				/// </summary>
				private void OnOtherRoleMoveEnd(TeldeRia.Network.EventSystem.NetworkEventArgs e)
				{
					if (NDKSporeMgr.Instance.m_bUseClientFight)
					{
						return;
					}
					if (!GameGlobal.AssertException(e.fields.Length == 7, StringUtils.substitute(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPGameCmds)e.CmdID)))
					{
						return;
					}
					int id = Convert.ToInt32(e.fields[0]);
					int posX = Convert.ToInt32(e.fields[3]);
					int posY = Convert.ToInt32(e.fields[4]);
					int dir = Convert.ToInt32(e.fields[5]);
					if (id == GameGlobal.Data.RoleID)
					{
						return;
					}
					RoleInfo roleInfo = GameSystem.Instance.GetRoleInfo(id);
					if (roleInfo != null)
					{
						float height = GameSystem.Instance.SampleTerrainHeight(posX / 1000f, posY / 1000f);
						if (Vector2.Distance(new Vector2(posX / 1000f, posY / 1000f), new Vector2(roleInfo.MovementStateInfo.PositionX, roleInfo.MovementStateInfo.PositionZ)) <= 3f)
						{
							GameObject roleObject = GameSystem.Instance.GetGameObject(id);
							if (roleObject != null)
							{
								Agent agent = roleObject.GetComponent<Agent>();
								if (agent != null)
								{
									agent.Stop(false, false);
								}
							}
							roleInfo.MovementStateInfo.SetFaceDir((float)(dir / 180.0 * 3.1415926535897931));
							GameSystem.UpdateGameObjectLocalPosition(id, posX / 1000f, height, posY / 1000f);
						}
						else
						{
							if (Agent.dicOtherRoleDirCorrection.ContainsKey(id))
							{
								Agent.dicOtherRoleDirCorrection[id] = dir;
							}
							else
							{
								Agent.dicOtherRoleDirCorrection.Add(id, dir);
							}
							GameObject roleObject = GameSystem.Instance.GetGameObject(id);
							if (roleObject != null)
							{
								Agent agent = roleObject.GetComponent<Agent>();
								if (agent != null)
								{
									agent.SetDestination(new Vector3(posX / 1000f, height, posY / 1000f), false, 1f, false);
								}
							}
						}
						LogicEvnetSystem.Publish("MapCell", "Move", new object[]
						{
							id,
							new Vector2(posX, posY)
						});
					}
					else
					{
						// For roles not loaded yet, the end point waits in OtherRoleWaitMovePos.
						// The middle value is not a height: OnOtherRoleMove stores its moveCost in
						// that slot.
						Vector3 waitMovePos = new Vector3(posX / 1000f, 1f, posY / 1000f);
						if (WorldSystem.Instance.OtherRoleWaitMovePos.ContainsKey(id))
						{
							WorldSystem.Instance.OtherRoleWaitMovePos[id] = waitMovePos;
						}
						else
						{
							WorldSystem.Instance.OtherRoleWaitMovePos.Add(id, waitMovePos);
						}
					}
				}

				/// <summary>
				/// Starts another character's move. The local player's echo is ignored, apart from
				/// a log when mapCode is -1. A pending direction correction is overwritten with -1.
				/// Characters in a hit state, and pets not fighting, ignore the move; others are
				/// synced to the raw target coordinates and moveCost, while unloaded ones are
				/// queued.
				/// </summary>
				private void OnOtherRoleMove(TeldeRia.Network.EventSystem.NetworkEventArgs e)
				{
					SpriteNotifyOtherMoveData spriteNotifyOtherMoveData = e.protoObj as SpriteNotifyOtherMoveData;
					if (!GameGlobal.AssertException(null != spriteNotifyOtherMoveData, $"命令解析错误: 命令: {e.CmdID}"))
					{
						return;
					}
					if (spriteNotifyOtherMoveData.roleID == GameGlobal.Data.RoleID)
					{
						if (spriteNotifyOtherMoveData.mapCode == -1)
						{
							LogSystem.Debug($"寻路终点非法：{spriteNotifyOtherMoveData.toX}, {spriteNotifyOtherMoveData.toY}", new object[0]);
						}
						return;
					}
					if (Agent.dicOtherRoleDirCorrection.ContainsKey(spriteNotifyOtherMoveData.roleID))
					{
						Agent.dicOtherRoleDirCorrection[spriteNotifyOtherMoveData.roleID] = -1;
					}
					NKCharacterInfo characterById = WorldSystem.Instance.GetCharacterById(spriteNotifyOtherMoveData.roleID);
					if (characterById != null)
					{
						if (characterById.IsBeHitState())
						{
							return;
						}
						if (characterById.IsPet && !characterById.IsFighting())
						{
							return;
						}
						WorldSystem.Instance.SyncOtherRoleMove(spriteNotifyOtherMoveData.roleID, new Vector2(spriteNotifyOtherMoveData.toX, spriteNotifyOtherMoveData.toY), spriteNotifyOtherMoveData.moveCost);
						LogicEvnetSystem.Publish("MapCell", "Move", new object[]
						{
							spriteNotifyOtherMoveData.roleID,
							new Vector2(spriteNotifyOtherMoveData.toX, spriteNotifyOtherMoveData.toY)
						});
					}
					else
					{
						Vector3 waitMovePos = new Vector3(spriteNotifyOtherMoveData.toX / 1000f, spriteNotifyOtherMoveData.moveCost, spriteNotifyOtherMoveData.toY / 1000f);
						if (WorldSystem.Instance.OtherRoleWaitMovePos.ContainsKey(spriteNotifyOtherMoveData.roleID))
						{
							WorldSystem.Instance.OtherRoleWaitMovePos[spriteNotifyOtherMoveData.roleID] = waitMovePos;
						}
						else
						{
							WorldSystem.Instance.OtherRoleWaitMovePos.Add(spriteNotifyOtherMoveData.roleID, waitMovePos);
						}
					}
				}

				/// <summary>
				/// Starts a direction-only move for another player. The agent is stopped, the
				/// movement state is set to moving along the packet angle converted from degrees
				/// (180 becomes pi), and TargetPosition is zeroed so the move follows the direction
				/// instead of a point.
				/// </summary>
				private void OnOtherRoleMoveDir(TeldeRia.Network.EventSystem.NetworkEventArgs e)
				{
					SpriteNotifyOtherDictMoveData spriteNotifyOtherDictMoveData = e.protoObj as SpriteNotifyOtherDictMoveData;
					if (!GameGlobal.AssertException(null != spriteNotifyOtherDictMoveData, string.Format(GameGlobal.GetLang("命令解析错误: 命令: {0}"), e.CmdID)))
					{
						return;
					}
					if (spriteNotifyOtherDictMoveData.roleID == GameGlobal.Data.RoleID)
					{
						return;
					}
					GameObject roleObject = GameSystem.Instance.GetGameObject(spriteNotifyOtherDictMoveData.roleID);
					if (roleObject != null)
					{
						Agent agent = roleObject.GetComponent<Agent>();
						if (agent != null)
						{
							agent.Stop(false, false);
						}
					}
					RoleInfo roleInfo = GameSystem.Instance.GetRoleInfo(spriteNotifyOtherDictMoveData.roleID);
					if (roleInfo != null)
					{
						MovementStateInfo movementStateInfo = roleInfo.MovementStateInfo;
						movementStateInfo.IsMoving = true;
						movementStateInfo.SetMoveDir((float)(spriteNotifyOtherDictMoveData.angle / 180.0 * 3.1415926535897931));
						movementStateInfo.SetFaceDir((float)(spriteNotifyOtherDictMoveData.angle / 180.0 * 3.1415926535897931));
						movementStateInfo.TargetPosition = ScriptRuntime.Vector3.Zero;
					}
				}

				/// <summary>
				/// Server answer to StartPlayGame. It sets CurrentSession.PlayGame, initializes the
				/// item and display pools, clears CtoSStartPlayGameIng, publishes InitGame and
				/// sends OnPlayGame to the main camera object.
				/// </summary>
				private void OnPlayGame(TeldeRia.Network.EventSystem.NetworkEventArgs e)
				{
					if (!GameGlobal.AssertException(e.fields.Length == 1, StringUtils.substitute("命令参数个数错误: {0}, 命令: {1}", e.fields.Length, (TCPGameCmds)e.CmdID)))
					{
						return;
					}
					GameGlobal.Data.CurrentSession.PlayGame = true;
					PackItemPool.Instance.InitPool();
					DisplayPool.Instance.InitPool();
					WorldSystem.Instance.CtoSStartPlayGameIng = false;
					LogicEvnetSystem.Publish("InitGame", "OnPlayGame");
                    GameGlobal.MainCamera.gameObject.SendMessage("OnPlayGame");
				}

				/// <summary>
				/// Auto-fight reply for the local player only. Fields are result, role id and
				/// state. State 1 starts fighting unless a resume is pending while auto-finding
				/// (the flag is consumed) or the result is -2 (map forbids it). State 3 shows a
				/// hint for -1 or other negatives and turns the decoration off; other states are
				/// ignored.
				/// </summary>
				private void OnAutoFight(TeldeRia.Network.EventSystem.NetworkEventArgs e)
				{
					if (!GameGlobal.AssertException(e.fields.Length == 4, StringUtils.substitute("命令参数个数错误: {0}, 命令: {1}", e.fields.Length, (TCPGameCmds)e.CmdID)))
					{
						return;
					}
					int result = Convert.ToInt32(e.fields[0]);
					int roleId = Convert.ToInt32(e.fields[1]);
					int state = Convert.ToInt32(e.fields[2]);
					if (roleId != WorldSystem.Instance.PlayerSelfId)
					{
						return;
					}
					if (state == 1)
					{
						if (GameGlobal.Data.isResumeAutoFight && GameGlobalData.AutoFindRoadSetting.IsAutoFinding)
						{
							GameGlobal.Data.isResumeAutoFight = false;
							return;
						}
						if (result == -2)
						{
							LogicEvnetSystem.Publish(LogicEventName.EVE_HINT_MSG, LogicEventName.GROUP_UI, new object[]
							{
								StringUtils.substitute(GameGlobal.GetLang("{0}地图中禁止挂机"), GameGlobal.GetMapNameByCode(WorldSystem.Instance.SceneID))
							});
							return;
						}
						GameGlobal.Data.AutoFightData.Fighting = true;
						GameGlobal.Data.AutoFightData.CancelFightingNum = 0;
						WorldSystem.Instance.updateAutoFightDeco(true);
						return;
					}
					else
					{
						if (state == 3)
						{
							if (result == -1)
							{
								LogicEvnetSystem.Publish(LogicEventName.EVE_HINT_MSG, LogicEventName.GROUP_UI, new object[]
								{
									StringUtils.substitute(GameGlobal.GetLang("已经停止挂机"))
								});
							}
							else if (result < 0)
							{
								LogicEvnetSystem.Publish(LogicEventName.EVE_HINT_MSG, LogicEventName.GROUP_UI, new object[]
								{
									StringUtils.substitute(GameGlobal.GetLang("结束挂机时出现异常{0}"), result)
								});
							}
							WorldSystem.Instance.updateAutoFightDeco(false);
							return;
						}
						return;
					}
				}

				/// <summary>
				/// Forwards a server monster-search result to WorldSystem when it is for the local
				/// player; fields are role id, x, y and an associated id.
				/// </summary>
				private void OnFindMonster(TeldeRia.Network.EventSystem.NetworkEventArgs e)
				{
					if (!GameGlobal.AssertException(e.fields.Length == 4, StringUtils.substitute(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPGameCmds)e.CmdID)))
					{
						return;
					}
					int roleId = Convert.ToInt32(e.fields[0]);
					int toX = Convert.ToInt32(e.fields[1]);
					int toY = Convert.ToInt32(e.fields[2]);
					int associateID = Convert.ToInt32(e.fields[3]);
					if (WorldSystem.Instance.PlayerSelfId != roleId)
					{
						return;
					}
					WorldSystem.Instance.serverFindMonster(roleId, toX, toY, associateID);
				}

				/// <summary>
				/// Sends an item use as a serialized SpriteUseGood under command number 168;
				/// defaults target nobody and use one item.
				/// </summary>
				internal void SpriteUseGoods(int nRoleID, long nDBID, int nGoodsID, int nTargetID = 0, string targetName = "", int nUsenum = 1)
				{
					if (!GameGlobal.Data.PlayGame)
					{
						return;
					}
					TCPSendPacket data = DataHelper.ObjectToTCPOutPacket<SpriteUseGood>(new SpriteUseGood(nRoleID, nDBID, nGoodsID, nTargetID, targetName, nUsenum), GameSystem.Instance.NetworkManager.TcpClient().OutPacketPool, 168);
					GameSystem.Instance.NetworkManager.TcpClient().SendData(data);
				}

				/// <summary>
				/// Sends the local player's skill cast. Positions are multiplied by 1000 and
				/// truncated, so 12.3456 becomes 12345. The aim point lies 10 units ahead along
				/// FaceDir: 0 adds 10 on x, pi/2 adds 10 on z. When needTargrt is true,
				/// tragetCharInfo must not be null, since its Id is read.
				/// </summary>
				internal void SyncPlayerSkill(NKCharacterInfo entity, int skillId, bool needTargrt, bool priorTarget, NKCharacterInfo tragetCharInfo = null)
				{
					if (!GameGlobal.Data.PlayGame)
					{
						return;
					}
					SpriteSkillAttackData attackData = new SpriteSkillAttackData
					{
						roleID = entity.Id,
						skillId = skillId
					};
					if (needTargrt)
					{
						attackData.enemy = tragetCharInfo.Id;
					}
					attackData.roleX = (int)(entity.Pos.x * 1000f);
					attackData.roleY = (int)(entity.Pos.z * 1000f);
					float aimOffsetX = 10f * Mathf.Cos(entity.ObjInfo.FaceDir);
					float aimOffsetZ = 10f * Mathf.Sin(entity.ObjInfo.FaceDir);
					attackData.enemyX = (int)((entity.Pos.x + aimOffsetX) * 1000f);
					attackData.enemyY = (int)((entity.Pos.z + aimOffsetZ) * 1000f);
					attackData.angle = entity.MovementStateInfo.GetFaceDir();
					attackData.mapId = GameGlobal.Data.roleData.MapCode;
					TCPSendPacket data = DataHelper.ObjectToTCPOutPacket<SpriteSkillAttackData>(attackData, GameSystem.Instance.NetworkManager.TcpClient().OutPacketPool, 1014);
					GameSystem.Instance.NetworkManager.TcpClient().SendData(data);
				}

				/// <summary>
				/// Sends a move from one point to another, with the session's path string
				/// compressed to Base64 and a server-corrected local timestamp.
				/// </summary>
				public void SpriteMoveTo(TeldeRia.Util.NKPoint from, TeldeRia.Util.NKPoint to, int action, int extAction)
				{
					if (!GameGlobal.Data.PlayGame)
					{
						return;
					}
					string rolePathString = DataHelper.ZipStringToBase64(GameGlobal.Data.CurrentSession.RolePathString);
					TCPSendPacket data = DataHelper.ObjectToTCPOutPacket<SpriteMoveData>(new SpriteMoveData(GameGlobal.Data.CurrentSession.RoleID, GameGlobal.Data.CurrentSession.roleData.MapCode, action, to.X, to.Y, extAction, from.X, from.Y, TimeManager.GetCorrectLocalTime(), rolePathString), GameSystem.Instance.NetworkManager.TcpClient().OutPacketPool, 117);
					GameSystem.Instance.NetworkManager.TcpClient().SendData(data);
				}

				/// <summary>
				/// Reports the local player's current position. inType is 0 when terrain sampling
				/// succeeded and 1 when it did not; nothing is sent in client-fight mode or when
				/// PlayerSelf has no GameObject.
				/// </summary>
				public void SpritePosition()
				{
					if (!GameGlobal.Data.PlayGame)
					{
						return;
					}
					if (NDKSporeMgr.Instance.m_bUseClientFight)
					{
						return;
					}
					GameObject playerObject = WorldSystem.Instance.PlayerSelf.GameObj;
					if (playerObject != null)
					{
						bool sampled = true;
						float height = GameSystem.Instance.SampleTerrainHeight(playerObject.transform.position.x, playerObject.transform.position.z, out sampled);
						int inType = 0;
						if (sampled)
						{
							inType = 0;
						}
						else
						{
							inType = 1;
						}
						TCPSendPacket data = DataHelper.ObjectToTCPOutPacket<SpritePositionData>(new SpritePositionData(GameGlobal.Data.CurrentSession.RoleID, GameGlobal.Data.CurrentSession.roleData.MapCode, (int)(playerObject.transform.position.x * 1000f), (int)(playerObject.transform.position.z * 1000f), TimeManager.GetCorrectLocalTime(), inType), GameSystem.Instance.NetworkManager.TcpClient().OutPacketPool, 122);
						GameSystem.Instance.NetworkManager.TcpClient().SendData(data);
					}
				}

				/// <summary>
				/// Nothing is sent while NewPlayerStoryEnd is 0 or less.
				/// </summary>
				public void SpriteMoveEnd(TeldeRia.Util.NKPoint to, int direction)
				{
					if (GameGlobal.Data.roleData != null && GameGlobal.Data.roleData.NewPlayerStoryEnd <= 0)
					{
						return;
					}
					if (!GameGlobal.Data.PlayGame)
					{
						return;
					}
					TCPSendPacket data = DataHelper.ObjectToTCPOutPacket<SpriteMoveEndData>(new SpriteMoveEndData(GameGlobal.Data.CurrentSession.RoleID, GameGlobal.Data.CurrentSession.roleData.MapCode, to.X, to.Y, direction), GameSystem.Instance.NetworkManager.TcpClient().OutPacketPool, 118);
					GameSystem.Instance.NetworkManager.TcpClient().SendData(data);
				}

				/// <summary>
				/// Requests a map change as "role:teleport:map:x:y:direction" text; failures come
				/// back through the negative results OnChangeMap handles.
				/// </summary>
				public void SpriteMapConversion(int teleportID, int toMapCode, int toMapX, int toMapY, int toDiection)
				{
					NKDebugTool.LogError("GameGlobal.Data.PlayGame: == " + GameGlobal.Data.PlayGame);
					if (!GameGlobal.Data.PlayGame)
					{
						return;
					}
					string buf = string.Empty;
					buf = StringUtils.substitute("{0}:{1}:{2}:{3}:{4}:{5}", GameGlobal.Data.CurrentSession.RoleID, teleportID, toMapCode, toMapX, toMapY, toDiection);
					GameSystem.Instance.NetworkManager.TcpClient().SendData(TCPSendPacket.MakeTCPOutPacket(GameSystem.Instance.NetworkManager.TcpClient().OutPacketPool, buf, (int)TCPGameCmds.CMD_SPR_MAPCHANGE));
				}

				/// <summary>
				/// Sends a direction-only move. The radian angle is turned into whole degrees by
				/// truncation: pi/2 gives 90 and 0.5 gives 28.
				/// </summary>
				public void SpriteMoveDir(TeldeRia.Util.NKPoint from, float angle, int action, int extAction)
				{
					if (!GameGlobal.Data.PlayGame)
					{
						return;
					}
					SpriteDictMoveData moveDirData = new SpriteDictMoveData
					{
						roleID = GameGlobal.Data.CurrentSession.RoleID,
						mapCode = GameGlobal.Data.CurrentSession.roleData.MapCode,
						action = action,
						angle = (int)((double)angle / 3.1415926535897931 * 180.0),
						extAction = extAction,
						fromX = from.X,
						fromY = from.Y,
						startMoveTicks = TimeManager.GetCorrectLocalTime()
					};
					TCPSendPacket data = DataHelper.ObjectToTCPOutPacket<SpriteDictMoveData>(moveDirData, GameSystem.Instance.NetworkManager.TcpClient().OutPacketPool, 1013);
					GameSystem.Instance.NetworkManager.TcpClient().SendData(data);
				}

				/// <summary>
				/// Asks the server to start play. It has no PlayGame check, since the reply enables
				/// play; CtoSStartPlayGameIng stays true until OnPlayGame clears it.
				/// </summary>
				public void StartPlayGame()
				{
					WorldSystem.Instance.CtoSStartPlayGameIng = true;
					string buf = string.Empty;
					buf = StringUtils.substitute("{0}", GameGlobal.Data.CurrentSession.RoleID);
					GameSystem.Instance.NetworkManager.TcpClient().SendData(TCPSendPacket.MakeTCPOutPacket(GameSystem.Instance.NetworkManager.TcpClient().OutPacketPool, buf, (int)TCPGameCmds.CMD_PLAY_GAME));
				}

				/// <summary>
				/// Sends an NPC click as "role:map:npc:extension:dialogType" text, with no PlayGame
				/// check.
				/// </summary>
				public void OnClickNPC(int mapCode, int roleID, int extensionID, int NpcDialogType = 0)
				{
					NKDebugTool.LogFormat("点击了NPC  roleID=>{0}  extensionID=>{1}", new object[]
					{
						roleID,
						extensionID
					});
					string buf = string.Empty;
					buf = StringUtils.substitute("{0}:{1}:{2}:{3}:{4}", new object[]
					{
						GameGlobal.Data.CurrentSession.RoleID,
						mapCode,
						roleID,
						extensionID,
						NpcDialogType
					});
					GameSystem.Instance.NetworkManager.TcpClient().SendData(TCPSendPacket.MakeTCPOutPacket(GameSystem.Instance.NetworkManager.TcpClient().OutPacketPool, buf, (int)TCPGameCmds.CMD_SPR_CLICKON));
				}

				/// <summary>
				/// Requests auto-fight with a type and flag; the reply arrives in OnAutoFight.
				/// </summary>
				public void StartAutoFight(int type, int flag)
				{
					if (!GameGlobal.Data.PlayGame)
					{
						return;
					}
					string buf = string.Empty;
					buf = StringUtils.substitute("{0}:{1}:{2}", GameGlobal.Data.CurrentSession.RoleID, type, flag);
					GameSystem.Instance.NetworkManager.TcpClient().SendData(TCPSendPacket.MakeTCPOutPacket(GameSystem.Instance.NetworkManager.TcpClient().OutPacketPool, buf, (int)TCPGameCmds.CMD_SPR_AUTOFIGHT));
				}

				/// <summary>
				/// Asks the server for a monster near a centre and radius; the answer arrives in
				/// OnFindMonster.
				/// </summary>
				public void FindMonsterPos(int centerX, int centerY, int radius)
				{
					if (!GameGlobal.Data.PlayGame)
					{
						return;
					}
					string buf = string.Empty;
					buf = StringUtils.substitute("{0}:{1}:{2}:{3}", new object[]
					{
						GameGlobal.Data.CurrentSession.RoleID,
						centerX,
						centerY,
						radius
					});
					GameSystem.Instance.NetworkManager.TcpClient().SendData(TCPSendPacket.MakeTCPOutPacket(GameSystem.Instance.NetworkManager.TcpClient().OutPacketPool, buf, (int)TCPGameCmds.CMD_SPR_FINDMONSTER));
				}

				/// <summary>
				/// Sends the auto-drink life and magic thresholds; OnModAutoDrink stores the values
				/// the server echoes back.
				/// </summary>
				public void SpriteModAutoDrink(int autoLifeV, int autoMagicV)
				{
					if (!GameGlobal.Data.PlayGame)
					{
						return;
					}
					string buf = string.Empty;
					buf = StringUtils.substitute("{0}:{1}:{2}", GameGlobal.Data.CurrentSession.RoleID, autoLifeV, autoMagicV);
					GameSystem.Instance.NetworkManager.TcpClient().SendData(TCPSendPacket.MakeTCPOutPacket(GameSystem.Instance.NetworkManager.TcpClient().OutPacketPool, buf, (int)TCPGameCmds.CMD_SPR_MODAUTODRINK));
				}

				/// <summary>
				/// Stores the echoed thresholds only when the role id is the session's own.
				/// </summary>
				public void OnModAutoDrink(TeldeRia.Network.EventSystem.NetworkEventArgs e)
				{
					if (!GameGlobal.AssertException(e.fields.Length == 3, StringUtils.substitute(GameGlobal.GetLang("命令参数个数错误: {0}, 命令: {1}"), e.fields.Length, (TCPGameCmds)e.CmdID)))
					{
						return;
					}
					int roleId = Convert.ToInt32(e.fields[0]);
					int autoLifeV = Convert.ToInt32(e.fields[1]);
					int autoMagicV = Convert.ToInt32(e.fields[2]);
					if (roleId == GameGlobal.Data.CurrentSession.RoleID)
					{
						GameGlobal.Data.roleData.AutoLifeV = autoLifeV;
						GameGlobal.Data.roleData.AutoMagicV = autoMagicV;
					}
				}

				/// <summary>
				/// Buys goods from an NPC shop as "role:goods:count:saleType" text; saleType
				/// defaults to 120.
				/// </summary>
				public void autoBuyNPCShopGood(int goodid, int goodNum, int saleType = 120)
				{
					if (!GameGlobal.Data.PlayGame)
					{
						return;
					}
					string buf = string.Empty;
					buf = StringUtils.substitute("{0}:{1}:{2}:{3}", new object[]
					{
						GameGlobal.Data.CurrentSession.RoleID,
						goodid,
						goodNum,
						saleType
					});
					GameSystem.Instance.NetworkManager.TcpClient().SendData(TCPSendPacket.MakeTCPOutPacket(GameSystem.Instance.NetworkManager.TcpClient().OutPacketPool, buf, (int)TCPGameCmds.CMD_SPR_NPC_BUY));
				}

				/// <summary>
				/// Shop buy reply. Field 0 is the result: -5000 to -5005 each show their own hint,
				/// a listed set of other negatives all show the gold hint, and a positive result
				/// refreshes the shop with the goods row for field 1. Results not covered,
				/// including 0, show nothing.
				/// </summary>
				public void OnBuyYaoPin(TeldeRia.Network.EventSystem.NetworkEventArgs e)
				{
					int result = Convert.ToInt32(e.fields[0]);
					// Every code in this list gets the same gold hint; the -5000 range is checked
					// first.
					bool notEnoughGold = result == -1 || result == -8 || result == -13 || result == -14 || result == -15 || result == -20 || result == -30 || result == -40 || result == -50 || result == -90 || result == -95 || result == -100 || result == -101 || result == -120;
					if (result == -5000)
					{
						LogicEvnetSystem.Publish(LogicEventName.EVE_HINT_MSG, LogicEventName.GROUP_UI, new object[]
						{
							StringUtils.substitute(GameGlobal.GetLang("交易不合法"))
						});
					}
					else if (result == -5001)
					{
						LogicEvnetSystem.Publish(LogicEventName.EVE_HINT_MSG, LogicEventName.GROUP_UI, new object[]
						{
							StringUtils.substitute(GameGlobal.GetLang("死亡状态不可购买"))
						});
					}
					else if (result == -5003)
					{
						LogicEvnetSystem.Publish(LogicEventName.EVE_HINT_MSG, LogicEventName.GROUP_UI, new object[]
						{
							StringUtils.substitute(GameGlobal.GetLang("背包空间不足，请清理背包"))
						});
					}
					else if (result == -5002)
					{
						LogicEvnetSystem.Publish(LogicEventName.EVE_HINT_MSG, LogicEventName.GROUP_UI, new object[]
						{
							StringUtils.substitute(GameGlobal.GetLang("交易类型不存在"))
						});
					}
					else if (result == -5004)
					{
						LogicEvnetSystem.Publish(LogicEventName.EVE_HINT_MSG, LogicEventName.GROUP_UI, new object[]
						{
							StringUtils.substitute(GameGlobal.GetLang("金币扣除失败"))
						});
					}
					else if (result == -5005)
					{
						LogicEvnetSystem.Publish(LogicEventName.EVE_HINT_MSG, LogicEventName.GROUP_UI, new object[]
						{
							StringUtils.substitute(GameGlobal.GetLang("添加物品失败"))
						});
					}
					else if (notEnoughGold)
					{
						LogicEvnetSystem.Publish(LogicEventName.EVE_HINT_MSG, LogicEventName.GROUP_UI, new object[]
						{
							StringUtils.substitute(GameGlobal.GetLang("金币不足"))
						});
					}
					else if (result > 0)
					{
						int goodsID = Convert.ToInt32(e.fields[1]);
						GoodNode goodsXmlNodeByID = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsID);
						LogicEvnetSystem.Publish(LogicEventName.EVE_RefreshNPCShop, LogicEventName.GROUP_UI, new object[]
						{
							goodsXmlNodeByID
						});
					}
				}

				public void SpriteUpdateGetThingsFlag(int flag)
				{
				}

				/// <summary>
				/// Sends a skill's movement as "role:x:y:time:skill" text, taking the role id from
				/// roleData rather than the session.
				/// </summary>
				public void SendStartSkillMove(int MovePosX, int MovePosY, int MoveTime, int SkillID)
				{
					if (!GameGlobal.Data.PlayGame)
					{
						return;
					}
					string buf = string.Empty;
					buf = string.Format("{0}:{1}:{2}:{3}:{4}", new object[]
					{
						GameGlobal.Data.roleData.RoleID,
						MovePosX,
						MovePosY,
						MoveTime,
						SkillID
					});
					GameSystem.Instance.NetworkManager.TcpClient().SendData(TCPSendPacket.MakeTCPOutPacket(GameSystem.Instance.NetworkManager.TcpClient().OutPacketPool, buf, (int)TCPGameCmds.CMD_SPR_RELEASESKILL_MOVE));
				}
			}
		}
	}
}
