/*
 * Letterbox bars placed purely by anchors. Bottom is the upper edge of the bottom bar and Top the
 * lower edge of the top bar, both as fractions of the parent's height. SetBlack sets both at once
 * or tweens them with DOTween.
 */
using GalriTec.Common.Attributes;
using GalriTec.Common.Core.UIManager;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

namespace GalriTec.UI
{
    [ResourceConfig("Prefabs/UI/BlackBarMenu.prefab")]
    public class BlackBarMenu : UIMenu
    {
        public RectTransform BottomBlackBar;
        public RectTransform TopBlackBar;

        private Tweener _bottomTweener;
        private Tweener _topTweener;

        private float Bottom
        {
            get => BottomBlackBar.anchorMax.y;
            set
            {
                // The value is clamped to 0..1 and the bar is pinned to the bottom across the full
                // width, with the anchored position zeroed so only the anchors place it.
                var y = Mathf.Clamp01(value);
                BottomBlackBar.anchorMin = Vector2.zero;
                BottomBlackBar.anchorMax = new Vector2(1f, y);
                BottomBlackBar.anchoredPosition = Vector2.zero;
            }
        }

        private float Top
        {
            get => TopBlackBar.anchorMin.y;
            set
            {
                var y = Mathf.Clamp01(value);
                TopBlackBar.anchorMin = new Vector2(0f, y);
                TopBlackBar.anchorMax = Vector2.one;
                TopBlackBar.anchoredPosition = Vector2.zero;
            }
        }

        public void SetEmptyBlack(float duration = 0.0f)
        {
            // Bottom 0 and top 1 give both bars no height, so nothing is covered.
            SetBlack(0f, 1f, duration);
        }

        public void SetFullBlack(float duration = 0.0f)
        {
            // Both edges at 0.5 make the bars meet in the middle and cover the parent entirely.
            SetBlack(0.5f, 0.5f, duration);
        }


        [Button]
        public void SetBlack(float bottom, float top, float duration)
        {
            // Running tweens are killed first, so neither an instant set nor a new tween is
            // fought over by an old one. Durations under 1 ms are applied at once.
            _bottomTweener?.Kill();
            _topTweener?.Kill();
            if (duration < 0.001f)
            {
                Bottom = bottom;
                Top = top;
            }
            else
            {
                // Each tween reads its start from the current property, so it continues from
                // wherever the bars are.
                _bottomTweener = DOTween.To(() => Bottom, (v) => Bottom = v, bottom, duration);
                _topTweener = DOTween.To(() => Top, (v) => Top = v, top, duration);
            }
        }
    }
}
