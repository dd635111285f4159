// Stand-in for Unity: Input, Screen, Application, PlayerPrefs and Resources, whose state the host sets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public float deltaTime;
        public TouchPhase phase;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        /// <summary>The touches of this frame, set by the host.</summary>
        public static List<Touch> dotkniecia = new List<Touch>();
        public static Vector3 mousePosition;
        public static Vector2 mouseScrollDelta;
        public static Vector3 acceleration;
        static readonly HashSet<object> wcisniete = new HashSet<object>(), poprzednie = new HashSet<object>();
        static readonly Dictionary<string, float> osie = new Dictionary<string, float>();

        /// <summary>Holds (or releases) a key, a mouse button (its number) or a named button until changed.</summary>
        public static void Ustaw(object przycisk, bool wcisniety)
        {
            if (wcisniety) wcisniete.Add(przycisk); else wcisniete.Remove(przycisk);
        }
        public static void UstawOs(string nazwa, float wartosc) => osie[nazwa] = wartosc;

        public static void Wyczysc()
        {
            dotkniecia.Clear();
            wcisniete.Clear();
            poprzednie.Clear();
            osie.Clear();
            mouseScrollDelta = Vector2.zero;
            acceleration = Vector3.zero;
        }

        internal static void KoniecKlatki()
        {
            poprzednie.Clear();
            poprzednie.UnionWith(wcisniete);
        }

        static bool Wcisniety(object p) => wcisniete.Contains(p);
        static bool Wcisnieto(object p) => wcisniete.Contains(p) && !poprzednie.Contains(p);

        public static int touchCount => dotkniecia.Count;
        public static Touch GetTouch(int i) => dotkniecia[i];
        public static bool GetKeyDown(KeyCode k) => Wcisnieto(k);
        public static bool GetMouseButton(int i) => Wcisniety(i);
        public static bool GetMouseButtonDown(int i) => Wcisnieto(i);
        public static bool GetButton(string n) => Wcisniety(n);
        public static bool GetButtonDown(string n) => Wcisnieto(n);
        public static float GetAxis(string n) => osie.TryGetValue(n, out float w) ? w : 0;
    }

    public static class Screen
    {
        /// <summary>
        /// These stay at 1280 by 720 until the host sets them, whereas Unity reports the real
        /// window size.
        /// </summary>
        public static int width = 1280, height = 720;
        public static float dpi;
    }

    public enum SystemLanguage { English, Polish }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static bool isEditor;
        public static string persistentDataPath = "";
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>The addresses OpenURL was given, newest last.</summary>
        public static List<string> otwarteAdresy = new List<string>();
        /// <summary>
        /// This stub only records the address; Unity opens it.
        /// </summary>
        public static void OpenURL(string adres) => otwarteAdresy.Add(adres);
        /// <summary>
        /// Sets the end flag even when isEditor is true, whereas Unity ignores Quit in the editor.
        /// </summary>
        public static void Quit() => Silnik.koniec = true;
    }

    /// <summary>Kept in PlayerPrefs.json in the data folder, so a later run finds them.</summary>
    public static class PlayerPrefs
    {
        class Dane
        {
            public Dictionary<string, string> Napisy { get; set; } = new Dictionary<string, string>();
            public Dictionary<string, int> Liczby { get; set; } = new Dictionary<string, int>();
        }

        static Dane dane;
        static string plik;

        static string Plik => Path.Combine(Path.GetFullPath(Application.persistentDataPath.Length > 0 ? Application.persistentDataPath : "."), "PlayerPrefs.json");

        static Dane D
        {
            get
            {
                if (dane == null || plik != Plik)
                {
                    plik = Plik;
                    dane = File.Exists(plik) ? JsonSerializer.Deserialize<Dane>(File.ReadAllText(plik)) : new Dane();
                }
                return dane;
            }
        }

        /// <summary>
        /// Writes the whole file on every set or delete, whereas Unity keeps changes in memory
        /// until Save or quit.
        /// </summary>
        static void Zapisz() => File.WriteAllText(plik, JsonSerializer.Serialize(D));

        public static string GetString(string klucz) => D.Napisy.TryGetValue(klucz, out string w) ? w : "";
        public static int GetInt(string klucz) => D.Liczby.TryGetValue(klucz, out int w) ? w : 0;
        public static void SetString(string klucz, string w) { D.Liczby.Remove(klucz); D.Napisy[klucz] = w; Zapisz(); }
        public static void SetInt(string klucz, int w) { D.Napisy.Remove(klucz); D.Liczby[klucz] = w; Zapisz(); }
        public static bool HasKey(string klucz) => D.Napisy.ContainsKey(klucz) || D.Liczby.ContainsKey(klucz);
        public static void DeleteKey(string klucz) { D.Napisy.Remove(klucz); D.Liczby.Remove(klucz); Zapisz(); }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>Text files of the Resources folder that the build copies beside the program.</summary>
    public static class Resources
    {
        public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

        static TextAsset Zasob(string plik) => new TextAsset { name = Path.GetFileNameWithoutExtension(plik), text = File.ReadAllText(plik) };

        /// <summary>
        /// Any matching file comes back as a TextAsset, whereas Unity returns the asset's own type.
        /// </summary>
        public static Object Load(string sciezka)
        {
            string katalog = Path.Combine(folder, Path.GetDirectoryName(sciezka) ?? "");
            if (!Directory.Exists(katalog)) return null;
            string plik = Directory.GetFiles(katalog).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(sciezka));
            return plik == null ? null : Zasob(plik);
        }

        public static Object[] LoadAll(string sciezka)
        {
            string katalog = Path.Combine(folder, sciezka);
            if (!Directory.Exists(katalog)) return new Object[0];
            return Directory.GetFiles(katalog).OrderBy(f => f, StringComparer.Ordinal).Select(f => (Object)Zasob(f)).ToArray();
        }
    }
}
