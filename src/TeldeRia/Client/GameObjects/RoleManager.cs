using System.Collections.Generic;

namespace TeldeRia.Client.GameObjects
{
    /// <summary>
    /// The roles in the scene by id, reusing RoleInfo objects through a pool.
    /// </summary>
    public sealed class RoleManager
    {
        private Dictionary<int, RoleInfo> m_Roles = new Dictionary<int, RoleInfo>();
        private Queue<RoleInfo> m_UnusedRoles = new Queue<RoleInfo>();
        private int m_PoolSize;

        public RoleManager(int poolSize)
        {
            m_PoolSize = poolSize;
        }

        public Dictionary<int, RoleInfo> Roles
        {
            get { return m_Roles; }
        }

        /// <summary>Creates the role from its table row; an id already present is replaced.</summary>
        public RoleInfo AddRole(int id, int resId, int level, int sexindex = 0)
        {
            RoleInfo role;
            if (m_UnusedRoles.Count > 0)
            {
                role = m_UnusedRoles.Dequeue();
                role.Reset();
                role.InitId(id);
            }
            else
            {
                role = new RoleInfo(id);
            }
            role.LoadData(resId, level, sexindex);
            m_Roles[id] = role;
            return role;
        }

        public RoleInfo GetRoleInfo(int id)
        {
            RoleInfo role;
            m_Roles.TryGetValue(id, out role);
            return role;
        }

        public bool HasRole(int id)
        {
            return m_Roles.ContainsKey(id);
        }

        /// <summary>How many roles are shown in the scene (have a view).</summary>
        public int GetRoleShowNum()
        {
            int showNum = 0;
            foreach (RoleInfo role in m_Roles.Values)
            {
                if (role.View != null)
                    showNum++;
            }
            return showNum;
        }

        public void RemoveUser(int id)
        {
            RoleInfo role;
            if (!m_Roles.TryGetValue(id, out role))
                return;
            m_Roles.Remove(id);
            if (m_UnusedRoles.Count < m_PoolSize)
                m_UnusedRoles.Enqueue(role);
        }

        /// <summary>Clears the scene's roles; the player's own stays, as a map change keeps its view (WorldSystem.ClearScene).</summary>
        public void Reset()
        {
            RoleInfo self = GetRoleInfo(TeldeRia.Common.Data.GameGlobal.Data.RoleID);
            m_Roles.Clear();
            m_UnusedRoles.Clear();
            if (self != null)
                m_Roles[self.Id] = self;
        }
    }
}
