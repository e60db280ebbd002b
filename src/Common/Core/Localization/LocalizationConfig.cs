/*
 * Player-side localization setting, kept per user because it is marked UserConfig.
 */
using System;

namespace GalriTec.Common.Core.Localization
{
    [Serializable]
    [UserConfig]
    public class LocalizationConfig : ConfigData
    {
        public string DefaultLanguage = "";
    }
}
