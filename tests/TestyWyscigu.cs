/*
 * Tests the race scene through Scena's Polecenia commands (frames, buttons, touches, stick axes,
 * tilt and trigger entries), checking car physics, control schemes, timing, medals, saved map
 * files, pause and time windows. There are two setups. Sterowanie stores an option string, starts
 * a Stadion race and caches the car's Fizyka in a field that later asserts read. WlasnaMapa writes
 * an own map file, sets Panel's static map fields and loads scene 2. Several tests change global
 * state such as PlayerPrefs, timeScale or system language, and set it back where later steps
 * depend on it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TestyWyscigu : Scena
{
    /// <summary>
    /// Assigned by Sterowanie or by hand in the pickup test; it goes stale when a new race loads
    /// until it is reassigned.
    /// </summary>
    Fizyka fizyka;

    void Sterowanie(string opcje)
    {
        PlayerPrefs.SetString("Opcje", opcje);
        // Touches left by an earlier scheme are cleared, so each scheme starts with no finger
        // down.
        Input.dotkniecia.Clear();
        Wyscig("Stadion", "B", 0);
        // Fizyka is fetched only after one frame has run in the new race.
        Polecenia("klatki 1");
        fizyka = Auto().GetComponent<Fizyka>();
    }

    /// <summary>An own map in the race, as after an editor test ride when edytor is set.</summary>
    void WlasnaMapa(string tresc, bool edytor = false)
    {
        PlayerPrefs.SetString("Stadion0", "wlasna");
        File.WriteAllText("wlasna.txt", tresc);
        (Panel.mapaNazwa, Panel.rodzajMapa, Panel.edytor) = ("Stadion0", "Stadion", edytor);
        Wczytaj(2);
        Polecenia("klatki 1");
    }

    [Fact]
    public void MapaZCzasamiKonczySieRekordemMedalemIMenu()
    {
        // A bronze earned on another map.
        PlayerPrefs.SetInt("MedalStadion2", 1);
        Wyscig("Stadion", "B", 0);
        Vector3 start = Obiekt("x0Start/Punkt").transform.position;
        Assert.Equal(start, Auto().transform.position);
        Assert.Equal("Formula", Auto().name);

        // The finish before the checkpoint: the race goes on.
        Polecenia("klatki 50", "wejdz x1Meta/Bramka");
        float czas = Skrypt<Kamera>().czas;
        Polecenia("klatki 1");
        Assert.True(Skrypt<Kamera>().czas > czas);
        Polecenia("wejdz yPunkt/Bramka", "wejdz x1Meta/Bramka");
        czas = Skrypt<Kamera>().czas;
        // The hundredths shown are czas*100 rounded, mod 100; for example 1.07 s gives 107 % 100 =
        // 7, shown as 07 after 00:01:.
        Assert.InRange(czas, 1, 1.2f);
        Assert.Equal("00:01:" + (Mathf.RoundToInt(czas * 100) % 100).ToString("00"), Tekst("Canvas/Interfejs/Czas"));

        string[] linie = File.ReadAllLines("Tor1.txt");
        // The record is the tenth line of Tor1.txt, written in float's default string format.
        Assert.Equal(czas.ToString(), linie[9]);
        // The medal lands on index 0, and the bronze set earlier on index 2 stays at 1.
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("MedalStadion0"), PlayerPrefs.GetInt("MedalStadion2")));
        Polecenia("klatki 151");
        Assert.Equal(0, Silnik.scena);
        Assert.True(Obiekt("Menu/Mapa").activeSelf);
        BezBledow();
    }

    [Fact]
    public void StartZostawiaWybranySchematMalowanieIShader()
    {
        Sterowanie("014");
        // Option "014" leaves the car with Fizyka plus only VirtualArrows, with the arrow UI
        // shown, a 512-wide paint texture and the mobile shader.
        Assert.Equal(new[] { "VirtualArrows" }, Auto().GetComponents<MonoBehaviour>().Select(m => m.GetType().Name).Where(n => n != "Fizyka").ToArray());
        Assert.NotNull(GameObject.Find("Canvas/Interfejs/Strzalki"));
        Assert.Equal(512, fizyka.GetComponentInChildren<MeshRenderer>().material.mainTexture.width);
        Assert.Equal("Mobile/Diffuse", fizyka.GetComponentInChildren<MeshRenderer>().material.shader.name);
        Assert.Single(Skrypt<Kamera>().punktKontrolny);
        Assert.Same(Auto().transform, Skrypt<Kamera>().gracz);

        // Option "001" swaps in Virtual and the pedal UI, drops the arrows and keeps the Standard
        // shader.
        Sterowanie("001");
        Assert.Equal(new[] { "Virtual" }, Auto().GetComponents<MonoBehaviour>().Select(m => m.GetType().Name).Where(n => n != "Fizyka").ToArray());
        Assert.Null(GameObject.Find("Canvas/Interfejs/Strzalki"));
        Assert.NotNull(GameObject.Find("Canvas/Interfejs/Pedaly"));
        Assert.Equal("Standard", fizyka.GetComponentInChildren<MeshRenderer>().material.shader.name);

        // With the options cleared after the menu made the paint, the car is still set up.
        PlayerPrefs.DeleteKey("Opcje");
        Wczytaj(2);
        BezBledow();
    }

    [Fact]
    public void GazHamulecSkretWybiegIPredkosciomierz()
    {
        Sterowanie("000");
        Polecenia("przycisk A wcisnij");
        // One frame of gas gives speed 98 and torque 100 on wheel 3.
        Assert.Equal(98, fizyka.speed);
        Assert.Equal(100, fizyka.kolo[3].motorTorque);
        // After release, 32 frames leave speed at 32 and two more reach 0, so coasting stops at
        // zero instead of reversing; only the brake then drives speed to -96.
        Polecenia("przycisk A pusc", "klatki 32");
        Assert.Equal(32, fizyka.speed);
        Polecenia("klatki 2");
        Assert.Equal(0, fizyka.speed);
        Polecenia("przycisk X");
        Assert.Equal(-96, fizyka.speed);

        // Full right stick steers 1.5 degrees in the first frame and 30 after 60 more, so the
        // angle ramps to 30; back at 0 it straightens within one frame.
        Polecenia("os LewyX 1", "klatki 1");
        Assert.Equal(1.5f, fizyka.kolo[0].steerAngle);
        Polecenia("klatki 60");
        Assert.Equal(30, fizyka.kolo[1].steerAngle);
        Polecenia("os LewyX 0", "klatki 1");
        Assert.Equal(0, fizyka.kolo[1].steerAngle);

        // A velocity of 10 along x reads 24 mph in English and 39 km\h in Polish. The race is
        // restarted after the language is set, and English is restored before the assert so later
        // tests see it.
        fizyka.fizyka.velocity = new Vector3(10, 0, 0);
        Polecenia("klatki 1");
        Assert.Equal("24 mph", Tekst("Canvas/Interfejs/Predkosc"));
        Application.systemLanguage = SystemLanguage.Polish;
        Sterowanie("000");
        fizyka.fizyka.velocity = new Vector3(10, 0, 0);
        Polecenia("klatki 1");
        Application.systemLanguage = SystemLanguage.English;
        Assert.Equal("39 km\\h", Tekst("Canvas/Interfejs/Predkosc"));
    }

    [Fact]
    public void HamulecWPowietrzuTurboSlowIBloto()
    {
        Sterowanie("000");
        // Lifted 10 units the car is airborne, and braking there turns velocity (5,1,-1) into
        // (3,1,0) and zeroes speed instead of reversing.
        Auto().transform.position += new Vector3(0, 10, 0);
        fizyka.fizyka.velocity = new Vector3(5, 1, -1);
        fizyka.speed = 50;
        Polecenia("przycisk X");
        Assert.Equal(new Vector3(3, 1, 0), fizyka.fizyka.velocity);
        Assert.Equal(0, fizyka.speed);
        Auto().transform.position -= new Vector3(0, 10, 0);

        // Entering the Turbo piece doubles predkosc from 100 to 200, and leaving it restores 100.
        Object.Instantiate(Skrypt<Panel>().stadion[5]);
        Polecenia("wejdz Turbo");
        Assert.Equal(200, fizyka.predkosc);
        Polecenia("wyjdz Turbo");
        Assert.Equal(100, fizyka.predkosc);

        Object.Instantiate(Skrypt<Panel>().stadion[6]);
        // Inside Slow, gas leaves speed at 0 until a checkpoint is entered; after that the held
        // gas gives 98.
        Polecenia("wejdz Slow", "przycisk A wcisnij");
        Assert.Equal(0, fizyka.speed);
        Polecenia("wejdz yPunkt/Bramka");
        Assert.Equal(98, fizyka.speed);
        Polecenia("przycisk A pusc");

        // The mud piece placed at the origin under the car holds predkosc at 0, and two frames
        // after it is destroyed predkosc is back to 100.
        GameObject bloto = Object.Instantiate(Skrypt<Panel>().stadion[32], Vector3.zero, Quaternion.identity);
        Polecenia("klatki 1");
        Assert.Equal(0, fizyka.predkosc);
        Object.Destroy(bloto);
        Polecenia("klatki 2");
        Assert.Equal(100, fizyka.predkosc);
    }

    [Fact]
    public void TurboPickupaRosnieDo2_5RazyIOpada()
    {
        PlayerPrefs.SetString("Opcje", "000");
        // On Kanion the car is a Pickup with base predkosc 150; ten frames on Turbo raise it to
        // 409, and 200 frames after leaving bring it back to 150.
        Wyscig("Kanion", "B", 0);
        Polecenia("klatki 1");
        fizyka = Auto().GetComponent<Fizyka>();
        Assert.Equal("Pickup", Auto().name);
        Object.Instantiate(Skrypt<Panel>().stadion[5]);
        Polecenia("wejdz Turbo", "klatki 10");
        Assert.Equal(409, fizyka.predkosc);
        Polecenia("wyjdz Turbo", "klatki 200");
        Assert.Equal(150, fizyka.predkosc);
    }

    [Fact]
    public void SchematyDotykowePadIPrzechyl()
    {
        Sterowanie("001");
        // Under "001" a pad appears where the touch begins, and moving the touch 100 px right puts
        // the pad's second child at x 300 and steers right.
        Polecenia("dotyk Began 200 300");
        Transform pad = GameObject.Find("Pad(Clone)").transform;
        Polecenia("dotyk Moved 300 300 100 0");
        Assert.Equal(300, pad.GetChild(1).position.x, 3);
        Assert.True(fizyka.kolo[0].steerAngle > 0);
        // Gas pressed while steering: the pad still follows its own touch.
        Polecenia("dotyk Moved 300 300 0 0 | Began 1200 100");
        Assert.Equal(100, fizyka.speed);
        Assert.True(pad);
        Assert.True(fizyka.kolo[0].steerAngle > 0);
        // With no touches left, the pad is destroyed after one frame and Virtual's istnieje goes
        // false.
        Polecenia("dotyk", "klatki 1");
        Assert.False(pad);
        Assert.False(Auto().GetComponent<Virtual>().istnieje);

        // Under "002" a touch at (100,500) gives gas and left steer, and one at (700,100)
        // reverses.
        Sterowanie("002");
        Polecenia("dotyk Began 100 500");
        Assert.Equal(100, fizyka.speed);
        Assert.True(fizyka.kolo[0].steerAngle < 0);
        Polecenia("dotyk Began 700 100");
        Assert.Equal(-100, fizyka.speed);

        // Under "004" a second touch at (400,100) alongside (1000,100) reverses with right steer;
        // sliding to x 200 must flip the steer to left within one frame.
        Sterowanie("004");
        Polecenia("dotyk Began 1200 100");
        Assert.Equal(100, fizyka.speed);
        Polecenia("dotyk Began 1000 100 | Began 400 100");
        Assert.Equal(-100, fizyka.speed);
        Assert.True(fizyka.kolo[0].steerAngle > 0);
        // Straight from the right arrow to the left one: the steering turns left at once.
        Polecenia("dotyk Moved 200 100", "klatki 1");
        Assert.True(fizyka.kolo[0].steerAngle < 0);

        // Under "003" a tilt of 3 gives gas and steers 0.75 degrees, and a touch brakes to -100.
        Sterowanie("003");
        Polecenia("przechyl 3");
        Assert.Equal(100, fizyka.speed);
        Assert.Equal(0.75f, fizyka.kolo[0].steerAngle);
        Polecenia("dotyk Began 600 600");
        Assert.Equal(-100, fizyka.speed);
    }

    [Fact]
    public void FormulaKolaNaPrzegubachGamepadIKamera()
    {
        Wczytaj(0);
        GameObject auto = new GameObject("Formula");
        Transform silnik = new GameObject("Silnik").transform;
        silnik.SetParent(auto.transform);
        silnik.gameObject.AddComponent<Rigidbody>();
        Transform model = new GameObject("Model").transform;
        model.SetParent(silnik);
        // The hand-built car has Silnik, which has a Rigidbody and holds the body, wheel and Punkt
        // models, and Kola, which holds four wheel objects; Formula builds its joints during the
        // first frame.
        foreach (string czesc in new[] { "Nadwozie", "Kolo0", "Kolo1", "Kolo2", "Kolo3", "Punkt" }) new GameObject(czesc).transform.SetParent(model);
        model.Find("Punkt").position = new Vector3(0, 3, -8);
        Transform kola = new GameObject("Kola").transform;
        kola.SetParent(auto.transform);
        for (int i = 0; i < 4; i++) new GameObject("Kolo" + i).transform.SetParent(kola);
        auto.AddComponent<Formula>();
        Polecenia("klatki 1");

        // There is one ConfigurableJoint per wheel with limited z motion, wheel 1's collider is
        // centred at x -1, and wheel 3's Rigidbody has mass 5.
        Assert.Equal(4, silnik.GetComponents<ConfigurableJoint>().Length);
        Assert.Equal(ConfigurableJointMotion.Limited, silnik.GetComponent<ConfigurableJoint>().zMotion);
        Assert.Equal(-1, kola.GetChild(1).GetComponent<SphereCollider>().center.x);
        Assert.Equal(5, kola.GetChild(3).GetComponent<Rigidbody>().mass);

        // A collision message raises the wheel's contact count ilosc to 1. Gas then pushes that
        // wheel at 0.0075*20 = 0.15 along z, while wheel 1 has no contact and stays still.
        kola.GetChild(0).SendMessage("OnCollisionEnter", new Collision());
        Assert.Equal(1, kola.GetChild(0).GetComponent<Kolo>().ilosc);
        Transform kamera = GameObject.FindGameObjectWithTag("MainCamera").transform;
        kamera.position = Vector3.zero;
        Polecenia("przycisk A wcisnij");
        Assert.Equal(new Vector3(0, 0, 0.0075f * 20), kola.GetChild(0).GetComponent<Rigidbody>().velocity);
        Assert.Equal(Vector3.zero, kola.GetChild(1).GetComponent<Rigidbody>().velocity);
        Assert.Equal(new Vector3(0, 0.3f, -0.8f), kamera.position);
        // OnCollisionExit brings ilosc back to 0.
        kola.GetChild(0).SendMessage("OnCollisionExit", new Collision());
        Assert.Equal(0, kola.GetChild(0).GetComponent<Kolo>().ilosc);
    }

    [Fact]
    public void PauzaMenuPodreczneIPowrotNaPunkt()
    {
        Sterowanie("000");
        Transform auto = Auto().transform;
        fizyka.fizyka.velocity = Vector3.one;
        auto.position = new Vector3(50, 5, 50);
        // Y puts the car back on the last point reached, first the start and then yPunkt once
        // entered, and zeroes its velocity.
        Polecenia("przycisk Y");
        Assert.Equal(Obiekt("x0Start/Punkt").transform.position, auto.position);
        Polecenia("wejdz yPunkt/Bramka");
        auto.position = new Vector3(50, 5, 50);
        Polecenia("przycisk Y");
        Assert.Equal(Obiekt("yPunkt/Punkt").transform.position, auto.position);
        Assert.Equal(Vector3.zero, fizyka.fizyka.velocity);

        // Start pauses with timeScale 0 and opens the menu; Enter tints an entry (0,225,0), Exit
        // restores white, and Escape closes the menu and sets timeScale back to 1.
        Polecenia("przycisk Start");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Obiekt("Canvas/MenuPodreczne").activeSelf);
        MenuPodreczne menu = Skrypt<MenuPodreczne>();
        Text tekst = Obiekt("Canvas/MenuPodreczne/Restart").GetComponent<Text>();
        menu.Enter(tekst);
        Assert.Equal(new Color32(0, 225, 0, 255), (Color32)tekst.color);
        menu.Exit(tekst);
        Assert.Equal(Color.white, tekst.color);
        Polecenia("klawisz Escape");
        Assert.False(Obiekt("Canvas/MenuPodreczne").activeSelf);
        Assert.Equal(1, Time.timeScale);

        // Restart reloads scene 2 and Wyjscie goes to scene 0, each with timeScale 1.
        Polecenia("przycisk Start", "nacisnij MenuPodreczne.Restart");
        Assert.Equal((2, 1f), (Silnik.scena, Time.timeScale));
        Polecenia("klatki 1", "przycisk Start", "nacisnij MenuPodreczne.Wyjscie");
        Assert.Equal((0, 1f), (Silnik.scena, Time.timeScale));
    }

    [Fact]
    public void OkrazeniaLiczaPunktyOdNowa()
    {
        WlasnaMapa("2;2;1;0;0;1;3;\n3;0;0;0;0;\n4;0;0;2;0;\n");
        // Only one checkpoint falls between lap gates in these five entries, so the timer keeps
        // running. The next checkpoint and lap gate stop it, meaning checkpoints must be passed
        // again on each lap.
        Polecenia("wejdz x2Okrazenie/Bramka", "wejdz yPunkt/Bramka", "wejdz yPunkt/Bramka", "wejdz x2Okrazenie/Bramka", "wejdz x2Okrazenie/Bramka");
        float czas = Skrypt<Kamera>().czas;
        Polecenia("klatki 1");
        Assert.True(Skrypt<Kamera>().czas > czas);
        Polecenia("wejdz yPunkt/Bramka", "wejdz x2Okrazenie/Bramka");
        czas = Skrypt<Kamera>().czas;
        Polecenia("klatki 1");
        Assert.Equal(czas, Skrypt<Kamera>().czas);
        Polecenia("klatki 151");
        Assert.Equal(0, Silnik.scena);
    }

    [Fact]
    public void MedalPrzechodziNaLepszeMiejsceAWolniejszyCzasNicNieZmienia()
    {
        // With a bronze stored on index 2, a finish on the timed map sets index 0 and clears 1 and
        // 2.
        PlayerPrefs.SetInt("MedalStadion2", 1);
        WlasnaMapa("2;0;1;0;0;1;3;\n1;0;0;0;0;\n2;0;0;2;0;\n50\n40\n30\n45\n");
        Polecenia("wejdz x1Meta/Bramka");
        Assert.Equal((1, 0, 0), (PlayerPrefs.GetInt("MedalStadion0"), PlayerPrefs.GetInt("MedalStadion1"), PlayerPrefs.GetInt("MedalStadion2")));

        // A stored record of 0.01 is faster than the run, so the file keeps 0.01 and the medal
        // stays.
        WlasnaMapa("2;0;1;0;0;1;3;\n1;0;0;0;0;\n2;0;0;2;0;\n50\n40\n30\n0.01\n");
        Polecenia("wejdz x1Meta/Bramka");
        Assert.EndsWith("\n0.01\n", File.ReadAllText("wlasna.txt"));
        Assert.Equal(1, PlayerPrefs.GetInt("MedalStadion0"));
    }

    [Fact]
    public void PrzeliczanieCzasow()
    {
        Wczytaj(2);
        Kamera kamera = Skrypt<Kamera>();
        // Seconds split into two-digit minutes, seconds and hundredths, so 65.3 gives 01, 05, 30;
        // the reverse is 1*60 + 5 + 30/100 = 65.3.
        Assert.Equal(new[] { "01", "05", "30" }, kamera.PrzeliczNaMinuty(65.3f));
        Assert.Equal(new[] { "10", "00", "05" }, kamera.PrzeliczNaMinuty(600.05f));
        Assert.Equal(65.3f, kamera.PrzeliczNaDziesietne(new[] { 1, 5, 30 }), 4);
        Assert.Equal(59.99f, kamera.PrzeliczNaDziesietne(new[] { 0, 59, 99 }), 4);
    }

    [Fact]
    public void JazdaTestowaOknoCzasowPremiiZapisujeIWraca()
    {
        WlasnaMapa("2;0;1;0;0;1;3;\n1;0;0;0;0;\n2;0;0;2;0;\n", true);
        // In editor mode the finish pauses and opens the time window prefilled from the run: 1 s
        // shows as 00:01:00, and field 7 holds 01.
        Polecenia("klatki 48", "wejdz x1Meta/Bramka", "klatki 1");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Obiekt("Canvas/UstawieniaCzasu").activeSelf);
        Assert.Equal("00:01:00", Tekst("Canvas/UstawieniaCzasu/Czas"));
        Assert.Equal("01", Obiekt("Canvas/UstawieniaCzasu/Pole7").GetComponent<InputField>().text);

        float czas = Skrypt<Kamera>().czas;
        AudioSource muzyka = Obiekt("Audio").GetComponent<AudioSource>();
        // Setting field 0 to 2 and confirming appends 121, 1, 1 and the run time to the map,
        // returns to the menu, clears Panel's editor state and stops the music.
        Polecenia("wpisz Canvas/UstawieniaCzasu/Pole0 2", "nacisnij UstawieniaCzasu.Zakoncz");
        Assert.Equal(0, Silnik.scena);
        Assert.False(Panel.edytor);
        Assert.Null(Panel.mapaNazwa);
        Assert.Equal("2;0;1;0;0;1;3;\n1;0;0;0;0;\n2;0;0;2;0;\n121\n1\n1\n" + czas + "\n", File.ReadAllText("wlasna.txt"));
        Assert.False(muzyka.isPlaying);
    }

    [Fact]
    public void SprawdzaniePolIPorzadekCzasow()
    {
        WlasnaMapa("2;0;1;0;0;1;3;\n1;0;0;0;0;\n2;0;0;2;0;\n", true);
        Polecenia("wejdz x1Meta/Bramka", "klatki 1");
        Assert.True(Obiekt("Audio").GetComponent<AudioSource>().isPlaying);
        UstawieniaCzasu okno = Skrypt<UstawieniaCzasu>();
        InputField Pole(int i) => Obiekt("Canvas/UstawieniaCzasu/Pole" + i).GetComponent<InputField>();
        // Sprawdzanie clamps a field to 0..59 and pads it to two digits (75 gives 59, 7 gives 07,
        // -3 gives 00), while an empty field stays empty.
        foreach (var (wpis, wynik) in new[] { ("75", "59"), ("7", "07"), ("", ""), ("-3", "00") })
        {
            Pole(0).text = wpis;
            okno.Sprawdzanie(Pole(0));
            Assert.Equal(wynik, Pole(0).text);
        }
        // Wartosc fills an empty field with 00 and keeps each row no faster than the next: the
        // first row's 30 s is raised to the second row's 50, and the third row's 40 stays.
        string[] wartosci = { "", "30", "00", "00", "50", "00", "00", "40", "00" };
        for (int i = 0; i < 9; i++) Pole(i).text = wartosci[i];
        okno.Wartosc();
        Assert.Equal(new[] { "00", "50", "00", "00", "50", "00", "00", "40", "00" }, Enumerable.Range(0, 9).Select(i => Pole(i).text));

        // With field 4 empty, Zakoncz saves nothing and stays in the race; Wyjdz closes the
        // window, resumes time and keeps the music playing.
        Pole(4).text = "";
        Polecenia("nacisnij UstawieniaCzasu.Zakoncz");
        Assert.Equal(2, Silnik.scena);
        Assert.Equal("2;0;1;0;0;1;3;\n1;0;0;0;0;\n2;0;0;2;0;\n", File.ReadAllText("wlasna.txt"));
        Polecenia("nacisnij UstawieniaCzasu.Wyjdz");
        Assert.Equal((2, 1f, false), (Silnik.scena, Time.timeScale, Obiekt("Canvas/UstawieniaCzasu").activeSelf));
        Assert.True(Obiekt("Audio").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void KanionWHdPodmieniaMaterialy()
    {
        Wyscig("Kanion", "B", 0);
        // Default options put the HD canyon material first, while option "014" switches it to
        // PustyniaSkala.
        Assert.Same(Skrypt<Panel>().kanionMaterialyHD[0], Obiekt("Skaly").GetComponent<Renderer>().sharedMaterials[0]);
        PlayerPrefs.SetString("Opcje", "014");
        Wyscig("Kanion", "B", 0);
        Assert.Equal("PustyniaSkala", Obiekt("Skaly").GetComponent<Renderer>().sharedMaterials[0].name);
    }

    [Fact]
    public void PunktNaPlaszczyznieZ0()
    {
        Wczytaj(0);
        WyznaczanieDystansu wyznaczanie = new GameObject("Wyznaczanie").AddComponent<WyznaczanieDystansu>();
        Transform kamera = GameObject.FindGameObjectWithTag("MainCamera").transform;
        kamera.position = new Vector3(1, 2, -10);
        kamera.rotation = Quaternion.identity;
        kamera.GetComponent<Camera>().orthographic = false;
        // A perspective camera at z -10 facing +z maps the screen centre (640,360) to its own x,y
        // on z = 0. The corner (1280,720) lands 10·tan30° higher and 16/9 of that further right,
        // which fits a 60° vertical field of view at 16:9.
        Assert.Equal(new Vector3(1, 2, 0), wyznaczanie.GetWorldPositionOnPlane(new Vector3(640, 360, 0), 0));
        Vector3 rog = wyznaczanie.GetWorldPositionOnPlane(new Vector3(1280, 720, 0), 0);
        Assert.Equal(new Vector3(1 + 10 * Mathf.Tan(Mathf.Deg2Rad * 30) * 16 / 9, 2 + 10 * Mathf.Tan(Mathf.Deg2Rad * 30), 0), rog);
    }
}
