/*
 * Level asset holding the ordered names of the worlds in one big level, read-only in the
 * inspector.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

namespace GalriTec.LevelSystem
{
    [CreateAssetMenu(menuName = "关卡/大关卡")]
    public class BigLevel : ScriptableObject
    {
        [ReadOnly]
        public List<string> WorldNames = new List<string>();
    }
}
