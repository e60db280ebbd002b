/*
 * Every frame, including in edit mode, lays out four wall transforms in local space around an
 * inner rectangle of Size, so the walls follow Size and EdgeWidth as they are edited.
 */
using UnityEngine;

namespace GalriTec.GameScripts
{
    [ExecuteInEditMode]
    public class ClosedHouse : MonoBehaviour
    {
        public Transform LWall;
        public Transform RWall;
        public Transform TWall;
        public Transform BWall;
        public Vector2 Size = Vector2.one;
        public float EdgeWidth = 1f;

        private void Update()
        {
            // With Size (4,2) and EdgeWidth 1, the left wall lands at (-2.5, 0) with scale (1, 4)
            // and the top wall at (0, 1.5) with scale (6, 1). The extra 2 × EdgeWidth makes the
            // walls overlap at the corners.
            SetWall(LWall, new Vector2(-Size.x / 2 - EdgeWidth / 2, 0), new Vector2(EdgeWidth, Size.y + EdgeWidth * 2));
            SetWall(RWall, new Vector2(Size.x / 2 + EdgeWidth / 2, 0), new Vector2(EdgeWidth, Size.y + EdgeWidth * 2));
            SetWall(TWall, new Vector2(0, Size.y / 2 + EdgeWidth / 2), new Vector2(Size.x + EdgeWidth * 2, EdgeWidth));
            SetWall(BWall, new Vector2(0, -Size.y / 2 - EdgeWidth / 2), new Vector2(Size.x + EdgeWidth * 2, EdgeWidth));
        }

        private void SetWall(Transform wall, Vector2 pos, Vector2 size)
        {
            if (wall == null)
            {
                return;
            }
            wall.localPosition = pos;
            wall.localScale = new Vector3(size.x, size.y, 1);
        }
    }
}
