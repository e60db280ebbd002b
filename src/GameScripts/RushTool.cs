using UnityEngine;
using GalriTec.GameApplications;
using GalriTec.GameWorld;
using GalriTec.GameWorld.Modules;

namespace GalriTec.GameScripts
{
    [CreateAssetMenu(menuName = "冲刺工具")]
    public class RushTool : ScriptableObject
    {
        // 冲刺的速度,在冲刺方向上速度会加上该速度
        [SerializeField] private float _rushSpeed = 5.0f;

        /// <summary>
        /// 冲刺, 会在冲刺方向上加速
        /// <br/>
        /// <b>PS:</b>即使设定冲刺强度为0,也会在冲刺方向上获得速度.
        /// <br/>
        /// 因此仅靠该方法控制角色虽然可行，但需要让角色的constraint设置为NoRotating
        /// </summary>
        /// <param name="strength"> 冲刺强度 </param>
        /// <param name="rb2d"> 要设定速度的刚体 </param>
        /// <param name="dir"> 冲刺朝向 </param>
        /// <param name="postEvent"> 是否要在冲刺时广播冲刺事件 </param>
        public void Rush(Rigidbody2D rb2d, Vector2 dir, float strength, bool postEvent = true)
        {
            if (postEvent)
                GameApplication.ActiveWorld.EventDispatcher.PostEvent(new RushEvent());

            // Only velocity already along dir is kept, and backward motion counts as zero; any
            // sideways velocity is dropped.
            float originVectorDot = Vector2.Dot(rb2d.velocity, dir.normalized);
            originVectorDot = Mathf.Clamp(originVectorDot, 0, float.MaxValue);

            // With _rushSpeed 5, strength 1 and 3 units/s already along dir, the result is 8 along
            // dir.
            rb2d.velocity = dir.normalized * (_rushSpeed * strength + originVectorDot);
        }
    }
}
