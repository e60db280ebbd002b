namespace GalriTec.GameWorld.Modules
{
    /// <summary>
    /// Posted to the active world's dispatcher when the actor touches a death area.
    /// </summary>
    public struct DeathEvent : IWorldEvent
    {
    }
}
