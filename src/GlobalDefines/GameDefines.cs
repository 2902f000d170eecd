using UnityEngine;

namespace GlobalDefines
{
    public static class GameDefines
    {
        /// <summary>The code of a shipped language; any other gives "en".</summary>
        public static string LookUp_OUR_LocalisationLanguageCode(SystemLanguage language)
        {
            return language == SystemLanguage.French ? "fr" : "en";
        }
    }
}
