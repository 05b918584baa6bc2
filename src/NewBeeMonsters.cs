/*
 * Holds one tutorial wave built from a NewBeeFightNode. Its monster list is expanded into ids, and
 * SetMonsters creates each as a client-side entity in a ring round the wave's point, ties its
 * death to the controller, and adds the new entities to the id list it was given. Waves with a
 * positive TargetEventId also swap in camera settings from CameraRoot, keep the old ones in the m_
 * fields, and put them back when a client event with that id begins. Ids come from the static
 * _dbId, which every wave shares.
 */
using System.Collections.Generic;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.ResManager;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using TeldeRia.Common.EvnetSystem;
using TeldeRia.Common.Manager;
using TeldeRia.Network.Enum;
using TeldeRia.Util;
using UnityEngine;

public partial class NewBeeMonsters {
    public static int _dbId;
    int monsterIndex;
    int[] _monsterIds;
    int clientEvenId;
    string cameraInfo;
    public NewBeeFightNode Node;
    public NewBeeMonsters(NewBeeFightNode node)
    {
        Node = node;
        monsterIndex = node.Id;
        _monsterIds = getAllMonsterId(node.MonstersId);
        clientEvenId = node.TargetEventId;
        cameraInfo = node.CameraRoot;
    }

    public string Skills
    {
        get
        {
            return Node.GetShowSkill();
        }
    }

    public int DozenIndex
    {
        get
        {
            return monsterIndex;
        }
    }
    
    /// <summary>
    /// 生成怪物
    /// </summary>
    public void SetMonsters(ref List<int> monsters)
    {
        if (_monsterIds == null || _monsterIds.Length == 0)
            return;

        for (int i = 0; i < _monsterIds.Length; i++)
        {
            int monsterId = _monsterIds[i];
            Vector3 pos = Vector3.zero;
            MonsterData monsterData = getMonsterData(monsterId , i, ref pos, _monsterIds.Length);

            bool isGuide = false;
            // Only waves 1 and 2 create guide monsters.
            if (Node.Id < 3)
            {
                isGuide = true;
            }

            // The third argument is false only for the last wave, whose Id equals the dictionary's
            // count.
            int idx = WorldSystem.Instance.CreateMonsterEntity(monsterData, pos, Node.Id != ConfigNewBeeFight.MonstersDic.Count, isGuide);
            NpcInfo monsterinfo = WorldSystem.Instance.NpcMgr.GetNpcInfo(idx);
            // Each death reaches the singleton controller's MonsterDie, which removes it from the
            // tracked ids.
            monsterinfo.View.CharacterAnimationInfo.deadAction = NewBeeFightMgr.Mgr.Monsters.MonsterDie;
            monsters.Add(idx);
        }

        checkSetCameraInfo();
    }

    /// <summary>
    /// 重置远景
    /// </summary>
    public void Reset()
    {
        // m_SetRot_y stays 0 until checkSetCameraInfo saves the camera, so it marks whether there
        // is anything to restore.
        if (m_SetRot_y != 0)
        {
            MainGame.currentMainGame.CameraControll.m_Distance = m_Distance;
            MainGame.currentMainGame.CameraControll.m_Height = m_Height;
            MainGame.currentMainGame.CameraControll.m_CurHeight = m_CurHeight;
            MainGame.currentMainGame.CameraControll.m_SetRot_y = m_SetRot_y != 0 ? m_SetRot_y : 1;
            MainGame.currentMainGame.CameraControll.m_Offset = m_Offset;
            MainGame.currentMainGame.CameraControll.m_MaxSpeed = m_MaxSpeed;
            MainGame.currentMainGame.CameraControll.m_MinSpeed = m_MinSpeed;
        }
    }

    /// <summary>
    /// 将怪物ID拆开
    /// </summary>
    /// <returns>怪物Id数组怪物</returns>
    int[] getAllMonsterId(string monstersInfo)
    {
        // Groups split on '|' hold a monster id and then a copy count, split on ',';
        // "2001,2|2002,1" gives [2001, 2001, 2002]. Groups with fewer than two numbers add
        // nothing, so the result can be empty.
        if (string.IsNullOrEmpty(monstersInfo)) return null;
            string[] cacheS = monstersInfo.Split(new char[] { '|' });
        if (cacheS == null || cacheS.Length == 0) return null;

        List<int> mdataList = new List<int>();
        for (int i = 0; i < cacheS.Length; i++)
        {
            string cachestr = cacheS[i];
            int[] cacheD = NKConvert.String2IntArray(cachestr, ',');
            if (cacheD != null && cacheD.Length > 1)
            {
                for (int j = 0; j < cacheD[1]; j++)
                {
                    mdataList.Add(cacheD[0]);
                }
            }
        }
        return mdataList.ToArray();
    }

    /// <summary>
    /// A client-side monster of the wave: ids count up from _dbId, and monster index of count stands
    /// at angle index * 360 / count round the wave's point Pos_XZ, at a random distance within Radius.
    /// </summary>
    MonsterData getMonsterData(int monsterId, int index, ref Vector3 pos, int count)
    {
        MonsterNode node = DataTableManager.Get<ConfigMonsters>().GetMonsterXmlNodeByID(monsterId);
        MonsterData data = new MonsterData();
        data.RoleID = _dbId++;
        data.ExtensionID = monsterId;
        if (node != null)
        {
            data.MonsterType = node.MonsterType;
            data.Level = data.MonsterLevel = node.Level;
            data.LifeV = data.MaxLifeV = node.MaxLife;
        }
        // Four monsters stand at 0, 90, 180 and 270 degrees.
        float angle = Mathf.PI * 2 * index / count;
        // For Radius 4 this passes 200 and 400, so getRandomNum draws from 0 to 399 and dist falls
        // between 0 and 3.99.
        float dist = getRandomNum(Node.Radius * 50, Node.Radius * 100) * 0.01f;
        pos = new Vector3(Node.Pos_XZ[0] + Mathf.Cos(angle) * dist, 0, Node.Pos_XZ[1] + Mathf.Sin(angle) * dist);
        // Positions are kept in thousandths, the same unit NewBeeFightMgr converts back with
        // 0.001.
        data.PosX = (int)(pos.x * 1000);
        data.PosY = (int)(pos.z * 1000);
        return data;
    }

    int getRandomNum(int stand, int radius)
    {
        // Random.Range with int bounds excludes the maximum, so the result runs from stand -
        // radius/2 to one below stand + radius/2.
        int minVal = (int)(stand - radius * 0.5f);
        int maxVal = (int)(stand + radius * 0.5f);
        stand = Random.Range(minVal, maxVal);
        return stand;
    }

    float m_Distance;
    float m_Height;
    float m_CurHeight;
    float m_SetRot_y;
    float m_Offset;
    float m_MaxSpeed;
    float m_MinSpeed;

    void checkSetCameraInfo()
    {
        if (clientEvenId > 0)
        {
            // CameraRoot must hold at least five comma-separated numbers, read as distance,
            // height, current height, Y rotation and offset.
            string[] arrCam = cameraInfo.Split(new char[] { ',' });
            double[] arrRes = NKConvert.StringArray2DoubleArray(arrCam);
            m_Distance = MainGame.currentMainGame.CameraControll.m_Distance;
            m_Height = MainGame.currentMainGame.CameraControll.m_Height;
            m_CurHeight = MainGame.currentMainGame.CameraControll.m_CurHeight;
            m_SetRot_y = MainGame.currentMainGame.CameraControll.m_SetRot_y;
            m_Offset = MainGame.currentMainGame.CameraControll.m_Offset;
            m_MaxSpeed = MainGame.currentMainGame.CameraControll.m_MaxSpeed;
            m_MinSpeed = MainGame.currentMainGame.CameraControll.m_MinSpeed;
            MainGame.currentMainGame.CameraControll.m_Distance = (float)arrRes[0];
            MainGame.currentMainGame.CameraControll.m_Height = (float)arrRes[1];
            MainGame.currentMainGame.CameraControll.m_CurHeight = (float)arrRes[2];
            MainGame.currentMainGame.CameraControll.m_SetRot_y = (float)arrRes[3];
            MainGame.currentMainGame.CameraControll.m_Offset = (float)arrRes[4];
            MainGame.currentMainGame.CameraControll.m_MaxSpeed = 100;
            MainGame.currentMainGame.CameraControll.m_MinSpeed = 90;
            // checkCameraEnd hears every client event begin and restores the camera only on the
            // one matching this wave's TargetEventId.
            ClientEventMgr.Mgr.AddBeginListener(checkCameraEnd);
        }
    }

    void checkCameraEnd(int clientEventID)
    {
        if (clientEventID == clientEvenId)
        {
            Reset();
        }
    }
}
