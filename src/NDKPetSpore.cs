/*
 * Buffers pet monster data from the network, one entry per owning role, until that owner's pet is
 * spawned. CreatePet copies the entry into a PetClientData, passes both to WorldSystem to build
 * the pet entity, then drops the entry, so a buffered event spawns at most once. Entries can also
 * be dropped by owner id, by pet id, or all together.
 */
using System.Collections.Generic;
using TeldeRia.Common.Data;
using TeldeRia.Client.Scene;

public class NDKPetSpore
{
    private static NDKPetSpore _instance;

    /// <summary>
    /// Keyed by the owner's MasterRoleID, so a newer event for the same owner replaces the older
    /// one.
    /// </summary>
    private Dictionary<int, MonsterData> _dicPetNetEvents = new Dictionary<int, MonsterData>();

    public static NDKPetSpore Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NDKPetSpore();
            }
            return _instance;
        }
    }

    public void AddNetEvent(MonsterData data)
    {
        if (_dicPetNetEvents.ContainsKey(data.MasterRoleID))
        {
            _dicPetNetEvents[data.MasterRoleID] = data;
        }
        else
        {
            _dicPetNetEvents.Add(data.MasterRoleID, data);
        }
    }

    public void RemoveNetEvent(int roleid)
    {
        if (_dicPetNetEvents.ContainsKey(roleid))
        {
            _dicPetNetEvents.Remove(roleid);
        }
    }

    public void RemoveNetEventBypetid(int petid)
    {
        int roleid = 0;

        foreach (var iter in _dicPetNetEvents)
        {
            // This is a linear scan on the pet's own RoleID, and only the first match is removed.
            // A match stored under a key of 0 or below is ignored by the roleid > 0 check.
            if (iter.Value.RoleID == petid)
            {
                roleid = iter.Key;
                break;
            }
        }

        if (roleid > 0)
        {
            RemoveNetEvent(roleid);
        }
    }

    public void RemoveAllNetEvent()
    {
        _dicPetNetEvents.Clear();
    }

    /// <summary>
    /// 创建宠物
    /// </summary>
    public void CreatePet(int roleid)
    {
        if (!_dicPetNetEvents.ContainsKey(roleid))
            return;

        var data = _dicPetNetEvents[roleid];

        PetClientData petdata = new PetClientData();
        petdata.DbID = data.PetDBID;
        petdata.ModelID = data.ExtensionID;
        petdata.PetTemplateID = data.ExtensionID;
        petdata.PetName = data.RoleName;
        petdata.gender = data.RoleSex;
        petdata.Level = data.MonsterLevel;
        petdata.lifetime = (int)data.LifeV;
        petdata.MaxHP = (int)data.MaxLifeV;
        petdata.quality = data.petQuality;
        WorldSystem.Instance.CreatePetEntity(petdata, data);
        RemoveNetEvent(roleid);
    }
}
