/*
 * Holds the resource paths that describe how a role looks: a skeleton, a head, a body and a list
 * of weapons, along with occupation and sex IDs. A profile is built either from explicit paths or
 * from occupation and sex, in which case the skeleton path comes from the player config. The Head,
 * Body and Weapon setters only write while their slot is still empty, so the first value assigned
 * wins and callers can fill parts from sources in priority order. InitPartList must run after head
 * and body are set to build PartList, and IsFull reports whether head, body and at least one
 * weapon are all present.
 */
namespace TeldeRia.Common
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using TeldeRia.Common.Data;
    using TeldeRia.Common.Manager;

    /// <summary>
    /// 角色模型外貌描述
    /// </summary>
    public class RoleModelProfile
    {
        public GameObject m_Root;

        private int _transId = 0;
        /// <summary>
        /// Stays -1 unless the occupation/sex constructor runs; the parameterless and path-based
        /// constructors leave it unset.
        /// </summary>
        private int _OccID = -1;

        private int _SexID = -1;
        public int RoleID = 0;
        private string _Head = null;
        private string _Body = null;
        private List<string> _Weapon = null;
        private string _SkeletonName = null;

        private string _RoleType = "Other";
        private List<string> _PartList;

        /// <summary>
        /// Stores the arguments as given, without the "Equip/" prefix the setters add, and keeps
        /// the caller's weapon list reference instead of copying it. PartList is built right away.
        /// </summary>
        public RoleModelProfile(string skeletonName, string head, string body, List<string> weapon, string roleType = "Other")
        {
            this._Head = head;
            this._Body = body;
            this._Weapon = weapon;
            this._SkeletonName = skeletonName;
            this._RoleType = roleType;

            InitPartList();
        }

        /// <summary>
        /// Sets the IDs and resolves the skeleton path, but leaves PartList null until InitPartList
        /// is called.
        /// </summary>
        public RoleModelProfile(int occID, int sexID)
        {
            UpdateOccIDAndSexID(occID, sexID);
        }

        public RoleModelProfile()
        {
        }

        public string Head
        {
            set
            {
                // A value is ignored once a head is set, so the first assignment wins. A stored
                // value gets the "Equip/" prefix, e.g. "x" becomes "Equip/x"; a null value
                // concatenates to just "Equip/".
                if (string.IsNullOrEmpty(_Head))
                    _Head = "Equip/" + value;
            }

            get
            {
                return this._Head;
            }
        }

        public string Body
        {
            set
            {
                // Same first-assignment-wins rule and "Equip/" prefix as Head.
                if (string.IsNullOrEmpty(_Body))
                    _Body = "Equip/" + value;
            }

            get
            {
                return this._Body;
            }
        }

        public List<string> Weapon
        {
            set
            {
                // Accepts a value only while there is no weapon yet. It copies the items into a
                // new list, so later changes to the passed list do not reach the profile. Unlike
                // Head and Body, no "Equip/" prefix is added. An empty value leaves an empty list,
                // which a later assignment can still fill.
                if (_Weapon == null || _Weapon.Count <= 0)
                {
                    _Weapon = new List<string>();
                    foreach (string item in value)
                    {
                        this._Weapon.Add(item);
                    }
                }
            }

            get
            {
                // Lazily creates an empty list so callers never get null; an empty list still lets
                // the setter accept a value later.
                if (_Weapon == null)
                    _Weapon = new List<string>();

                return this._Weapon;
            }
        }

        public string SkeletonName
        {
            set
            {
                this._SkeletonName = value;
            }

            get
            {
                return this._SkeletonName;
            }
        }

        public string RoleType
        {
            set
            {
                this._RoleType = value;
            }

            get
            {
                return this._RoleType;
            }
        }

        public int OccID
        {
            get
            {
                return this._OccID;
            }
        }

        public int SexID
        {
            get
            {
                return this._SexID;
            }
        }

        public int TransId
        {
            set
            {
                this._transId = value;
            }
            get
            {
                return this._transId;
            }
        }

        private string GetLoacalPath(string resName)
        {
            // Builds a web path for the resource under "Equip/" through GameGlobal.WebPath.
            string path = GameGlobal.WebPath(string.Format("Equip/{0}", resName));
            return path;
        }


        public List<string> PartList
        {
            get
            {
                // Null until InitPartList has run at least once.
                return _PartList;
            }
        }

        /// <summary>
        /// Reuses and clears an existing list instead of replacing it, so holders of the old
        /// reference see the rebuilt contents. The order is head then body, empty parts are
        /// skipped, and weapons are never included.
        /// </summary>
        public void InitPartList()
        {
            if (_PartList == null)
            {
                _PartList = new List<string>();
            }
            else
            {
                _PartList.Clear();
            }
            if (!string.IsNullOrEmpty(_Head))
                _PartList.Add(_Head);

            if (!string.IsNullOrEmpty(_Body))
                _PartList.Add(_Body);

        }

        /// <summary>
        /// The skeleton path is not checked; only head, body and a non-empty weapon list count.
        /// </summary>
        public bool IsFull()
        {
            if (string.IsNullOrEmpty(_Head))
                return false;
            if (string.IsNullOrEmpty(_Body))
                return false;
            if (_Weapon == null || _Weapon.Count <= 0)
                return false;
            return true;
        }

        private void UpdateOccIDAndSexID(int occID, int sexID)
        {
            _OccID = occID;
            _SexID = sexID;
            InitRoot(occID, sexID);
        }

        private void InitRoot(int occID, int sexID)
        {
            _SkeletonName = GetRoleSkeletonPath(occID, sexID);
        }


        /// <summary>
        /// 根据职业和性别(骨骼路径)
        /// </summary>
        /// <param name="occID">职业</param>
        /// <param name="genderID">性别</param>
        /// <returns></returns>
        public static string GetRoleSkeletonPath(int occID, int genderID)
        {
            string path = null;
            // An occupation with no config node yields a null path.
            PlayerNode node = DataTableManager.Get<ConfigPlayer>().GetPlayerXmlNodeByOccupation(occID);
            if (node != null)
            {
                // Only 0 selects m_Model; any other value, such as 1 or 2, selects f_Model.
                if (genderID == 0)
                {
                    path = node.m_Model;
                }
                else
                {
                    path = node.f_Model;
                }
            }

            return path;
        }

    }
}
