// Stand-in for Unity: scene objects (Object, GameObject, Component, Transform, Behaviour, MonoBehaviour).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string nazwa = "";
        internal bool zniszczony;

        public virtual string name { get => nazwa; set => nazwa = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool brakA = a is null || a.zniszczony, brakB = b is null || b.zniszczony;
            if (brakA || brakB) return brakA && brakB;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object ob ? this == ob : base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        internal Object Plytka() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T oryginal) where T : Object
        {
            // The material copy keeps the source's name here, while Unity's Instantiate appends
            // "(Clone)" to the name of any object it copies.
            if (oryginal is Material m) return (T)(Object)new Material(m);
            GameObject zrodlo = oryginal is Component k ? k.gameObject : (GameObject)(Object)oryginal;
            Dictionary<object, object> mapa = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject kopia = Klonowanie.Klonuj(zrodlo, mapa);
            kopia.name = zrodlo.name + "(Clone)";
            Klonowanie.Przepnij(mapa);
            return (T)mapa[oryginal];
        }

        public static T Instantiate<T>(T oryginal, Vector3 pozycja, Quaternion obrot) where T : Object
        {
            T kopia = Instantiate(oryginal);
            Transform t = kopia is Component k ? k.transform : ((GameObject)(Object)kopia).transform;
            t.position = pozycja;
            t.rotation = obrot;
            return kopia;
        }

        public static void Destroy(Object o)
        {
            if (o) Silnik.doZniszczenia.Add(o);
        }
    }

    static class Klonowanie
    {
        internal static GameObject Klonuj(GameObject oryginal, Dictionary<object, object> mapa)
        {
            GameObject kopia = new GameObject(oryginal.name) { tag = oryginal.tag, layer = oryginal.layer };
            kopia.UstawAktywny(oryginal.activeSelf);
            mapa[oryginal] = kopia;
            mapa[oryginal.transform] = kopia.transform;
            oryginal.transform.KopiujDo(kopia.transform);
            foreach (Component c in oryginal.komponenty)
            {
                if (c is Transform) continue;
                // Every instance field is copied here, private and non-serialized ones included,
                // except those marked Wewnetrzne; Unity's Instantiate copies only serialized
                // fields.
                Component k = (Component)c.Plytka();
                k.go = kopia;
                k.PoKlonowaniu();
                kopia.komponenty.Add(k);
                mapa[c] = k;
            }
            foreach (Transform dziecko in oryginal.transform.dzieci)
            {
                GameObject d = Klonuj(dziecko.gameObject, mapa);
                d.transform.rodzic = kopia.transform;
                kopia.transform.dzieci.Add(d.transform);
            }
            return kopia;
        }

        // References inside the copy point into the copy; arrays and lists are the copy's own.
        internal static void Przepnij(Dictionary<object, object> mapa)
        {
            foreach (object o in mapa.Values.ToList())
            {
                if (!(o is Component k) || k is Transform) continue;
                for (Type t = k.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsDefined(typeof(WewnetrzneAttribute))) continue;
                        f.SetValue(k, Zamien(f.GetValue(k), mapa));
                    }
            }
        }

        static object Zamien(object wartosc, Dictionary<object, object> mapa)
        {
            if (wartosc == null) return null;
            if (wartosc is Object && mapa.TryGetValue(wartosc, out object nowy)) return nowy;
            if (wartosc is Array tablica)
            {
                Array kopia = (Array)tablica.Clone();
                if (!tablica.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < kopia.Length; i++) kopia.SetValue(Zamien(kopia.GetValue(i), mapa), i);
                return kopia;
            }
            if (wartosc is IList lista && wartosc.GetType().IsGenericType && wartosc.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList kopia = (IList)Activator.CreateInstance(wartosc.GetType());
                foreach (object e in lista) kopia.Add(Zamien(e, mapa));
                return kopia;
            }
            return wartosc;
        }
    }

    // Marks the stand-in's own bookkeeping fields, which Instantiate does not copy as script fields.
    [AttributeUsage(AttributeTargets.Field)]
    class WewnetrzneAttribute : Attribute { }

    public sealed class GameObject : Object
    {
        internal List<Component> komponenty = new List<Component>();
        bool aktywny = true;
        internal bool prefab;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string nazwa)
        {
            name = nazwa;
            transform = new Transform { go = this };
            komponenty.Add(transform);
            Silnik.obiekty.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => aktywny;
        public bool activeInHierarchy => aktywny && !zniszczony && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool wartosc) => aktywny = wartosc;
        internal void UstawAktywny(bool wartosc) => aktywny = wartosc;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type typ)
        {
            Component k = (Component)Activator.CreateInstance(typ, true);
            k.go = this;
            komponenty.Add(k);
            return k;
        }

        public T GetComponent<T>() => transform.GetComponent<T>();
        public Component GetComponent(Type typ) => transform.GetComponent(typ);
        public T[] GetComponents<T>() => transform.GetComponents<T>();
        public T GetComponentInChildren<T>() => transform.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => transform.GetComponentsInChildren<T>();
        public Component[] GetComponentsInChildren(Type typ) => transform.GetComponentsInChildren(typ);
        public void SendMessage(string metoda) => transform.SendMessage(metoda);
        public void SendMessage(string metoda, object argument) => transform.SendMessage(metoda, argument);

        static IEnumerable<GameObject> Scena => Silnik.Obiekty().Where(g => g.activeInHierarchy);

        public static GameObject Find(string sciezka)
        {
            string[] czesci = sciezka.Trim('/').Split('/');
            foreach (GameObject g in Scena)
            {
                Transform t = g.transform;
                int i = czesci.Length - 1;
                while (i >= 0 && t != null && t.name == czesci[i]) { t = t.parent; i--; }
                if (i < 0 && (!sciezka.StartsWith("/") || t == null)) return g;
            }
            return null;
        }

        /// <summary>
        /// Any tag string works here, and a tag that no object carries gives null; Unity throws for
        /// a tag that is not defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string t) => Scena.FirstOrDefault(g => g.tag == t);
        public static GameObject[] FindGameObjectsWithTag(string t) => Scena.Where(g => g.tag == t).ToArray();
    }

    public class Component : Object
    {
        [Wewnetrzne] internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }

        internal virtual void PoKlonowaniu() { }

        public T GetComponent<T>() => go.komponenty.Where(k => !k.zniszczony).OfType<T>().FirstOrDefault();
        public Component GetComponent(Type typ) => go.komponenty.FirstOrDefault(k => !k.zniszczony && typ.IsInstanceOfType(k));
        public T[] GetComponents<T>() => go.komponenty.Where(k => !k.zniszczony).OfType<T>().ToArray();

        // Inactive children are included.
        IEnumerable<Component> Drzewo()
        {
            foreach (Component k in go.komponenty) if (!k.zniszczony) yield return k;
            foreach (Transform d in transform.dzieci.ToList())
                foreach (Component k in d.Drzewo()) yield return k;
        }

        /// <summary>
        /// Unlike Unity's overloads without includeInactive, which skip inactive objects, these
        /// also return components found on inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>() => Drzewo().OfType<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => Drzewo().OfType<T>().ToArray();
        public Component[] GetComponentsInChildren(Type typ) => Drzewo().Where(typ.IsInstanceOfType).ToArray();

        public void SendMessage(string metoda) => SendMessage(metoda, null, false);
        public void SendMessage(string metoda, object argument) => SendMessage(metoda, argument, true);

        void SendMessage(string metoda, object argument, bool zArgumentem)
        {
            foreach (MonoBehaviour m in go.komponenty.OfType<MonoBehaviour>().Where(m => !m.zniszczony).ToList())
            {
                MethodInfo mi = Silnik.Metoda(m.GetType(), metoda, zArgumentem ? 1 : 0) ?? (zArgumentem ? null : Silnik.Metoda(m.GetType(), metoda, 1));
                // A component without the method is skipped silently; Unity's SendMessage requires
                // a receiver by default and logs an error when no component has the method.
                if (mi == null) continue;
                object[] argumenty = mi.GetParameters().Length == 0 ? null : new[] { argument };
                object wynik = mi.Invoke(m, argumenty);
                if (wynik is IEnumerator e) m.StartCoroutine(e);
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform rodzic;
        internal List<Transform> dzieci = new List<Transform>();
        Vector3 lokalnaPozycja;
        Quaternion lokalnyObrot = Quaternion.identity;
        Vector3 lokalnaSkala = Vector3.one;

        internal void KopiujDo(Transform t)
        {
            t.lokalnaPozycja = lokalnaPozycja;
            t.lokalnyObrot = lokalnyObrot;
            t.lokalnaSkala = lokalnaSkala;
        }

        public Transform parent { get => rodzic; set => SetParent(value); }
        public void SetParent(Transform nowy) => SetParent(nowy, true);
        public void SetParent(Transform nowy, bool zachowajSwiat)
        {
            Vector3 p = position, s = lossyScale;
            Quaternion r = rotation;
            rodzic?.dzieci.Remove(this);
            rodzic = nowy;
            rodzic?.dzieci.Add(this);
            if (!zachowajSwiat) return;
            position = p;
            rotation = r;
            lokalnaSkala = rodzic is null ? s : Podziel(s, rodzic.lossyScale);
        }

        static Vector3 Podziel(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public Vector3 localPosition { get => lokalnaPozycja; set => lokalnaPozycja = value; }
        public Quaternion localRotation { get => lokalnyObrot; set => lokalnyObrot = value; }
        public Vector3 localScale { get => lokalnaSkala; set => lokalnaSkala = value; }
        public Vector3 localEulerAngles { get => lokalnyObrot.eulerAngles; set => lokalnyObrot = Quaternion.Euler(value); }
        public Vector3 lossyScale => rodzic is null ? lokalnaSkala : Vector3.Scale(rodzic.lossyScale, lokalnaSkala);

        public Vector3 position
        {
            get => rodzic is null ? lokalnaPozycja : rodzic.position + rodzic.rotation * Vector3.Scale(rodzic.lossyScale, lokalnaPozycja);
            set => lokalnaPozycja = rodzic is null ? value : Podziel(Quaternion.Inverse(rodzic.rotation) * (value - rodzic.position), rodzic.lossyScale);
        }

        public Quaternion rotation
        {
            get => rodzic is null ? lokalnyObrot : rodzic.rotation * lokalnyObrot;
            set => lokalnyObrot = rodzic is null ? value : Quaternion.Inverse(rodzic.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public void Translate(Vector3 o) => position += rotation * o;

        public int childCount => dzieci.Count;
        public Transform GetChild(int i) => dzieci[i];
        public void SetSiblingIndex(int i)
        {
            // A root transform keeps its place here; Unity reorders it among the scene's root
            // objects.
            if (rodzic is null) return;
            rodzic.dzieci.Remove(this);
            rodzic.dzieci.Insert(Math.Clamp(i, 0, rodzic.dzieci.Count), this);
        }

        public Transform Find(string sciezka)
        {
            Transform t = this;
            foreach (string czesc in sciezka.Split('/'))
            {
                t = t.dzieci.FirstOrDefault(d => d.name == czesc);
                if (t is null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() => dzieci.ToList().GetEnumerator();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: setting it here calls no OnEnable or OnDisable, as Unity's enabled
        /// property does for a MonoBehaviour on an active object.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class Coroutine
    {
        [Wewnetrzne] internal MonoBehaviour wlasciciel;
        internal Stack<IEnumerator> stos = new Stack<IEnumerator>();
        internal object czeka;
        internal float doCzasu;
        internal int klatka;
        internal bool skonczona;
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float sekundy;
        public WaitForSeconds(float sekundy) { this.sekundy = sekundy; }
    }

    public class MonoBehaviour : Behaviour
    {
        [Wewnetrzne] internal bool wystartowany;

        internal override void PoKlonowaniu() => wystartowany = false;

        public Coroutine StartCoroutine(IEnumerator rutyna)
        {
            Coroutine k = new Coroutine { wlasciciel = this };
            k.stos.Push(rutyna);
            if (Silnik.Krok(k)) Silnik.korutyny.Add(k);
            return k;
        }

        public void StopAllCoroutines() => Silnik.korutyny.RemoveAll(k => k.wlasciciel == this);
    }
}

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
