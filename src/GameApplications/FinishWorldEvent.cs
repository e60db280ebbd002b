namespace GalriTec.GameApplications
{
    /// <summary>
    /// Posted when the current world is finished, with the time it took and the stars it earned.
    /// </summary>
    public struct FinishWorldEvent : IApplicationEvent
    {
        public float FinishTime;
        public int StarCount;
    }
}
