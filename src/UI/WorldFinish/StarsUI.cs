/*
 * Gives the first count stars the active sprite and the rest the inactive one; with three stars,
 * count 2 lights two, and a count of zero or below lights none.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriTec.UI.WorldFinish
{
    public class StarsUI : MonoBehaviour
    {
        [Header("Star 图像切换")]
        [SerializeField] private Sprite _activeSprite;
        [SerializeField] private Sprite _inactiveSprite;

        [Header("Star 物体")]
        [SerializeField] private Image[] _stars;

        public void SetStarActiveCount(int count)
        {
            for (int i = 0; i < _stars.Length; i++)
            {
                if (i < count)
                {
                    _stars[i].sprite = _activeSprite;
                }
                else
                {
                    _stars[i].sprite = _inactiveSprite;
                }
            }
        }
    }
}
