/*
 * Wraps a Unity GameObject in a read-only holder; ParryCheckTrigger stores one in a skill
 * instance's custom data to record the object that hit.
 */
using UnityEngine;

namespace GameModule.Skill.Trigers
{
    /// <summary>
    /// 游戏对象的包装盒
    /// </summary>
    public class GameObjectBox
    {
        private GameObject myGameObject;

        /// <summary>
        /// 构造
        /// </summary>
        public GameObjectBox(GameObject go)
        {
            // The reference is kept exactly as given, including null.
            this.myGameObject = go;
        }

        /// <summary>
        /// 我的游戏对象
        /// </summary>
        public GameObject MyGameObject
        {
            get
            {
                return this.myGameObject;
            }
        }
    }
}
