/*
 * Holds one language's name and its key-to-text table, which IniUtility.Load parses from
 * INI-format text in the constructor.
 */
using System;
using System.Collections.Generic;
using GalriTec.Common.Utility;

namespace GalriTec.Common.Core.Localization
{
    [Serializable]
    public class LanguageData
    {
        public string Name;
        public Dictionary<string, string> Translations;
        
        public LanguageData(string name, string text)
        {
            Name = name;
            Translations = IniUtility.Load(text);
        }
    }
}
