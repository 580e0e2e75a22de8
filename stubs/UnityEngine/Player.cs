// Stand-in of the Unity engine's player services, not Unity itself: only what the game's scripts call,
// with the platform, the key pressed and the URLs opened left for the host to set and read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
    public enum KeyCode { Escape }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public enum SystemLanguage { English }

    public static class Input
    {
        public static KeyCode? pressed;

        public static Boolean GetKeyDown(KeyCode key)
        {
            return pressed == key;
        }
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static List<String> openedURLs = new List<String>();
        public static Boolean hasQuit;

        public static void OpenURL(String url)
        {
            openedURLs.Add(url);
        }

        /// <summary>
        /// Only sets the flag the host reads, and the program keeps running, unlike Unity's player,
        /// which closes.
        /// </summary>
        public static void Quit()
        {
            hasQuit = true;
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard error only, unlike Unity, which writes to its Console window and log
        /// file.
        /// </summary>
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<String, object> values = new Dictionary<String, object>();

        public static int GetInt(String key)
        {
            return values.TryGetValue(key, out object value) && value is int number ? number : 0;
        }

        public static String GetString(String key)
        {
            return values.TryGetValue(key, out object value) && value is String text ? text : "";
        }

        public static void SetInt(String key, int value)
        {
            values[key] = value;
        }

        public static void SetString(String key, String value)
        {
            values[key] = value;
        }

        public static void DeleteKey(String key)
        {
            values.Remove(key);
        }

        public static void DeleteAll()
        {
            values.Clear();
        }

        public static void Save() {}
    }

    public class PlayerPrefsException : Exception {}

    public class WWWForm
    {
        internal List<KeyValuePair<String, String>> fields = new List<KeyValuePair<String, String>>();

        public void AddField(String fieldName, String value)
        {
            fields.Add(new KeyValuePair<String, String>(fieldName, value));
        }

        public void AddField(String fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }
    }

    // Posts its form at once; the coroutine that yields it resumes on the next frame.
    // As in Unity, text is empty when nothing came back, and error is null unless the request failed.
    public class WWW
    {
        public String text = "";
        public String error;

        public WWW(String url, WWWForm form)
        {
            try
            {
                using HttpClient client = new HttpClient();
                using HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form.fields) });
                text = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                error = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception exception)
            {
                error = exception.Message;
            }
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(String json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public String text = "";
    }

    public class InputField : Component
    {
        public String text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static String current, pending;
        public static Action<String> loader;

        public static void LoadScene(String sceneName)
        {
            pending = sceneName;
        }
    }
}
