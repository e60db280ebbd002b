namespace GalriTec.GameApplications
{
    /// <summary>
    /// Asks to play the current world again from a freshly loaded scene.
    /// </summary>
    public struct ReplyWorldEvent : IApplicationEvent
    {
    }
}
