/*
 * Empty component type for buffs, with no fields or behaviour.
 */
using UnityEngine;

namespace GalriTec.SkillSystem
{
    public class Buff : MonoBehaviour
    {
    }
}
