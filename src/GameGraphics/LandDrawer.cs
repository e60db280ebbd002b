/*
 * Keeps every SpriteRenderer and SpriteShapeRenderer on this object and its children using the
 * same Color and sorting layer, in edit mode as well as play mode. The renderer lists are gathered
 * in Awake and gathered again whenever a cached renderer has been destroyed; otherwise each Update
 * pushes Color and SortingLayer to every cached renderer. Both steps are also exposed as inspector
 * buttons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using GalriTec.GameApplications;
using Sirenix.OdinInspector;
using UnityEngine.Experimental.U2D;
using Object = UnityEngine.Object;

namespace GalriTec.GameGraphics
{
    [ExecuteInEditMode]
    public class LandDrawer : MonoBehaviour
    {
        public Color Color;
        public string SortingLayer;

        private List<SpriteRenderer> _spriteRenderers = new();
        private List<SpriteShapeRenderer> _spriteShapeRenderers = new();

        void Awake()
        {
            UpdateChilds();
        }

        // Update is called once per frame
        void Update()
        {
            // note 如果子节点结构发生了变动, 需要更新子节点  
            foreach (var spriteShapeRenderer in _spriteShapeRenderers)
            {
                // Unity's overloaded null check is true for destroyed renderers, which triggers a
                // refresh of both lists.
                if (spriteShapeRenderer == null || spriteShapeRenderer.gameObject == null)
                {
                    UpdateChilds();
                    // After a refresh, the colour and layer sync waits until the next frame.
                    return;
                }
            }

            foreach (var spriteRenderer in _spriteRenderers)
            {
                if (spriteRenderer == null || spriteRenderer.gameObject == null)
                {
                    UpdateChilds();
                    return;
                }
            }

            SyncChildRenderers();
        }

        [Button]
        private void UpdateChilds()
        {
            // Newly added child renderers join the lists only when a refresh runs, either after a
            // destroyed renderer is found or from the button.
            _spriteRenderers = transform.GetComponentsInChildren<SpriteRenderer>().ToList();
            _spriteShapeRenderers = transform.GetComponentsInChildren<SpriteShapeRenderer>().ToList();
        }

        [Button]
        private void SyncChildRenderers()
        {
            SyncColor();
            SyncSortingLayer();
        }

        private void SyncColor()
        {
            foreach (var spriteRenderer in _spriteRenderers)
            {
                spriteRenderer.color = Color;
            }

            foreach (var spriteShapeRenderer in _spriteShapeRenderers)
            {
                spriteShapeRenderer.color = Color;
            }
        }

        private void SyncSortingLayer()
        {
            foreach (var spriteRenderer in _spriteRenderers)
            {
                spriteRenderer.sortingLayerName = SortingLayer;
            }

            foreach (var spriteShapeRenderer in _spriteShapeRenderers)
            {
                spriteShapeRenderer.sortingLayerName = SortingLayer;
            }
        }
    }
}
