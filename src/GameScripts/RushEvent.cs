using GalriTec.GameWorld;

namespace GalriTec.GameScripts
{
    /// <summary>
    /// Posted to the active world's dispatcher when a rush sets the actor's velocity.
    /// </summary>
    public struct RushEvent : IWorldEvent
    {
    }
}
