using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Race camera: builds the map from its file, places the car, times the race, counts checkpoints
/// and laps, and at the finish saves the best time and the medal.
/// </summary>
[System.Serializable]
public class Kamera : MonoBehaviour
{
    public Panel panel;
    public GameObject menuPodreczne;
    public GameObject ustawieniaCzasu;

    [HideInInspector]
    public Transform gracz;
    [HideInInspector]
    public int sterowanie;
    [HideInInspector]
    public Vector3 pozycjaMulti;
    [HideInInspector]
    public Quaternion obrotMulti = Quaternion.identity;
    [HideInInspector]
    public List<Transform> punktKontrolny = new List<Transform>();
    [HideInInspector]
    public bool start;
    [HideInInspector]
    public float czas;
    [HideInInspector]
    public string nazwaPliku;

    private string sciezka = "";
    private bool zbudowana;
    private bool koniec;
    private int okrazenia;
    private int okrazenie;
    private List<Transform> zaliczone = new List<Transform>();
    private Transform ostatni;
    private Text czasTekst;

    void Start()
    {
        // A restart from the paused menu loads this scene at time scale 0.
        Time.timeScale = 1;
        if (!Application.isEditor) sciezka = Application.persistentDataPath + "/";
        czasTekst = GameObject.Find("Canvas").transform.GetChild(0).Find("Czas").GetComponent<Text>();

        // UNet's default port; a client joins the address saved by Menu.Klient.
        if (Panel.multi == "host")
        {
            NetworkServer.Listen(7777);
            ClientScene.ConnectLocalServer();
        }
        else if (Panel.multi == "client")
            new NetworkClient().Connect(Panel.adresSerwer, 7777);

        // Host and client build the map when RpcPoczatek sets start, so each sends its start
        // signal once both are there.
        if (Panel.multi == "single") Zbuduj();
    }

    void Update()
    {
        if (!zbudowana && start) Zbuduj();
        if (zbudowana && !koniec && (Panel.multi == "single" || start)) czas += Time.deltaTime;

        string[] napis = PrzeliczNaMinuty(czas);
        czasTekst.text = napis[0] + ":" + napis[1] + ":" + napis[2];
    }

    void FixedUpdate()
    {
        // Eases 10% per physics step toward the car's camera point, as Formula's camera does.
        if (!gracz) return;
        Transform punkt = gracz.Find("Punkt");
        transform.position = Vector3.Lerp(transform.position, punkt.position, 0.1f);
        transform.rotation = Quaternion.Lerp(transform.rotation, punkt.rotation, 0.1f);
    }

    /// <summary>
    /// Header count;laps;share;minX;minZ;maxX;maxZ; then one line per piece. The terrain's car
    /// stands at the start piece; in multiplayer a second, remote car stands beside it.
    /// </summary>
    void Zbuduj()
    {
        zbudowana = true;
        nazwaPliku = PlayerPrefs.GetString(Panel.mapaNazwa);
        string[] linie = File.ReadAllText(sciezka + nazwaPliku + ".txt").Split('\n');
        string[] naglowek = linie[0].Split(';');
        okrazenia = int.Parse(naglowek[1]);
        for (int i = 1; i <= int.Parse(naglowek[0]); i++)
            panel.TworzPola(linie[i]);

        // The Standard shader option ("0", also before any option is saved) shows the canyon in HD.
        if (Panel.rodzajMapa == "Kanion" && (!PlayerPrefs.HasKey("Opcje") || PlayerPrefs.GetString("Opcje").Substring(1, 1) == "0"))
            foreach (GameObject obiekt in panel.kanionObiekty)
                panel.Podmiana(obiekt.GetComponentsInChildren<Renderer>());

        GameObject auto = Panel.rodzajMapa == "Kanion" ? panel.kanionGracz : panel.stadionGracz;
        Postaw(auto).isLocalPlayer = true;
        if (Panel.multi != "single")
        {
            Postaw(auto).isLocalPlayer = false;
            panel.panel.WlaczRozpoczecieMapy();
        }
    }

    Fizyka Postaw(GameObject prefab)
    {
        GameObject auto = Instantiate(prefab, pozycjaMulti, obrotMulti);
        // Fizyka tells the cars apart by the prefab's name.
        auto.name = prefab.name;
        return auto.GetComponent<Fizyka>();
    }

    /// <summary>
    /// A checkpoint counts once. The finish ("x1", or "x2" on a lap course) ends the race once
    /// every checkpoint is passed; on "x2" each lap counts the checkpoints anew.
    /// </summary>
    public void PunktyKontrolne(Transform obiekt)
    {
        if (koniec) return;
        if (punktKontrolny.Contains(obiekt))
        {
            if (!zaliczone.Contains(obiekt)) zaliczone.Add(obiekt);
            ostatni = obiekt;
            return;
        }

        string nazwa = obiekt.name;
        bool okrazenieMeta = nazwa.StartsWith("x2") && okrazenia > 0;
        if (!nazwa.StartsWith("x1") && !okrazenieMeta || zaliczone.Count < punktKontrolny.Count) return;

        if (okrazenieMeta && ++okrazenie < okrazenia)
        {
            zaliczone.Clear();
            ostatni = obiekt;
            return;
        }
        Meta();
    }

    void Meta()
    {
        koniec = true;
        if (Panel.edytor)
        {
            Time.timeScale = 0;
            ustawieniaCzasu.SetActive(true);
        }
        else if (Panel.multi != "single")
            panel.panel.WlaczZakonczenieRozgrywki(true);
        else
        {
            ZapiszCzas();
            RozpocznijOdczekaj(true);
        }
    }

    /// <summary>
    /// The three thresholds and the best time follow the pieces. The medal's place is the number
    /// of thresholds the best time beats: 3 is "Medal" + terrain + "0", 2 is "1", 1 is "2".
    /// </summary>
    void ZapiszCzas()
    {
        string plik = sciezka + nazwaPliku + ".txt";
        string[] linie = File.ReadAllText(plik).Split('\n');
        int poczatek = int.Parse(linie[0].Split(';')[0]) + 1;
        if (poczatek + 1 >= linie.Length) return;

        float[] progi = new float[3];
        for (int i = 0; i < 3; i++) progi[i] = float.Parse(linie[poczatek + i]);
        float najlepszy = float.Parse(linie[poczatek + 3]);
        if (czas >= najlepszy) return;

        linie[poczatek + 3] = czas + "";
        File.WriteAllText(plik, string.Join("\n", linie));

        int stareMiejsce = Miejsce(progi, najlepszy);
        int noweMiejsce = Miejsce(progi, czas);
        if (noweMiejsce <= stareMiejsce) return;
        string medal = "Medal" + Panel.rodzajMapa;
        PlayerPrefs.SetInt(medal + (3 - noweMiejsce), PlayerPrefs.GetInt(medal + (3 - noweMiejsce)) + 1);
        // An editor test ride's time earned no medal, so a count stays at 0 or more.
        if (stareMiejsce > 0 && PlayerPrefs.GetInt(medal + (3 - stareMiejsce)) > 0)
            PlayerPrefs.SetInt(medal + (3 - stareMiejsce), PlayerPrefs.GetInt(medal + (3 - stareMiejsce)) - 1);
    }

    int Miejsce(float[] progi, float wynik)
    {
        int miejsce;
        for (miejsce = 0; miejsce < 3; miejsce++)
            if (progi[miejsce] < wynik)
                break;
        return miejsce;
    }

    /// <summary>
    /// Back on the last checkpoint passed, or at the start before any, standing still.
    /// </summary>
    public void PowrotCheckpoint()
    {
        if (!gracz) return;
        Transform cel = ostatni ? ostatni.Find("Punkt") : null;
        gracz.position = cel ? cel.position : pozycjaMulti;
        gracz.rotation = cel ? cel.rotation : obrotMulti;

        Rigidbody fizyka = gracz.GetComponent<Rigidbody>();
        if (fizyka)
        {
            fizyka.velocity = Vector3.zero;
            fizyka.angularVelocity = Vector3.zero;
        }
    }

    public void Pauza()
    {
        Time.timeScale = 0;
        menuPodreczne.SetActive(true);
    }

    public void Wyjdz(GameObject menu)
    {
        menu.SetActive(false);
        Time.timeScale = 1;
    }

    public void MenuPowrot()
    {
        Time.timeScale = 1;
        if (Panel.edytor)
            SceneManager.LoadScene(1);
        else if (Panel.multi != "single")
            panel.panel.WlaczZakonczenieRozgrywki(false);
        else
            SceneManager.LoadScene(0);
    }

    public void RozpocznijOdczekaj(bool wartosc)
    {
        StartCoroutine(Odczekaj(wartosc));
    }

    IEnumerator Odczekaj(bool wartosc)
    {
        if (wartosc) yield return new WaitForSeconds(3);
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Minutes, seconds and hundredths as two-digit strings: 65.3 gives "01", "05", "30".
    /// </summary>
    public string[] PrzeliczNaMinuty(float sekundy)
    {
        int setne = Mathf.RoundToInt(sekundy * 100);
        return new string[] { (setne / 6000).ToString("00"), (setne / 100 % 60).ToString("00"), (setne % 100).ToString("00") };
    }

    public float PrzeliczNaDziesietne(int[] czas)
    {
        return czas[0] * 60 + czas[1] + czas[2] / 100f;
    }
}
