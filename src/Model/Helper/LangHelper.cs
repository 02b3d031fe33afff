/*
 * The game's text table. GetText(key) gives the text of a key in the current language LANG, one of the
 * lower-case codes vn (Vietnamese, the default and the fallback), en, th, id, cn (Simplified Chinese) and
 * tw (Traditional Chinese); codes and keys are matched without regard to case. The texts are read once
 * from Lang.json, an embedded resource of this assembly of the form { "key": { "vn": "...", ... }, ... }.
 * InitHelper, which every scene calls, loads the table on its first call and takes the language saved in
 * PlayerPrefs under lang_device. Setting LANG to another language broadcasts the app message
 * ChangeLanguage, whose Msg is 1 when the change is made in the login scene (HomeScene) and 0 elsewhere,
 * as the listening controllers read it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Model.Broadcast;
using Newtonsoft.Json;
using UnityEngine;

namespace Model.Helper
{
    public static class LangHelper
    {
        /// <summary>
        /// Tag for trace log.
        /// </summary>
        public static readonly string TAG = "LangHelper";

        /// <summary>
        /// The language used when none is saved, and the fallback of a key that has no text in LANG.
        /// </summary>
        public const string DEFAULT_LANG = "vn";

        /// <summary>
        /// The PlayerPrefs key under which the language selector saves the chosen language.
        /// </summary>
        private const string PREF_LANG = "lang_device";

        /// <summary>
        /// Logical name of the embedded text table.
        /// </summary>
        private const string RESOURCE_NAME = "Lang.json";

        /// <summary>
        /// The scene whose controllers refresh their texts on a ChangeLanguage message with Msg 1.
        /// </summary>
        private const string LOGIN_SCENE = "HomeScene";

        private static readonly object sync = new object();

        /// <summary>
        /// key → (language code → text); both levels ignore case. Null until loaded.
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> texts = null;

        /// <summary>
        /// Keys already reported as missing, so that each is reported once.
        /// </summary>
        private static readonly HashSet<string> missingKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        private static string lang = null;

        /// <summary>
        /// The current language code, always lower case (the setter lowers what it is given; null or blank
        /// stands for vn). Setting another language than the current one broadcasts ChangeLanguage.
        /// </summary>
        public static string LANG
        {
            get
            {
                if (lang == null)
                {
                    InitHelper();
                }
                return lang;
            }
            set
            {
                string previous = LANG;
                string code = Normalize(value);
                lang = code;
                if (!code.Equals(previous))
                {
                    int msg = Application.loadedLevelName == LOGIN_SCENE ? 1 : 0;
                    BroadcastReceiver.Instance.Broadcast(MessageCode.APP, MessageType.ChangeLanguage, msg);
                }
            }
        }

        /// <summary>
        /// Loads the text table on the first call and, while no language is set, takes the saved one
        /// (vn when none is saved). Later calls do nothing.
        /// </summary>
        public static void InitHelper()
        {
            lock (sync)
            {
                if (texts == null)
                {
                    texts = ReadTable();
                }
                if (lang == null)
                {
                    lang = Normalize(PlayerPrefs.GetString(PREF_LANG, DEFAULT_LANG));
                }
            }
        }

        /// <summary>
        /// The text of key in LANG; when the key has no text in LANG, its Vietnamese text; when it has
        /// none at all, the key itself (reported once). An empty or null key gives an empty string.
        /// </summary>
        public static string GetText(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }
            string language = LANG;
            Dictionary<string, string> entry;
            string text;
            if (texts.TryGetValue(key, out entry))
            {
                if (entry.TryGetValue(language, out text) && text != null)
                {
                    return text;
                }
                if (entry.TryGetValue(DEFAULT_LANG, out text) && text != null)
                {
                    return text;
                }
            }
            bool first;
            lock (sync)
            {
                first = missingKeys.Add(key);
            }
            if (first)
            {
                Debug.LogWarning(TAG + ": no text for key \"" + key + "\"");
            }
            return key;
        }

        private static string Normalize(string code)
        {
            if (string.IsNullOrWhiteSpace(code))
            {
                return DEFAULT_LANG;
            }
            return code.Trim().ToLowerInvariant();
        }

        private static Dictionary<string, Dictionary<string, string>> ReadTable()
        {
            Dictionary<string, Dictionary<string, string>> table =
                new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            using (Stream stream = typeof(LangHelper).Assembly.GetManifestResourceStream(RESOURCE_NAME))
            {
                if (stream == null)
                {
                    Debug.LogError(TAG + ": the resource " + RESOURCE_NAME + " is missing; keys stand for their texts");
                    return table;
                }
                using (StreamReader reader = new StreamReader(stream))
                {
                    Dictionary<string, Dictionary<string, string>> read =
                        JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(reader.ReadToEnd());
                    foreach (KeyValuePair<string, Dictionary<string, string>> pair in read)
                    {
                        table[pair.Key] = new Dictionary<string, string>(pair.Value, StringComparer.OrdinalIgnoreCase);
                    }
                }
            }
            return table;
        }
    }
}
