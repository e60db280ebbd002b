/*
 * Lays out a horizontal row of ExpandElement children in which one selected element widens, the
 * others tween back to a narrow width, and the content slides to centre the selection. Awake
 * gathers the elements from ScrollContent's direct children and sets each to ShrinkWidth. It also
 * subscribes a click on each element's DragAreaImage to ExpandSingleElement. Width changes run as
 * DOTween tweens and centring runs as a coroutine, both over ExpandTime.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace GalriTec.Common.HorizontalScrollPanel
{
    public class ExpandScrollUI : MonoBehaviour
    {
        public RectTransform ScrollRoot;
        public RectTransform ScrollContent;
        [ReadOnly] 
        public List<ExpandElement> Elements;
        /// <summary>
        /// 收缩长度
        /// </summary>
        public float ShrinkWidth = 300;
        /// <summary>
        /// 展开长度，其余长度为空隙
        /// </summary>
        public float ExpandWidth = 600;
        public float ExpandTime = 0.1f;

        /// <summary>
        /// 当前选中的展开项
        /// </summary>
        private ExpandElement _currentExpandElement = null;
        private Coroutine _setCenterCoroutine;
        
        /// <summary>
        /// 选中特定对象使其展开
        /// </summary>
        /// <param name="element"></param>
        public void ExpandSingleElement(ExpandElement element)
        {
            // Clicking the element that is already expanded does nothing; on the first click
            // _currentExpandElement is null, so Equals is false and expansion proceeds.
            if (element.Equals(_currentExpandElement))
            {
                return;
            }
            
            _currentExpandElement = element;
            Expand(element);
            foreach (var other in Elements)
            {
                if (other.Equals(element)) continue;
                Shrink(other);
            }
            
            //调整到中心
            if (_setCenterCoroutine != null) StopCoroutine(_setCenterCoroutine);
            // Any running centring coroutine is stopped first, so two coroutines never write the
            // content position at once.
            _setCenterCoroutine = StartCoroutine(SetElementToCenter(element));
            return;
        }

        private void Awake()
        {
            ResetElements();
            foreach (var element in Elements)
            {
                // AddTo ties the subscription to the element's lifetime, so it is disposed when
                // that element is destroyed.
                element.DragAreaImage.OnPointerClickAsObservable().Subscribe(_ =>
                {
                    //展开点击的UI，其余UI收缩
                    ExpandSingleElement(element);
                }).AddTo(element);
            }
        }

        [Button]
        private void ResetElements()
        {
            Elements = new List<ExpandElement>();
            foreach (Transform child in ScrollContent)
            {
                var ex = child.GetComponent<ExpandElement>();
                if(ex != null) Elements.Add(ex);
            }

            foreach (var element in Elements)
            {
                var rt = element.GetComponent<RectTransform>();
                var size = rt.sizeDelta;
                size.x = ShrinkWidth;
                rt.sizeDelta = size;
            }

            // The root viewport is sized to one collapsed element width.
            var rootSize = ScrollRoot.sizeDelta;
            rootSize.x = ShrinkWidth;
            ScrollRoot.sizeDelta = rootSize;
        }

        private IEnumerator SetElementToCenter(ExpandElement element)
        {
            var startX = ScrollContent.anchoredPosition.x;
            float totalTime = 0;
            while (true)
            {
                totalTime += Time.deltaTime;
                var movePos = ScrollContent.anchoredPosition;
                // The target is recomputed each frame because the width tweens started alongside
                // it keep shifting the content size and the element position.
                float target = ScrollContent.sizeDelta.x / 2f - element.RectTransform.anchoredPosition.x;
                // Lerp clamps t at 1, so with ExpandTime 0.1 the content is halfway from its start
                // at 0.05 s and exactly on target from 0.1 s, which ends the loop.
                float x = Mathf.Lerp(startX, target, totalTime / ExpandTime);
                movePos.x = x;
            
                ScrollContent.anchoredPosition = movePos;
                if (Mathf.Abs(x - target) < 0.01f)
                {
                    break;
                }

                yield return null;
            }
        }
        
        /// <summary>
        /// 展开自己
        /// </summary>
        /// <param name="element"></param>
        private void Expand(ExpandElement element)
        {
            // Only the width is tweened; each step rebuilds the size from the current height, so
            // the height is kept.
            DOTween.To(() => element.RectTransform.sizeDelta.x, 
                x => element.RectTransform.sizeDelta = new Vector2(x, element.RectTransform.sizeDelta.y), 
                ExpandWidth, ExpandTime);
            element.Expand();
        }

        /// <summary>
        /// 收缩
        /// </summary>
        /// <param name="element"></param>
        private void Shrink(ExpandElement element)
        {
            DOTween.To(() => element.RectTransform.sizeDelta.x, 
                x => element.RectTransform.sizeDelta = new Vector2(x, element.RectTransform.sizeDelta.y), 
                ShrinkWidth, ExpandTime);
            element.Shrink();
        }
    }
}
