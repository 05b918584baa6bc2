/*
 * Start and end position, start and end rotation angle, and velocity of a fragile move, kept as a
 * value type that can be zeroed or copied field by field.
 */
using UnityEngine;
using TeldeRia;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Network;
using GameModule.Skill;
using GameModule.Skill.Trigers;
using ImpactSystem;
using GameModule.Impact;

namespace TeldeRia.Common.Act_Move
{
    public struct NKFragileState
    {
        public Vector3 sPos, ePos;
        public float fVelocity;
        public float sRotateAngle, eRotateAngle;
        /// <summary>
        /// Because this is a struct, Reset and Copy change only the instance they are called on. A
        /// copy read from a property or a list is a temporary, so changing it leaves the stored
        /// value untouched.
        /// </summary>
        public void Reset()
        {
            sPos = ePos = Vector3.zero;
            fVelocity = 0;
            sRotateAngle = eRotateAngle = 0;
        }

        public void Copy(NKFragileState source)
        {
            this.sPos = new Vector3(source.sPos.x, source.sPos.y, source.sPos.z);
            this.ePos = new Vector3(source.ePos.x, source.ePos.y, source.ePos.z);
            this.fVelocity = source.fVelocity;
            this.sRotateAngle = source.sRotateAngle;
            this.eRotateAngle = source.eRotateAngle;
        }
    }



    
}
