/*
 * Inspector button that logs whether RushControlModule inherits, directly or indirectly, from
 * DraggingControlModule.
 */
using GalriTec.SkillSystem.Skills;
using Sirenix.OdinInspector;
using UnityEngine;

public class TestSomething : MonoBehaviour
{
    [Button]
    public void SubclassTest()
    {
        Debug.Log(typeof(RushControlModule).IsSubclassOf(typeof(DraggingControlModule)));
    }
}
