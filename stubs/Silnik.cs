// Stand-in for Unity: the player loop and scene loading that the engine runs, driven here by the host program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Silnik
    {
        internal static List<GameObject> obiekty = new List<GameObject>();
        internal static List<Object> doZniszczenia = new List<Object>();
        internal static List<Coroutine> korutyny = new List<Coroutine>();
        static readonly Dictionary<int, Action> sceny = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> metody = new Dictionary<(Type, string, int), MethodInfo>();
        static int? doWczytania;
        static float akumulator;

        /// <summary>Set by Application.Quit: the host's loop ends.</summary>
        public static bool koniec;
        /// <summary>The scene loaded last.</summary>
        public static int scena = -1;
        public static int klatka;
        /// <summary>The frame at whose end the last scene was loaded: its objects start in the next frame.</summary>
        public static int wczytanaWKlatce = -1;
        /// <summary>Exceptions that scripts threw in the loop, as Unity logs them and goes on.</summary>
        public static List<Exception> bledy = new List<Exception>();

        /// <summary>The live scene objects, inactive ones too, in the order they were made.</summary>
        public static List<GameObject> Obiekty() => obiekty.Where(g => !g.zniszczony && !g.prefab).ToList();

        /// <summary>A scene object by its full path from the root, inactive ones too; a step naming no child takes the child at that index.</summary>
        public static GameObject Szukaj(string sciezka)
        {
            string[] czesci = sciezka.Split('/');
            foreach (GameObject g in Obiekty())
            {
                if (g.transform.parent || g.name != czesci[0]) continue;
                Transform t = g.transform;
                for (int i = 1; i < czesci.Length && t; i++)
                    t = t.Find(czesci[i]) ?? (int.TryParse(czesci[i], out int n) && n >= 0 && n < t.childCount ? t.GetChild(n) : null);
                if (t) return t.gameObject;
            }
            return null;
        }

        /// <summary>The builder that makes scene i's objects.</summary>
        public static void Rejestruj(int i, Action budowa) => sceny[i] = budowa;

        internal static void ZadajWczytania(int i) => doWczytania = i;

        /// <summary>Replaces every scene object with those of scene i, at once.</summary>
        public static void Wczytaj(int i)
        {
            doWczytania = null;
            foreach (GameObject g in obiekty.ToList()) Usun(g);
            obiekty.RemoveAll(g => g.zniszczony);
            korutyny.Clear();
            doZniszczenia.Clear();
            scena = i;
            wczytanaWKlatce = klatka;
            sceny[i]();
        }

        /// <summary>Takes an object and its children out of the scene: a prefab that only Instantiate copies.</summary>
        public static GameObject Prefab(GameObject g)
        {
            g.prefab = true;
            foreach (Transform d in g.transform.dzieci) Prefab(d.gameObject);
            return g;
        }

        /// <summary>One frame: Start, the physics steps, Update, coroutines, end of frame, destruction, scene load.</summary>
        public static void Klatka()
        {
            klatka++;
            Time.deltaTime = Time.krok * Time.timeScale;
            Time.time += Time.deltaTime;

            Wywolaj("Start");
            akumulator += Time.krok * Time.timeScale;
            while (akumulator >= Time.krok - 1e-6f)
            {
                akumulator -= Time.krok;
                float d = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Wywolaj("FixedUpdate");
                Wznow(k => k.czeka is WaitForFixedUpdate);
                Time.deltaTime = d;
            }
            Wywolaj("Update");
            Wznow(k => (k.czeka == null && k.klatka < klatka) || (k.czeka is WaitForSeconds && Time.time >= k.doCzasu - 1e-5f)
                || (k.czeka is Coroutine c && c.skonczona));
            Wznow(k => k.czeka is WaitForEndOfFrame);

            foreach (Object o in doZniszczenia.ToList()) Usun(o);
            doZniszczenia.Clear();
            obiekty.RemoveAll(g => g.zniszczony);
            Input.KoniecKlatki();
            if (doWczytania.HasValue) Wczytaj(doWczytania.Value);
        }

        static IEnumerable<MonoBehaviour> Skrypty() => Obiekty().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.komponenty.OfType<MonoBehaviour>()).Where(m => m.enabled && !m.zniszczony).ToList();

        static void Wywolaj(string nazwa)
        {
            // A behaviour that Destroy was called on gets no more messages.
            foreach (MonoBehaviour m in Skrypty())
            {
                if (m.zniszczony || !m.isActiveAndEnabled || doZniszczenia.Contains(m)) continue;
                if (!m.wystartowany)
                {
                    m.wystartowany = true;
                    Uruchom(m, "Start");
                }
                if (nazwa != "Start" && !m.zniszczony && !doZniszczenia.Contains(m)) Uruchom(m, nazwa);
            }
        }

        static void Uruchom(MonoBehaviour m, string nazwa)
        {
            MethodInfo mi = Metoda(m.GetType(), nazwa, 0);
            if (mi == null) return;
            try
            {
                if (mi.Invoke(m, null) is IEnumerator e) m.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Zglos(e.InnerException); }
        }

        public static void Zglos(Exception e)
        {
            bledy.Add(e);
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static MethodInfo Metoda(Type typ, string nazwa, int parametry)
        {
            if (metody.TryGetValue((typ, nazwa, parametry), out MethodInfo wynik)) return wynik;
            for (Type t = typ; t != null && wynik == null; t = t.BaseType)
                wynik = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == nazwa && m.GetParameters().Length == parametry);
            return metody[(typ, nazwa, parametry)] = wynik;
        }

        static void Wznow(Func<Coroutine, bool> gotowa)
        {
            foreach (Coroutine k in korutyny.Where(gotowa).ToList())
            {
                if (!korutyny.Contains(k)) continue;
                if (!k.wlasciciel || !k.wlasciciel.gameObject.activeInHierarchy || !Krok(k))
                {
                    korutyny.Remove(k);
                    k.skonczona = true;
                }
            }
        }

        // Runs a coroutine to its next yield; false when it has ended.
        internal static bool Krok(Coroutine k)
        {
            while (k.stos.Count > 0)
            {
                bool dalej;
                try { dalej = k.stos.Peek().MoveNext(); }
                catch (Exception e) { Zglos(e); k.skonczona = true; return false; }
                if (!dalej) { k.stos.Pop(); continue; }
                object y = k.stos.Peek().Current;
                if (y is IEnumerator zagniezdzona) { k.stos.Push(zagniezdzona); continue; }
                k.czeka = y;
                k.klatka = klatka;
                if (y is WaitForSeconds w) k.doCzasu = Time.time + w.sekundy;
                return true;
            }
            k.skonczona = true;
            return false;
        }

        static void Usun(Object o)
        {
            if (o.zniszczony) return;
            if (o is GameObject g)
            {
                g.transform.rodzic?.dzieci.Remove(g.transform);
                Oznacz(g);
            }
            else if (o is Component c)
            {
                c.gameObject.komponenty.Remove(c);
                c.zniszczony = true;
            }
            else o.zniszczony = true;
        }

        static void Oznacz(GameObject g)
        {
            g.zniszczony = true;
            foreach (Component c in g.komponenty) c.zniszczony = true;
            foreach (Transform d in g.transform.dzieci) Oznacz(d.gameObject);
        }
    }

    public static class Time
    {
        /// <summary>The host's frame: 50 frames a second, one physics step each at timeScale 1.</summary>
        public static float krok = 0.02f;
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float time;
        public static float timeScale = 1;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Scene i replaces the present one at the end of the frame.</summary>
        public static void LoadScene(int i) => Silnik.ZadajWczytania(i);
    }
}
