namespace GalriTec.GameApplications
{
    /// <summary>
    /// Asks to leave the current world and go back to the start menu.
    /// </summary>
    public struct ExitToStartMenuEvent : IApplicationEvent
    {
    }
}
