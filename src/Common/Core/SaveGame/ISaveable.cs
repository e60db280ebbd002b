namespace GalriTec.Common.Core.SaveGame
{
    /// <summary>
    /// Something whose state GameSaver keeps under an ID: Save hands out a SaveData, Load takes one
    /// back.
    /// </summary>
    public interface ISaveable
    {
        SaveData Save();

        void Load(SaveData saveData);
    }
}
