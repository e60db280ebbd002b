namespace GalriTec.GameScripts
{
    /// <summary>
    /// Which end of a rope a joint call acts on.
    /// </summary>
    public enum RopeConnectChoice
    {
        Head,
        End
    }
}
