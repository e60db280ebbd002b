using GalriTec.LevelSystem;

namespace GalriTec.GameApplications
{
    /// <summary>
    /// Asks to enter the world named WorldName, which belongs to BigLevel.
    /// </summary>
    public struct EnterWorldEvent : IApplicationEvent
    {
        public BigLevel BigLevel;
        public string WorldName;
    }
}
