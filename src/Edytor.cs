/*
 * Runs an in-game track editor. The prefabs in obiekty are previewed under the pointer as
 * edytowany, checked against colliders by OdswiezZnak, and instantiated under the shared parent
 * rodzic. Zapisz writes rodzic's children to a text file and WczytajMape reads them back. Saved
 * map names live in PlayerPrefs under contiguous keys nazwaMapa + 0, 1, 2 and so on, which
 * Sortowanie lists and UsunMape compacts. UI windows are the okno array, switched through
 * NoweOkno, whose stareOkno and blokada decide in Update whether mouse, touch or pinch input
 * reaches the map and where Escape leads. Static Panel fields carry the chosen map across scene
 * loads, so Start can reopen it when Panel.edytor is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;
using System;

[Serializable]
public class Edytor : MonoBehaviour
{
    /// <summary>
    /// Start caches UI references and builds the ground grid, then opens window 8. When
    /// Panel.edytor is set, it restores the terrain and reloads the map whose PlayerPrefs key
    /// Ladowanie stored in Panel.mapaNazwa.
    /// </summary>
    public void Start()
    {
        Time.timeScale = 1;
        // okno[2] is the error window, and Blad writes its messages into this Tekst child.
        blad = okno[2].transform.Find("Tekst").GetComponent<Text>();
        // Every placed object is parented to this empty object, so saving, duplicate removal and
        // transparency changes work by walking its children.
        rodzic = new GameObject().transform;
        // limit is 16% of the screen height. It marks the edge strips where Myszka, Dotyk and
        // Multi ignore input, for example 172.8 pixels on a 1080-pixel-high screen.
        limit = Screen.height * 0.16f;
        oknoBledu = 2;

        // Touch deltas are scaled by 306 / dpi, so on a 153 dpi screen every finger movement
        // counts double. A dpi of 0 means unknown and falls back to a factor of 1.
        if (Screen.dpi != 0) skalaDpi = 306 / Screen.dpi; else skalaDpi = 1;
        // In the editor sciezka stays null, and string concatenation treats null as empty, so map
        // files then resolve relative to the working directory.
        if (!Application.isEditor) sciezka = Application.persistentDataPath + "/";

        Transform canvas = GameObject.Find("Canvas").transform;
        zwrotTekst = canvas.Find("Edytor").Find("AktualnyKat").GetComponent<Text>();
        wysokoscTekst = canvas.Find("Edytor").Find("AktualnaWysokosc").GetComponent<Text>();
        kwadrat = canvas.Find("Kwadrat");

        // This flag picks mouse input in Update (Myszka) over touch input (Dotyk and Multi), and
        // lets ZmianaPozycji ignore the okres cooldown.
        edytor = Application.isEditor;

        // siatka
        GameObject siatkaTerenu = GameObject.Find("SiatkaTerenu");
        // The grid holds 23 × 14 flat copies of the SiatkaTerenu tile at unit spacing, 10 units
        // below this object. Update then keeps the whole group snapped under the camera.
        siatka = new GameObject().transform;
        siatka.name = "Siatka";
        for (int i = -11; i < 12; i++)
            for (int j = -7; j < 7; j++) Instantiate(siatkaTerenu, transform.position + new Vector3(i, -10, j), Quaternion.Euler(90, 0, 0)).transform.parent = siatka;
        // The scene template is only a source for the clones and is removed once they exist.
        Destroy(siatkaTerenu);

        // Prefabs whose name starts with "x" are start or finish markers, and the second character
        // of the name is their type digit. Their indices let UsunElement notice when a marker is
        // deleted.
        for (int i = 0; i < obiekty.Length; i++) if (obiekty[i] && obiekty[i].name.Substring(0, 1) == "x") strategicznePunkty.Add(i);

        // Window 8 is the first screen. Escape from it leaves the editor to scene 0.
        NoweOkno(8);

        if (Panel.edytor)
        {
            // GlowneOkno must run first, because it sets nazwaMapa and the tab offsets that the
            // key parsing and WczytajMape depend on.
            GlowneOkno(nazwaMapa);
            nazwaMapy = PlayerPrefs.GetString(Panel.mapaNazwa);
            // The numeric map id is parsed from everything after the terrain name in the key.
            idMapy = int.Parse(Panel.mapaNazwa.Substring(nazwaMapa.Length));
            // WczytajMape reads the key nazwaMapa + idMapy, which is the same key as
            // Panel.mapaNazwa.
            WczytajMape();
        }

        // megastonka
        if (GameObject.FindGameObjectWithTag("MegaStonka")) GameObject.FindGameObjectWithTag("MegaStonka").SendMessage("RozpoczetoPrace");
    }

    /// <summary>
    /// Type digits of the start/finish markers currently placed. Two different markers, or one
    /// marker of type 2 alone, make a complete track for Sprawdzanie.
    /// </summary>
    private List<int> miejsceStart = new List<int>();
    private List<int> strategicznePunkty = new List<int>();
    [NonSerialized]
    public static string nazwaMapa;
    [NonSerialized]
    public static bool zaladuj = true;
    /// <summary>
    /// okres is a cooldown in frames that gates touch placement. zwrot is the yaw in degrees for
    /// new objects. wysokoscAktualna is the second number shown by WysokoscTekst.
    /// </summary>
    private int oknoBledu, liczbaPoczatkowa, liczbaMnoznik, okres, idMapy, wysokoscAktualna, zwrot, liczbaOkrazen;
    private Text blad, wysokoscTekst, zwrotTekst;
    private float skalaDpi;
    private string nazwaMapy, sciezka;
    private Transform rodzic, siatka;
    /// <summary>
    /// y is the placement height, kept at 0 or above and rounded to 0.1. staraPozycja is the last
    /// mouse y, used by RuchMyszka to measure scrolling.
    /// </summary>
    float y, staraPozycja, limit;
    /// <summary>
    /// Non-null means bulldozer (delete) mode is on. It holds the button image that was tinted red,
    /// so the mode can later be turned off.
    /// </summary>
    private Image bulldozer;
    /// <summary>
    /// obiekti are indexed by the number saved in map files. okno slots from 9 upward are filled by
    /// GlowneOkno with the category tabs.
    /// </summary>
    public GameObject[] obiekty, okno;
    public Material[] materialyKanion;
    public bool edytor;
    /// <summary>
    /// edytowany is the see-through preview of the selected prefab, which has no colliders. kwadrat
    /// is the highlight behind the selected icon.
    /// </summary>
    private Transform edytowany, kwadrat;
    /// <summary>
    /// Indicator placed beside the preview. OdswiezZnak shows it only where the preview overlaps no
    /// collider.
    /// </summary>
    public Transform przycisk;
    /// <summary>
    /// Current field of view from pinching. Dotyk uses it to slow panning when zoomed in.
    /// </summary>
    private float kameraRozmiar = 60;
    /// <summary>
    /// Map list rows in alphabetical order, as filled by Sortowanie and scrolled by RuchMyszka.
    /// </summary>
    private Transform[] mapy;
    /// <summary>
    /// stareOkno is the index of the open window, and -1 means none. zakladka is the open tab,
    /// derived from window index minus 9.
    /// </summary>
    private int stareOkno, zakladka = 0;
    private Text staryTekst;
    /// <summary>
    /// True whenever a window other than 0 is open. While set, Update sends no input to the map.
    /// </summary>
    bool blokada;
    public int wybranyObiekt;
    /// <summary>
    /// kamera means free-fly camera mode. usuwanieMapy arms the second call of UsunMape.
    /// </summary>
    bool kamera, usuwanieMapy;
    public Transform kameraObiekt;
    /// <summary>
    /// Offset of the indicator from the preview, set in WybranyObiekt.
    /// </summary>
    Vector3 ustalonaPozycja;
    /// <summary>
    /// When true, placed objects (not only the preview) are drawn see-through.
    /// </summary>
    private bool kanalAlfa = false;

    /// <summary>
    /// Sets up the chosen terrain. liczbaPoczatkowa and liczbaMnoznik turn a tab-local icon number
    /// into a prefab index in WybranyObiekt. For example, Kanion tab 2, icon 5 gives 5 + 2 × 50 +
    /// 128 = 233, while Stadion tab 1, icon 3 gives 3 + 32 = 35.
    /// </summary>
    public void GlowneOkno(string nazwa)
    {
        nazwaMapa = nazwa;
        if (nazwa == "Stadion")
        {
            liczbaPoczatkowa = 0;
            liczbaMnoznik = 32;
            // The transparency toggle is hidden on Stadion, where UstawAlfe ignores it for placed
            // objects.
            okno[0].transform.Find("Alfa").gameObject.SetActive(false);
        }
        else
        {
            liczbaPoczatkowa = 128;
            liczbaMnoznik = 50;
            okno[0].transform.Find("Alfa").gameObject.SetActive(true);
        }
        // The Canvas child named after the terrain has one child per tab. Tab i becomes window 9 +
        // i, and okno[0]'s i-th button takes the icon from child 4 of that tab.
        Transform tryb = GameObject.Find("Canvas").transform.Find(nazwa);
        for (int i = 0; i < tryb.childCount; i++)
        {
            okno[i + 9] = tryb.GetChild(i).gameObject;
            okno[0].transform.GetChild(i).GetComponent<Image>().sprite = okno[i + 9].transform.GetChild(4).GetComponent<Image>().sprite; // ikonki obiektow
        }
        // The saved-map list must be rebuilt for the new prefix before window 1 shows it.
        Sortowanie();
        NoweOkno(1);
    }

    /// <summary>
    /// Rebuilds the saved-map list in window 1 from PlayerPrefs. Children 0 to 2 of the list are
    /// fixed, and child 2 is the row template, so every child from index 3 is an earlier clone.
    /// </summary>
    public void Sortowanie()
    {
        Transform wzorzec = okno[1].transform.GetChild(1);

        // usuwanie starych
        for (int i = 3; i < wzorzec.childCount; i++) Destroy(wzorzec.GetChild(i).gameObject);
        GameObject wzorzecM = wzorzec.GetChild(2).gameObject;
        // The template is activated before cloning so that the clones start active. It is hidden
        // again at the end.
        wzorzecM.SetActive(true);

        // wyswietlanie nowych na liscie
        List<Transform> nowe = new List<Transform>(); // obiekty
        List<string> nazwyMap = new List<string>(); // nazwy
        // The keys are read from index 0 until the first missing one, so a gap hides every later
        // map. UsunMape shifts keys down to prevent such gaps.
        for (int i = 0; PlayerPrefs.HasKey(nazwaMapa + i); i++)
        {
            Transform nowa = Instantiate(wzorzecM, new Vector2(0, 0), Quaternion.identity).transform;
            nowa.SetParent(wzorzecM.transform.parent);
            nowa.localScale = Vector3.one;
            string nazwa = PlayerPrefs.GetString(nazwaMapa + i);
            nowa.GetComponent<Text>().text = nazwa;
            nowa.name = nazwa;

            nowe.Add(nowa);
            nazwyMap.Add(nowa.name);
        }
        mapy = new Transform[nowe.Count];

        // sortowanie map
        nazwyMap.Sort();
        int rozmiar = nowe.Count;
        foreach (Transform nowa in nowe)
        {
            string nazwa = nowa.name;

            int id;
            // A row's slot is its index in the sorted name list.
            for (id = 0; id < rozmiar; id++) if (nazwa == nazwyMap[id]) break;

            // Rows are 60 units apart from y = 120 downward, for example slot 0 at 120, slot 2 at
            // 0 and slot 4 at -120.
            nowa.localPosition = new Vector2(0, 120 - 60 * id);
            mapy[id] = nowa;
        }

        // wyłączenie wzorca
        wzorzecM.SetActive(false);
    }

    /// <summary>
    /// Outside camera mode, input reaches the map only when no window blocks it. The editor uses
    /// the mouse; on a device one finger pans or acts and two fingers zoom. okres counts down only
    /// on device frames with no touch.
    /// </summary>
    public void Update()
    {
        if (!kamera)
        {
            if (!blokada)
            {
                if (edytor) Myszka();
                else if (Input.touchCount == 1) Dotyk();
                else if (Input.touchCount == 2) Multi();
                else if (okres > 0) okres--;
            }
            else if (stareOkno == 1) RuchMyszka();

            // Escape walks back through the windows: 0 → 6, 1 → 8, 7 → 1, any tab above 8 → 0, and
            // 8 leaves to scene 0.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // After an error window, Escape returns to the window that raised it, which Blad
                // stores in oknoBledu. The value 2 means no pending error.
                if (oknoBledu != 2)
                {
                    NoweOkno(oknoBledu);
                    oknoBledu = 2;
                }
                else if (stareOkno == 0) NoweOkno(6);
                else if (stareOkno == 1) NoweOkno(8);
                else if (stareOkno == 8)
                {
                    NoweOkno(5);
                    Panel.edytor = false;
                    SceneManager.LoadScene(0);
                }
                else if (stareOkno > 8) NoweOkno(0);
                else if (stareOkno == 7) NoweOkno(1);
            }

            // siatka
            siatka.position = new Vector3(Mathf.Round(this.transform.position.x), y, Mathf.Round(this.transform.position.z));
        }
        else
        {
            // wyjscie z kamery
            if (Input.GetKeyDown(KeyCode.Escape)) Kamera(false);

            Przemieszczanie();
        }
    }

    /// <summary>
    /// In camera mode, a finger on the left half of the screen moves the camera forward/back and
    /// sideways, and one on the right half turns it. For example, a 10-pixel upward drag on the
    /// left with skalaDpi 1 moves 0.6 units forward. Roll is forced to 0.
    /// </summary>
    public void Przemieszczanie()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.position.x < Screen.width / 2)
            {
                Vector2 poprawka = touch.deltaPosition * 0.06f * skalaDpi;

                // naprzód/wstecz
                kameraObiekt.position += kameraObiekt.forward * poprawka.y;

                // prawo/lewo
                kameraObiekt.position += kameraObiekt.right * poprawka.x;
            }
            else
            {
                Vector2 poprawka = touch.deltaPosition * 0.65f * skalaDpi;
                Vector3 stareKaty = kameraObiekt.eulerAngles;

                // góra/dół
                kameraObiekt.rotation = Quaternion.Euler(stareKaty.x - poprawka.y, stareKaty.y + poprawka.x, 0);
            }
        }
    }

    // funkcja przenosząca do sterowania kamerą
    public void Kamera(bool wartosc)
    {
        // These lines apply the old value of kamera before it is replaced, so the call must pass
        // the opposite of the current mode. Entering hides the editor view, camera, grid, preview
        // and indicator. Leaving shows them again.
        okno[0].SetActive(kamera);
        this.gameObject.GetComponent<Camera>().enabled = kamera;
        this.gameObject.GetComponent<AudioListener>().enabled = kamera;
        siatka.gameObject.SetActive(kamera);
        edytowany.gameObject.SetActive(kamera);
        przycisk.gameObject.SetActive(kamera);
        kamera = wartosc;
        kameraObiekt.gameObject.SetActive(kamera);

        // Returning from the camera rechecks whether the preview spot is free.
        if (!kamera) OdswiezZnak();
    }

    // przełączenie aktywnego okna
    public void NoweOkno(int i)
    {
        // A negative index opens nothing, and a negative stareOkno closes nothing.
        if (i >= 0) okno[i].SetActive(true);
        if (stareOkno >= 0) okno[stareOkno].SetActive(false);
        stareOkno = i;

        // Any window change leaves bulldozer mode, because Bulldozer toggles it off when called
        // with the stored image.
        if (bulldozer) Bulldozer(bulldozer);

        // Only window 0, the bare editor view, lets Update pass input to the map.
        if (i != 0) blokada = true;
        else if (blokada) blokada = false;

        // Windows from 9 up are tabs, and zakladka feeds the prefab index formula in
        // WybranyObiekt.
        if (i > 8) zakladka = i - 9;
        // Dotyk deletes on a tap only once okres has counted back down to 0.
        okres = 5;
    }
    /// <summary>
    /// Checks a new map name, which is lowercased, must be longer than two characters and must not
    /// have '-' as its second character. It is rejected if a PlayerPrefs entry or a file already
    /// uses it. Otherwise it becomes the current map and a default object is selected.
    /// </summary>
    public void NowyProfil(Text nazwa)
    {
        string nazwaMapy = nazwa.text.ToLower();

        if (nazwaMapy.Length > 2)
        {
            if (nazwaMapy.Substring(1, 1) == "-")
            {
                Blad("You can't use '-'");
                return;
            }

            int id = 0;
            string[] typy = { "B", "R", "K", "P", "" };

            for (int i = 0; i < 5; i++)
            {
                for (; PlayerPrefs.HasKey(nazwaMapa + id); id++)
                {
                    if (PlayerPrefs.GetString(nazwaMapa + typy[i] + id) == nazwaMapy)
                    {
                        Blad("Name already in use");
                        return;
                    }
                }
            }

            if (File.Exists(sciezka + nazwaMapy + ".txt"))
            {
                Blad("Name already in use");
                return;
            }

            this.nazwaMapy = nazwaMapy;
            // After the loops, id is the first index without a nazwaMapa key, so the new map takes
            // the next free slot.
            idMapy = id;
            NoweOkno(0);
            // Selects the icon in child 4 of the first tab in the Stadion group, which creates the
            // first preview object.
            WybranyObiekt(GameObject.Find("Canvas").transform.Find("Stadion").GetChild(0).GetChild(4).transform);
        }
        else
        {
            Blad("Not enough characters");
        }
    }

    // wczytywanie z ostatniej pozycji (Y)
    public void WczytajMape()
    {
        using StreamReader plik = File.OpenText(sciezka + PlayerPrefs.GetString(nazwaMapa + idMapy) + ".txt");

        // odczyt pliku
        string zawartosc = plik.ReadToEnd();
        string[] linie = zawartosc.Split('\n');
        string[] bufor = linie[0].Split(';');
        int wyczyt = 1 + int.Parse(bufor[0]);
        liczbaOkrazen = int.Parse(bufor[1]);

        for (int i = 1; i < wyczyt; i++)
        {
            bufor = linie[i].Split(';');

            // wstawianie obiektow
            Vector3 vec = new Vector3(int.Parse(bufor[1]), float.Parse(bufor[2]), int.Parse(bufor[3])); // numer obiektu x;y;z
            GameObject obiekt = Instantiate(obiekty[int.Parse(bufor[0])], vec, Quaternion.Euler(0, int.Parse(bufor[4]), 0)); // obiekt,wektor,zwrot:y
            // Placed objects are shrunk to 1/36 of prefab size, the same as in NowyElement.
            obiekt.transform.localScale = obiekt.transform.localScale / 36;
            obiekt.transform.parent = rodzic;

            // strategiczne punkty
            string przedrostek = obiekt.name.Substring(0, 1);
            // The clone's name still begins with the prefab name, so its second character gives
            // the marker type.
            if (przedrostek == "x") miejsceStart.Add(int.Parse(obiekt.name.Substring(1, 1)));

            // odzyskanie poprzedniej nazwy
            obiekt.name = int.Parse(bufor[0]) + "";
        }
        NoweOkno(0);
        plik.Close();

        // ustawienie alfy
        if (kanalAlfa)
            for (int i = 0; i < rodzic.childCount; i++)
                UstawAlfe(rodzic.GetChild(i).GetComponentsInChildren<Renderer>(), false);

        // Picks the default object, so a preview exists after loading.
        WybranyObiekt(GameObject.Find("Canvas").transform.Find("Stadion").GetChild(0).GetChild(4).transform);
    }

    /// <summary>
    /// Shows a message in the error window and remembers which window to return to on Escape.
    /// </summary>
    public void Blad(string tekst)
    {
        blad.text = tekst;
        // A second error keeps the error window and the window that raised the first.
        if (stareOkno == 2) return;
        oknoBledu = stareOkno;
        NoweOkno(2);
    }

    #region Zmiany obiektow
    // podstawienie obiektu na mapę i związane z tym ustawienia
    public void NowyElement()
    {
        okres = 5;

        // nie można położyć błota wyżej niż 0.5, a wyżej i niżej podczas zmiany terenu
        if (nazwaMapa == "Stadion" && wybranyObiekt >= 32 && wybranyObiekt < 62 && y != 0) Blad("Mud must be placed on 0");
        else
        {
            if (nazwaMapa == "Kanion")
            {
                // On Kanion, prefabs 128–177 go only on height 0, and prefabs 317–325 never do.
                if (wybranyObiekt >= 128 && wybranyObiekt < 178)
                {
                    if (y != 0)
                    {
                        Blad("Can be placed only on 0");
                        return;
                    }
                }
                else if (wybranyObiekt >= 317 && wybranyObiekt < 326 && y == 0)
                {
                    Blad("Can't be placed on 0");
                    return;
                }
            }

            Vector3 przesuniecie = new Vector3(Mathf.Round(edytowany.position.x), y, Mathf.Round(edytowany.position.z));

            // The prefab's own y is its built-in height offset, which feeds the displayed height
            // below.
            float wysokoscAktualna = obiekty[wybranyObiekt].transform.position.y; // wysokosc obiektu
            GameObject nowyElement = Instantiate(obiekty[wybranyObiekt], przesuniecie, Quaternion.Euler(0, zwrot, 0));
            string nazwa = nowyElement.name.Substring(0, 1);

            if (nazwa == "x")
            {
                int nowa = int.Parse(nowyElement.name.Substring(1, 1));
                if (miejsceStart.Count == 0) miejsceStart.Add(nowa);
                else if (miejsceStart.Count == 1)
                {
                    // A second marker is allowed only if it differs from the first and neither of
                    // them is type 2. So type 2 can only stand alone.
                    if (miejsceStart[0] != 2 && nowa != miejsceStart[0] && nowa != 2) miejsceStart.Add(nowa);
                    else
                    {
                        Destroy(nowyElement);
                        Blad("To many start or finish points");
                    }
                }
                else
                {
                    Destroy(nowyElement);
                    Blad("To many start or finish points");
                }
            }

            // The prefab index replaces the clone name, because Zapisz saves the name as the
            // object number.
            nowyElement.name = wybranyObiekt + ""; // nazwa
            nowyElement.transform.parent = rodzic;
            nowyElement.transform.localScale = nowyElement.transform.localScale / 36;

            // minimalna odleglosc przy obrocie na X180
            int minimalnaOdleglosc = 1;
            if (rodzic.childCount > 0)
            {
                // The last child is the element just parented, so this reads its own yaw.
                minimalnaOdleglosc = (int)Mathf.Abs(rodzic.GetChild(rodzic.childCount - 1).eulerAngles.y);
                if (minimalnaOdleglosc == 180)
                {
                    wysokoscAktualna = -1;
                    minimalnaOdleglosc = -1;
                }
                else minimalnaOdleglosc = 1;
            }

            if (kanalAlfa) UstawAlfe(nowyElement.GetComponentsInChildren<Renderer>(), false);

            // For example, with y = 1 and a prefab offset of 0.5, yaw 90 gives (int)(2 + 0.5 − 1)
            // = 1. Yaw 180 gives (int)(2 − 1 + 1) = 2.
            this.wysokoscAktualna = (int)(przesuniecie.y * 2 + wysokoscAktualna - minimalnaOdleglosc);
            WysokoscTekst();

            OdswiezZnak();
        }
    }

    /// <summary>
    /// Deletes every placed object whose collider a small box sweep, 0.2 units down from the
    /// pointer, touches. The colliders sit under each placed root, so the parent is what gets
    /// destroyed. A deleted start/finish marker first frees one entry of its type in miejsceStart.
    /// </summary>
    public void UsunElement(Vector3 pozycja)
    {
        RaycastHit[] uderzone = Physics.BoxCastAll(pozycja, new Vector3(0.25f, 0.2f, 0.25f), Vector3.down, Quaternion.Euler(0, zwrot, 0), 0.2f);
        foreach (int id in strategicznePunkty) // jeżeli w pozycji uderzenia jest punkt startu... jeżeli istnieje już
        {
            foreach (RaycastHit uderzenie in uderzone) // usuwanie uderzonych elementów
            {
                if (uderzenie.transform.parent.name == id + "")
                {
                    int numer = int.Parse(obiekty[id].name.Substring(1, 1));
                    foreach (int miejsce in miejsceStart)
                        if (miejsce == numer)
                        {
                            // Removing inside the foreach is followed by an immediate break, so
                            // the enumerator is never advanced over the changed list.
                            miejsceStart.Remove(numer);
                            break;
                        }
                }
            }
        }

        foreach (RaycastHit uderzenie in uderzone) Destroy(uderzenie.transform.parent.gameObject);
    }
    #endregion

    // zapis i sprawdzenie czy nie zostanie stworzony duplikat
    public void Zapisz()
    {
        // szukanie wolnego miejsca
        int i;
        for (i = 0; i < idMapy; i++)
        {
            if (!PlayerPrefs.HasKey(nazwaMapa + i))
            {
                PlayerPrefs.SetString(nazwaMapa + i, nazwaMapy);
                // For example, with keys 0 and 2 present and idMapy 2, the name moves to key 1 and
                // key 2 is deleted.
                if (PlayerPrefs.HasKey(nazwaMapa + idMapy)) PlayerPrefs.DeleteKey(nazwaMapa + idMapy);
                break;
            }
        }
        if (i == idMapy) PlayerPrefs.SetString(nazwaMapa + idMapy, nazwaMapy);

        // sprawdzenie wielkości
        Vector2 maksimum = new Vector2(-1000, -1000);
        Vector2 minimum = new Vector2(1000, 1000);
        for (i = 0; i < rodzic.childCount; i++)
        {
            Bounds obiekt = rodzic.GetChild(i).GetChild(0).GetComponent<Renderer>().bounds;

            // x
            if (obiekt.min.x < minimum.x) minimum.x = Mathf.Round(obiekt.min.x);
            if (obiekt.max.x > maksimum.x) maksimum.x = Mathf.Round(obiekt.max.x);
            // z
            if (obiekt.min.z < minimum.y) minimum.y = Mathf.Round(obiekt.min.z);
            if (obiekt.max.z > maksimum.y) maksimum.y = Mathf.Round(obiekt.max.z);
        }
        maksimum += new Vector2(1, 1);

        // jeżeli istnieje w bazie to nadpisać
        if (File.Exists(sciezka + nazwaMapy + ".txt")) File.Delete(sciezka + nazwaMapy + ".txt");

        // A child is a duplicate when an earlier child has the same prefab index, position and
        // rotation. Unity's == on vectors and quaternions compares approximately.
        List<GameObject> duplikaty = new List<GameObject>();
        for (i = 0; i < rodzic.childCount; i++)
        {
            // wykrywak identycznych obiektów do usuwania
            Transform sprawdzany = rodzic.GetChild(i);
            for (int j = 0; j < i; j++)
            {
                Transform porownywana = rodzic.GetChild(j);
                if (porownywana.name == sprawdzany.name && porownywana.position == sprawdzany.position && porownywana.rotation == sprawdzany.rotation)
                {
                    duplikaty.Add(sprawdzany.gameObject);
                    break;
                }
            }
        }

        foreach (GameObject duplikat in duplikaty)
        {
            // Destroy only takes effect at the end of the frame. Detaching first keeps the
            // duplicates out of rodzic.childCount for the header and the loop below.
            duplikat.transform.parent = null;
            Destroy(duplikat);
        }

        // zapis
        StreamWriter wyjscie = File.CreateText(sciezka + nazwaMapy + ".txt");
        // Header order: object count, laps, 1, minimum x, minimum z, maximum x, maximum z.
        wyjscie.Write(rodzic.childCount + ";" + liczbaOkrazen + ";" + 1 + ";" + minimum.x + ";" + minimum.y + ";" + maksimum.x + ";" + maksimum.y + ";\n");

        for (i = 0; i < rodzic.childCount; i++)
        {
            // zapis każdego z obiektów
            // numer obiektu x;y;z;zwrot
            Transform nowyObiekt = rodzic.GetChild(i);
            Vector3 wektor = nowyObiekt.position;
            // The yaw is rounded, as the reader parses it as an int.
            float zwrot = Mathf.Round(nowyObiekt.eulerAngles.y);
            // Height is rounded to one decimal, so 0.5000001 is written as 0.5.
            wyjscie.Write(nowyObiekt.name + ";" + wektor.x + ";" + ((Mathf.Round(wektor.y * 10)) / 10) + ";" + wektor.z + ";" + zwrot + ";\n");
        }

        wyjscie.Close();
    }

    // obrócenie tylko i wyłącznie aktualnie trzymanego elementu
    public void Obrot(int wartosc)
    {
        zwrot += wartosc;
        if (zwrot >= 360) zwrot = 0;
        else if (zwrot < 0) zwrot = 270;

        if (edytowany)
        {
            if (nazwaMapa == "Kanion" && wybranyObiekt >= 317 && wybranyObiekt < 326) zwrot = 0;
            edytowany.rotation = Quaternion.Euler(0, zwrot, 0);
            if (wartosc != 0) OdswiezZnak();
        }

        zwrotTekst.text = zwrot + "°";
    }

    // funkcja na zmiane wysokości i zmienia znak jeżeli aktualny się nie nadaje
    public void Wysokosc(float wartosc)
    {
        float nowaWysokosc = Mathf.Round((y + wartosc) * 10) / 10;
        if (nowaWysokosc >= 0)
        {
            y = nowaWysokosc;
            float wartoscY = this.transform.position.y + wartosc;
            this.transform.position = new Vector3(this.transform.position.x, wartoscY, this.transform.position.z);

            if (edytowany)
            {
                // obiekt
                Vector3 nowaPoz = edytowany.position;
                nowaPoz.y += wartosc;
                edytowany.position = nowaPoz;

                // znak
                Vector3 nowaPoz2 = przycisk.position;
                nowaPoz2.y += wartosc;
                przycisk.position = nowaPoz2;

                OdswiezZnak();
            }

            WysokoscTekst();
            return;
        }
        Blad("Can't go any deeper");
    }

    // funkcja na zmianę tekstu wysokości
    public void WysokoscTekst()
    {
        // Shows y doubled, so y = 0.5 shows as 1, above wysokoscAktualna.
        wysokoscTekst.text = y * 2 + "\n" + wysokoscAktualna;
    }

    // funkcja przycisku bulldozer
    public void Bulldozer(Image obrazek)
    {
        if (bulldozer)
        {
            bulldozer = null;
            obrazek.color = new Color32(255, 255, 255, 255);

            edytowany.gameObject.SetActive(true);
            OdswiezZnak();
            return;
        }
        bulldozer = obrazek;
        obrazek.color = new Color32(255, 0, 0, 255);

        edytowany.gameObject.SetActive(false); // niech nie przesłania
        przycisk.gameObject.SetActive(false);
    }

    // zmiana wybranego obiektu i wskazówki
    public void WybranyObiekt(Transform obiekt)
    {
        int nowyObiekt = int.Parse(obiekt.name);
        nowyObiekt += zakladka * liczbaMnoznik + liczbaPoczatkowa;

        Vector3 przesuniety = Vector3.zero;
        if (wybranyObiekt == nowyObiekt)
        {
            NoweOkno(0); return;
        }

        kwadrat.position = obiekt.position; // podswietlenie
        kwadrat.SetParent(obiekt.parent);
        // As first sibling, the highlight is drawn behind the icons.
        kwadrat.SetSiblingIndex(0);
        wybranyObiekt = nowyObiekt; // numer true
        if (edytowany)
        {
            // pobranie pozycji
            przesuniety = edytowany.position;
            // The old preview's material copies and generated textures are freed before it is
            // destroyed.
            foreach (Renderer r in edytowany.GetComponentsInChildren<Renderer>()) ZwolnijAlfe(r.materials);
            Destroy(edytowany.gameObject);
        }
        else przesuniety.y = -0.0125f; // stanie nad terenem

        // nowy obiekt oczekujący
        edytowany = Instantiate(obiekty[wybranyObiekt], przesuniety, Quaternion.identity).transform;
        edytowany.rotation = Quaternion.Euler(0, zwrot, 0);
        edytowany.localScale = edytowany.localScale / 36;

        // usunięcie Collider
        Component[] kolidery = edytowany.GetComponentsInChildren(typeof(Collider));
        // Removing the colliders keeps the preview out of OdswiezZnak's overlap test and out of
        // UsunElement's sweep.
        foreach (Component komponent in kolidery) Destroy(komponent);

        // poprawne ustawienie przycisku
        float srednica = obiekty[wybranyObiekt].GetComponentInChildren<Renderer>().bounds.extents.x / 36;
        // The indicator sits beside the preview at round(2 × half-width / 36). For example, an
        // extent of 36 gives 2 units, and tiny objects are treated as 0.5 wide, giving 1 unit.
        if (srednica < 0.1f) srednica = 0.5f;
        ustalonaPozycja = new Vector3(Mathf.Round(srednica * 2), 0.01f, 0);
        przycisk.position = ustalonaPozycja + przesuniety;

        // ignor = true makes the preview see-through even on Stadion.
        UstawAlfe(edytowany.GetComponentsInChildren<Renderer>(), true);

        if (nazwaMapa == "Kanion" && wybranyObiekt >= 317 && wybranyObiekt < 326) Obrot(0);

        // By the time the indicator is rechecked, the deferred Destroy calls on the old preview
        // and the new colliders have taken effect.
        StartCoroutine(ChwilaCzasu());
    }

    /// <summary>
    /// Flips transparency for placed objects and reapplies it to each child of rodzic.
    /// </summary>
    public void ZmianaAlfy()
    {
        if (kanalAlfa) kanalAlfa = false;
        else kanalAlfa = true;

        // poprawienie wszystkich obiektów
        for (int i = 0; i < rodzic.childCount; i++) UstawAlfe(rodzic.GetChild(i).GetComponentsInChildren<Renderer>(), false);
    }

    /// <summary>
    /// Switches a renderer's materials to see-through copies, or restores the matching asset from
    /// materialyKanion. On Stadion this happens only when ignor is set.
    /// </summary>
    public void UstawAlfe(Renderer[] renders, bool ignor)
    {
        if (!ignor && nazwaMapa == "Stadion") return;
        foreach (Renderer render in renders)
        {
            Material[] materialy = new Material[render.materials.Length];
            for (int i = 0; i < render.materials.Length; i++)
            {
                if (render.materials[i].name == "PustyniaBetonPoziom" || render.materials[i].name == "PustyniaDroga") { materialy[i] = render.materials[i]; continue; }

                if (kanalAlfa || ignor)
                {
                    // zmiana
                    Texture2D tekstura = (Texture2D)render.materials[i].mainTexture;
                    Color32[] zmienPixele = tekstura.GetPixels32();
                    Texture2D nowaTekstura = new Texture2D(tekstura.width, tekstura.height);

                    // Every pixel gets alpha 180 of 255, about 70% opaque, in a new texture.
                    for (int j = 0; j < zmienPixele.Length; j++) zmienPixele[j].a = 180;

                    nowaTekstura.SetPixels32(zmienPixele);
                    nowaTekstura.Apply();

                    render.materials[i].EnableKeyword("_NORMALMAP");
                    render.materials[i].mainTexture = nowaTekstura;
                    render.materials[i].shader = Shader.Find("Mobile/Particles/Alpha Blended");
                }
                else
                {
                    // zmiana
                    string nazwa = render.materials[i].name;
                    // " (Instance)" is 11 characters, so "Name (Instance)" becomes "Name" and is
                    // looked up by that name.
                    nazwa = nazwa.Substring(0, nazwa.Length - 11);
                    for (int j = 0; j < materialyKanion.Length; j++) if (materialyKanion[j].name == nazwa) { materialy[i] = materialyKanion[j]; break; }
                }
            }
            // Materials are only replaced on restoring, when slot 0 was filled. Skipped slots keep
            // their own material; the dropped see-through copies are destroyed.
            if (!(kanalAlfa || ignor) && materialy.Length > 0 && materialy[0] != null)
            {
                ZwolnijAlfe(Array.FindAll(render.materials, m => Array.IndexOf(materialy, m) < 0));
                render.materials = materialy;
            }
        }
    }

    // Destroys a renderer's own material copies and the see-through textures UstawAlfe made.
    void ZwolnijAlfe(Material[] materialy)
    {
        foreach (Material material in materialy)
        {
            // Only materials on the see-through shader carry a texture created by UstawAlfe, so
            // only those textures are destroyed.
            if (material.shader == Shader.Find("Mobile/Particles/Alpha Blended")) Destroy(material.mainTexture);
            Destroy(material);
        }
    }

    /// <summary>
    /// Rechecks the indicator two end-of-frame waits after the call.
    /// </summary>
    public IEnumerator ChwilaCzasu()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        OdswiezZnak();
    }

    // ignorowanie okresu jeżeli użyty to myszka
    public IEnumerator ZmianaPozycji(Vector3 pozycja)
    {
        if (!edytowany) yield break;
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        pozycja = new Vector3(Mathf.Round(pozycja.x), edytowany.position.y, Mathf.Round(pozycja.z));
        if (okres > 0 && !edytor) yield break;

        przycisk.position = ustalonaPozycja + pozycja;
        edytowany.position = pozycja;

        OdswiezZnak();
    }

    /// <summary>
    /// Decides whether the placement indicator is shown. A box of 0.8 × the prefab extents / 40,
    /// rotated by zwrot, is tested at the preview's center. Any collider hides the indicator.
    /// Kanion prefabs 317–325 always show it, and prefabs named "Han…" or narrower than 0.3 leave
    /// it unchanged.
    /// </summary>
    public void OdswiezZnak()
    {
        if (kamera || bulldozer) return;

        // sprawdzi kolizję Box
        // rozmiary box w odniesieniu do rozmiarów obiektu
        Bounds granice = obiekty[wybranyObiekt].transform.GetChild(0).GetComponent<Renderer>().bounds;
        // For example, extents of (36, 10, 36) give a box of 0.9 × 0.25 × 0.9, shrunk to 0.72 ×
        // 0.2 × 0.72 in the test.
        Vector3 rozmiary = granice.extents / 40; // skala 36
        if (nazwaMapa == "Kanion" && wybranyObiekt >= 317 && wybranyObiekt < 326)
        {
            // nie wyłapuje kolizji obok bo zmienia pozycje
            przycisk.gameObject.SetActive(true);
        }
        else if (!(obiekty[wybranyObiekt].name.Substring(0, 3) == "Han" || rozmiary.x <= 0.3f || rozmiary.z <= 0.3f)) // han, minimalne
        {
            Collider[] kolizja = Physics.OverlapBox(edytowany.GetChild(0).GetComponent<Renderer>().bounds.center, rozmiary * 0.8f, Quaternion.Euler(0, zwrot, 0)); // wyłapuje otoczenie
            if (kolizja.Length > 0) przycisk.gameObject.SetActive(false);
            else przycisk.gameObject.SetActive(true);
        }
    }

    public void Okres()
    {
        okres = 3;
    }

    /// <summary>
    /// Checks the start/finish markers before testing the map. Two markers launch it directly. A
    /// lone type-2 marker opens window 4, where IloscOkrazen takes a lap count first.
    /// </summary>
    public void Sprawdzanie()
    {
        if (miejsceStart.Count == 0) Blad("Add start and finish point");
        else if (miejsceStart.Count == 2) Ladowanie();
        else if (miejsceStart.Count == 1 && miejsceStart[0] == 2) NoweOkno(4);
        else Blad("Add start or finish point");
    }

    /// <summary>
    /// Takes the lap count from a text field. Empty text or a value of 0 or below is ignored, and
    /// text that is not a number makes int.Parse throw.
    /// </summary>
    public void IloscOkrazen(Text nazwa)
    {
        string liczba = nazwa.text;
        if (liczba.Length < 1) return;

        int okrazenia = int.Parse(liczba);
        if (okrazenia <= 0) return;
        liczbaOkrazen = okrazenia;
        Ladowanie();
    }

    /// <summary>
    /// Stores the map in Panel's static fields, saves it and loads scene 2. Panel.edytor = true
    /// makes Start reopen this map when the editor scene loads again.
    /// </summary>
    public void Ladowanie()
    {
        NoweOkno(5);

        Panel.rodzajMapa = nazwaMapa;
        Panel.mapaNazwa = nazwaMapa + idMapy;
        Panel.typ = "";
        Panel.edytor = true;
        Panel.id = idMapy;
        Panel.multi = "single";

        Zapisz();

        if (GameObject.FindGameObjectWithTag("MegaStonka")) GameObject.FindGameObjectWithTag("MegaStonka").SendMessage("ZakonczPrace");
        SceneManager.LoadScene(2);
    }

    /// <summary>
    /// Saves, clears Panel.edytor so the editor starts fresh next time, and returns to scene 0.
    /// </summary>
    public void Wyjdz()
    {
        Zapisz();
        NoweOkno(5);
        Panel.edytor = false;

        if (GameObject.FindGameObjectWithTag("MegaStonka")) GameObject.FindGameObjectWithTag("MegaStonka").SendMessage("ZakonczPrace");
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Makes a clicked list entry the current map and opens its action window 7. If no key holds
    /// that name, id ends as the first free index. Any armed deletion is disarmed.
    /// </summary>
    public void AkcjaMapa(Text nazwa)
    {
        usuwanieMapy = false;
        int id;
        for (id = 0; PlayerPrefs.HasKey(nazwaMapa + id); id++) if (PlayerPrefs.GetString(nazwaMapa + id) == nazwa.text) break; // id mapy

        nazwaMapy = nazwa.text;
        idMapy = id;

        NoweOkno(7);
    }

    /// <summary>
    /// Deletion takes two calls: the first arms it, the second deletes the file and key. Later keys
    /// then shift down by one so the list stays gap-free. For example, deleting index 1 of 0–3
    /// moves 2 to 1 and 3 to 2.
    /// </summary>
    public void UsunMape()
    {
        if (usuwanieMapy)
        {
            File.Delete(sciezka + PlayerPrefs.GetString(nazwaMapa + idMapy) + ".txt");
            PlayerPrefs.DeleteKey(nazwaMapa + idMapy);

            // zamiana miejsc na wolne
            int i = idMapy + 1;
            List<string> usunietaMapa = new List<string>();
            while (PlayerPrefs.HasKey(nazwaMapa + i))
            {
                usunietaMapa.Add(PlayerPrefs.GetString(nazwaMapa + i));
                PlayerPrefs.DeleteKey(nazwaMapa + i);
                i++;
            }

            int l = 0;
            for (i = idMapy; l < usunietaMapa.Count; l++, i++)
                PlayerPrefs.SetString(nazwaMapa + i, usunietaMapa[l]);

            Sortowanie();
            NoweOkno(1);

            zaladuj = true;
        }
        usuwanieMapy = true; // drugie wywolanie usunie mape
    }
    #region Input
    /// <summary>
    /// Mouse input in the editor. The preview follows a point 10 units in front of the camera, the
    /// "Poziom"/"Pion" axes move the camera, and the scroll wheel zooms 5 degrees per step within
    /// 10–60. The child camera copies the field of view.
    /// </summary>
    public void Myszka() // myszka
    {
        Vector3 pozycja = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
        StartCoroutine(ZmianaPozycji(pozycja));
        this.transform.position += new Vector3(Input.GetAxis("Poziom"), 0, Input.GetAxis("Pion"));

        this.GetComponent<Camera>().fieldOfView -= Input.mouseScrollDelta.y * 5;
        this.GetComponent<Camera>().fieldOfView = Mathf.Clamp(this.GetComponent<Camera>().fieldOfView, 10, 60);
        this.transform.GetChild(0).GetComponent<Camera>().fieldOfView = this.GetComponent<Camera>().fieldOfView;

        Vector3 poprawka = Input.mousePosition;
        // Clicks count only above the bottom strip and outside the top-right corner square of size
        // limit. They delete in bulldozer mode and place otherwise.
        if (Input.GetMouseButtonDown(0) && poprawka.y > limit)
            if (poprawka.x < Screen.width - limit || poprawka.y < Screen.height - limit)
            {
                if (bulldozer) UsunElement(pozycja);
                else NowyElement();
            }
    }

    /// <summary>
    /// Single-touch input. Touches in the bottom strip, the top strip or a right strip 2 × limit
    /// wide are ignored. A drag larger than 0.55 × skalaDpi pixels pans the camera, and a tap in
    /// bulldozer mode deletes once okres is 0.
    /// </summary>
    public void Dotyk() // dotyk
    {
        Touch touch = Input.GetTouch(0);
        Vector3 pozycja = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 10));

        if (touch.position.y < limit) return;
        if (touch.position.x > Screen.width - limit * 2 || touch.position.y > Screen.height - limit) return;

        if (touch.phase == TouchPhase.Moved)
            if (touch.deltaPosition.magnitude > 0.55f * skalaDpi) // 150
            {
                // poprawka
                float koniec = Time.deltaTime / touch.deltaTime;
                // touch.deltaTime can be 0, which makes the ratio invalid, so 0.1 is used instead.
                if (koniec == 0 || float.IsNaN(koniec) || float.IsInfinity(koniec)) koniec = 0.1f;
                Vector2 dystans = touch.deltaPosition * koniec; // poprawka na FPS
                // Pan speed scales with the field of view. At 60 it is 0.05 times skalaDpi per pixel,
                // and it is smaller when zoomed in.
                koniec = kameraRozmiar / 60 * 0.05f * skalaDpi; // poprawka na FOV
                Vector3 poprawka = new Vector3(-dystans.x * koniec, -dystans.y * koniec, 0);

                // przeniesienie
                transform.Translate(poprawka);
                // Panning sets a short cooldown, so the lift-off that ends a pan does not also
                // count as a tap.
                okres = 2; // ochrona przed szybkim dodawaniem po przebiegu
                StartCoroutine(ZmianaPozycji(pozycja));
                return;
            }

        // stawianie elementow
        if (touch.phase == TouchPhase.Ended && okres <= 0)
        {
            if (bulldozer) UsunElement(pozycja);
            okres = 5;
        }

        StartCoroutine(ZmianaPozycji(pozycja));
    }

    /// <summary>
    /// Pinch zoom. zmiana is the old distance minus the new one, so bringing fingers together
    /// widens the view. For example, going from 200 to 180 pixels apart with skalaDpi 1 adds 5
    /// degrees, clamped to 10–60.
    /// </summary>
    public void Multi() // multitouch
    {
        Touch drugi = Input.GetTouch(1);
        Touch pierwszy = Input.GetTouch(0);
        if (drugi.position.y < limit || pierwszy.position.y < limit) return;

        // natywne
        Vector2 stary1 = drugi.position - drugi.deltaPosition;
        Vector2 stary2 = pierwszy.position - pierwszy.deltaPosition;
        float dyst1 = (stary1 - stary2).magnitude;
        float dyst2 = (drugi.position - pierwszy.position).magnitude;
        float zmiana = dyst1 - dyst2;

        // zmiana kamery
        kameraRozmiar = Mathf.Clamp(this.GetComponent<Camera>().fieldOfView + zmiana * 0.25f * skalaDpi, 10, 60);
        this.GetComponent<Camera>().fieldOfView = kameraRozmiar;
        this.transform.GetChild(0).GetComponent<Camera>().fieldOfView = kameraRozmiar;
    }
    #endregion

    // ruch myszki z wyboru map
    public void RuchMyszka()
    {
        Vector3 pozycja = Input.mousePosition;
        float ruchPionowy = (pozycja.y - staraPozycja) * 2 * skalaDpi; // 2

        if (!Input.GetMouseButtonDown(0) && Input.GetMouseButton(0) && !(Mathf.Abs(ruchPionowy) <= 2) && !(pozycja.x <= Screen.width / 2))
        {
            // blokada wychodzenia poza liste
            int ilosc = mapy.Length;
            // Scrolling stops once the first row drops below 120 while moving down, or the last
            // row rises above -270 while moving up. An empty list never scrolls.
            if (ilosc == 0 || mapy[0].localPosition.y < 120 && ruchPionowy < 0 || mapy[ilosc - 1].localPosition.y > -270 && ruchPionowy > 0)
            {
                staraPozycja = pozycja.y;
                return;
            }

            for (int i = 0; i < ilosc; i++)
            {
                // przesunięcie o ruch
                float przesuniecie = mapy[i].localPosition.y + ruchPionowy;

                // wyłączenie wyświetlania poza granicę
                if (przesuniecie > 130 || przesuniecie < -280) mapy[i].GetComponent<Text>().enabled = false;
                else if (!mapy[i].GetComponent<Text>().enabled) mapy[i].GetComponent<Text>().enabled = true;

                // nadpisanie
                Vector3 nowaPozycja = mapy[i].localPosition;
                nowaPozycja.y = przesuniecie;
                mapy[i].localPosition = nowaPozycja;
            }
        }
        staraPozycja = pozycja.y;
    }
    
    /// <summary>
    /// Highlights a hovered entry green and resets the previously highlighted one to white.
    /// </summary>
    public void Enter(Text tekst)
    {
        tekst.color = new Color32(0, 255, 0, 255);
        if (staryTekst && staryTekst != tekst) Exit(staryTekst);
        staryTekst = tekst;
    }
    public void Exit(Text tekst)
    {
        tekst.color = new Color32(255, 255, 255, 255);
    }
}
