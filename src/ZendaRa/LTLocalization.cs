namespace ZendaRa
{
    using System.Collections.Generic;
    using LitJson;
    using UnityEngine;

    /// <summary>
    /// Texts by key from the Resources JSON table "Localization" ({"key": "text", ...}), read on
    /// first use.
    /// </summary>
    public static class LTLocalization
    {
        private static Dictionary<string, string> texts;

        public static string GetText(string key)
        {
            if (texts == null)
            {
                texts = JsonMapper.ToObject<Dictionary<string, string>>(Resources.Load<TextAsset>("Localization").text);
            }
            return texts[key];
        }
    }
}
