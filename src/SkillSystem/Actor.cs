/*
 * Component holding an actor's death and destination flags and a buff list; its setup and teardown
 * do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalriTec.SkillSystem
{
    public class Actor : MonoBehaviour
    {
        public bool IsDeath;
        public bool IsReachDestination;
        public List<Buff> Buffs;

        public void Init()
        {
            
        }

        public void UnInit()
        {

        }
    }
}
