namespace GalriTec.GameApplications
{
    /// <summary>
    /// Asks to enter the world after the current one in the same big level.
    /// </summary>
    public struct EnterNextWorldEvent : IApplicationEvent
    {
    }
}
