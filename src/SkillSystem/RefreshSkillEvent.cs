using GalriTec.GameWorld;

namespace GalriTec.SkillSystem
{
    /// <summary>
    /// Posted to the active world's dispatcher to end the cooling of every skill at once.
    /// </summary>
    public struct RefreshSkillEvent : IWorldEvent
    {
    }
}
