namespace GalriTec.GameWorld.Modules
{
    /// <summary>
    /// Posted to the active world's dispatcher when the actor touches the destination.
    /// </summary>
    public struct ReachDestinationEvent : IWorldEvent
    {
    }
}
