/*
 * World event carrying an explosion's centre and radius, posted by ExplodeTool.
 */
using GalriTec.GameWorld;
using GalriTec.GameWorld.Modules;
using UnityEngine;

namespace GalriTec.GameScripts
{
    public struct ExplodeEvent : IWorldEvent
    {
        public Vector2 Position;
        public float Radius;

        public ExplodeEvent(Vector2 Position, float Radius)
        {
            this.Position = Position;
            this.Radius = Radius;
        }
    }
}
