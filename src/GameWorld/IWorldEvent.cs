using GalriTec.Common.Core.EventSystem;

namespace GalriTec.GameWorld
{
    /// <summary>
    /// An event posted to a World's own dispatcher; it lives and dies with that world.
    /// </summary>
    public interface IWorldEvent : IEvent
    {
    }
}
