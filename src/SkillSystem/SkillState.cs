namespace GalriTec.SkillSystem
{
    /// <summary>
    /// The states a skill moves through: Ready to use, Running while aimed, Cooling after use.
    /// </summary>
    public enum SkillState
    {
        Ready,
        Running,
        Cooling
    }
}
