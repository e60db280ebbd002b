/*
 * Base for pickup objects, which tag themselves "PickUp" in Awake. RefreshSkillPickUp posts a
 * RefreshSkillEvent to the active world and destroys itself when picked up.
 */
using GalriTec.GameApplications;
using GalriTec.SkillSystem;
using UnityEngine;

namespace GalriTec.GameScripts.PickUps
{
    public abstract class PickUpBase : MonoBehaviour
    {
        void Awake()
        {
            gameObject.tag = "PickUp";
        }

        /// <summary>
        /// 拾取该物体时需要执行的逻辑, 需要在具体的在 Inspector 页面绑定  
        /// </summary>
        public abstract void PickUp();
    }

    public class RefreshSkillPickUp : PickUpBase
    {
        public override void PickUp()
        {
            GameApplication.ActiveWorld.EventDispatcher
                .PostEvent(new RefreshSkillEvent()); // note 先执行了, destroy 发生在下一帧更新时, 此时能量不见了  

            Destroy(gameObject);
        }
    }
}
