/*
 * Tests of the main menu in scene 0. They cover what a first start writes, the window stack and
 * Escape, the sound, shader and control options, the play modes and joining as client, the map
 * list with locks, stars and scrolling, the painting palette and its saved image, and the link and
 * exit. Each test seeds PlayerPrefs and files in its temp folder, loads the scene, drives it by
 * commands or direct calls on Menu, and checks objects, prefs and files. Piksel and Png carry
 * colours through PNG files.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TestyMenu : Scena
{
    static Color32 Piksel(string plik, int i)
    {
        // LoadImage resizes the 1 by 1 texture to the image's size. GetPixels32 runs left to right
        // from the bottom row, so index 200 * 512 is x 0 of row 200 in a 512-wide image.
        Texture2D t = new Texture2D(1, 1);
        t.LoadImage(File.ReadAllBytes(plik));
        return t.GetPixels32()[i];
    }

    static byte[] Png(Color32 kolor)
    {
        Texture2D t = new Texture2D(512, 512);
        t.SetPixels32(Enumerable.Repeat(kolor, 512 * 512).ToArray());
        return t.EncodeToPNG();
    }

    [Fact]
    public void PierwszyStartZapisujeOpcjeMalowanieMapyIMedale()
    {
        // A lone Malowanie.png is moved to Malowanie0.png, and Malowanie1.png is made fresh.
        // Medal0 fills MedalStadion0, but Medal1 does not replace the existing MedalStadion1 of 7.
        File.WriteAllBytes("Malowanie.png", Png(new Color32(1, 2, 3, 255)));
        File.WriteAllText("Tor2.txt", "gracza");
        PlayerPrefs.SetInt("Medal0", 5);
        PlayerPrefs.SetInt("Medal1", 2);
        PlayerPrefs.SetInt("MedalStadion1", 7);
        Wczytaj(0);

        Assert.Equal("004", PlayerPrefs.GetString("Opcje"));
        Assert.False(File.Exists("Malowanie.png"));
        Assert.Equal(new Color32(1, 2, 3, 255), Piksel("Malowanie0.png", 0));
        Assert.Equal(new Color32(48, 255, 32, 255), Piksel("Malowanie1.png", 1));
        Assert.Equal("Tor1", PlayerPrefs.GetString("StadionB0"));
        Assert.Equal("Kanion1", PlayerPrefs.GetString("KanionB0"));
        // Tor1.txt is written, while the existing Tor2.txt is left as it was.
        Assert.StartsWith("5;0;0;", File.ReadAllText("Tor1.txt"));
        Assert.Equal("gracza", File.ReadAllText("Tor2.txt"));
        Assert.Equal(5, PlayerPrefs.GetInt("MedalStadion0"));
        Assert.Equal(7, PlayerPrefs.GetInt("MedalStadion1"));
        Assert.Equal(2, PlayerPrefs.GetInt("Bundle"));
    }

    [Fact]
    public void OknaCofanieAnimacjaIPodswietlenie()
    {
        Wczytaj(0);
        Menu menu = Skrypt<Menu>();
        Assert.True(Obiekt("Ziemia").activeSelf);
        // Escape steps back one window at a time: from 6 to 5, and two more presses reach the main
        // window 0.
        Polecenia("nacisnij Menu.NoweOkno 5", "nacisnij Menu.NoweOkno 6");
        Assert.True(menu.okno[6].activeSelf);
        Polecenia("klawisz Escape");
        Assert.True(menu.okno[5].activeSelf);
        Assert.False(menu.okno[6].activeSelf);
        Polecenia("klawisz Escape", "klawisz Escape");
        Assert.True(menu.okno[0].activeSelf);

        Polecenia("nacisnij Menu.Malowanie true");
        Assert.False(Obiekt("Ziemia").activeSelf);
        Assert.False(Obiekt("Tlo").activeSelf);
        // Escape after painting keeps the main menu.
        Polecenia("nacisnij Menu.WprowadzZmiany true", "klawisz Escape");
        Assert.True(menu.okno[0].activeSelf);

        Text play = Obiekt("Menu/Glowne/Play").GetComponent<Text>(), exit = Obiekt("Menu/Glowne/Exit").GetComponent<Text>();
        // Enter lights the hovered text green at 225 of 255 and sets the text lit before it back
        // to white.
        menu.Enter(play);
        Assert.Equal(new Color(0, 225 / 255f, 0), (Color)play.color);
        menu.Enter(exit);
        Assert.Equal(Color.white, play.color);
    }

    [Fact]
    public void OpcjeDzwiekShaderISterowanie()
    {
        Wczytaj(0);
        Menu menu = Skrypt<Menu>();
        Assert.True(Obiekt("Menu").GetComponent<AudioSource>().isPlaying);
        // Opcje 0 toggles the sound and stops the music. Opcje 1 toggles HD, which switches
        // materials between Mobile/Diffuse and Standard.
        Polecenia("nacisnij Menu.Opcje 0", "nacisnij Menu.Opcje 1");
        Assert.False(Obiekt("Menu").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("Sound: OFF", Tekst("Menu/Opcje/Dzwiek"));
        Assert.Equal("HD: OFF", Tekst("Menu/Opcje/Shader"));
        Assert.Equal("Mobile/Diffuse", menu.materialy[0].shader.name);
        Polecenia("nacisnij Menu.Opcje 1");
        Assert.Equal("Standard", menu.materialy[1].shader.name);

        Polecenia("nacisnij Menu.Sterowanie");
        // After these presses the options string reads 100. The next Sterowanie goes from Gamepad
        // to Touch pad.
        Assert.Equal("100", PlayerPrefs.GetString("Opcje"));
        Assert.Equal("Gamepad", Tekst("Menu/Sterowanie/Nazwa"));
        Assert.Same(menu.sterowanieObrazek[0], Obiekt("Menu/Sterowanie/Obrazek").GetComponent<Image>().sprite);
        Polecenia("nacisnij Menu.Sterowanie");
        Assert.Equal("Touch pad", Tekst("Menu/Sterowanie/Nazwa"));
    }

    [Fact]
    public void TrybyGraczaIKlient()
    {
        PlayerPrefs.SetString("AdresSerwer", "127.0.0.1");
        Panel.adresSerwer = PlayerPrefs.GetString("AdresSerwer");
        Wczytaj(0);
        // Host hides the own-maps button Wlasne, and single shows it again.
        Polecenia("nacisnij Menu.Tryb host");
        Assert.False(Obiekt("Menu/Tryb/Wlasne").activeSelf);
        Polecenia("nacisnij Menu.Tryb single");
        Assert.True(Obiekt("Menu/Tryb/Wlasne").activeSelf);

        Polecenia("nacisnij Menu.Tryb client");
        Assert.Equal("127.0.0.1", Obiekt("Menu/Klient/Adres").GetComponent<InputField>().text);
        // Joining stores the typed address in AdresSerwer and loads scene 2 as client.
        Polecenia("wpisz Menu/Klient/Adres localhost", "nacisnij Menu.Klient Menu/Klient/Adres/Text");
        Assert.Equal("localhost", PlayerPrefs.GetString("AdresSerwer"));
        Assert.Equal(2, Silnik.scena);
        Assert.Equal("client", Panel.multi);
    }

    [Fact]
    public void ListaMapSortowanaZKlodkaGwiazdkamiIPrzewijaniem()
    {
        // Tor2 raced in 35 s; Tor1 never raced.
        File.WriteAllText("Tor2.txt", "1;0;0;0;-1;1;1;\n0;0;0;0;0;\n50\n40\n30\n35\n");
        Wczytaj(0);
        Polecenia("nacisnij Menu.Tryb single", "nacisnij Menu.Typ B", "nacisnij Menu.MenuMap Stadion");
        // The maps sit in two columns 620 apart in the row at y 300. Tor2 stays locked without a
        // medal on map 0, so its lock shows and it takes no clicks.
        Assert.Equal(new Vector3(-310, 300, 0), Obiekt("Menu/Mapa/0").transform.localPosition);
        Assert.Equal(new Vector3(310, 300, 0), Obiekt("Menu/Mapa/1").transform.localPosition);
        Assert.False(Obiekt("Menu/Mapa/0/Klodka").activeSelf);
        Assert.True(Obiekt("Menu/Mapa/1/Klodka").activeSelf);
        Assert.False(Obiekt("Menu/Mapa/1").GetComponent<Image>().raycastTarget);
        bool[] Gwiazdy(int mapa) => Enumerable.Range(1, 3).Select(i => Obiekt("Menu/Mapa/" + mapa).transform.GetChild(i).GetComponent<Image>().enabled).ToArray();
        Assert.Equal(new[] { false, false, false }, Gwiazdy(0));
        // Tor2's limits of 50, 40 and 30 against its time of 35 give the first two stars but not
        // the third.
        Assert.Equal(new[] { true, true, false }, Gwiazdy(1));
        Assert.False(Obiekt("Menu/Mapa/0/Dostep").activeSelf);

        // Dragging 100 pixels down moves the row from 300 to 200; 50 pixels more and the release
        // still leave it at 200, not 150.
        Polecenia("mysz 1000 400 wcisnij", "mysz 1000 350", "mysz 1000 300");
        Assert.Equal(200, Obiekt("Menu/Mapa/0").transform.localPosition.y);
        Polecenia("mysz 1000 250", "mysz 1000 250 pusc");
        Assert.Equal(200, Obiekt("Menu/Mapa/1").transform.localPosition.y);
    }

    [Fact]
    public void BlokadyWedlugMedaliDlaTypowBRK()
    {
        foreach (string typ in new[] { "R", "K" })
            for (int i = 0; i < 3; i++)
            {
                PlayerPrefs.SetString("Stadion" + typ + i, typ + i);
                File.WriteAllText(typ + i + ".txt", "0;0;0;0;0;0;0;\n");
            }
        Wczytaj(0);
        // Sets the medal counts, then switches type and goes to Kanion and back so the Stadion
        // list is rebuilt. B lists two maps; the other types list three.
        bool[] Zamki(string typ, int m0, int m1, int m2)
        {
            PlayerPrefs.SetInt("MedalStadion0", m0);
            PlayerPrefs.SetInt("MedalStadion1", m1);
            PlayerPrefs.SetInt("MedalStadion2", m2);
            Polecenia("nacisnij Menu.Typ " + typ, "nacisnij Menu.MenuMap Kanion", "nacisnij Menu.MenuMap Stadion");
            return Enumerable.Range(0, typ == "B" ? 2 : 3).Select(i => Obiekt("Menu/Mapa/" + i + "/Klodka").activeSelf).ToArray();
        }
        // B: map 1 opens with one medal on Stadion0. R: map 0 opens between 12 and 13 medals
        // there, and map 1 between 1 and 5 on Stadion1.
        Assert.Equal(new[] { false, true }, Zamki("B", 0, 0, 0));
        Assert.Equal(new[] { false, false }, Zamki("B", 1, 0, 0));
        Assert.Equal(new[] { true, true, true }, Zamki("R", 12, 0, 0));
        Assert.Equal(new[] { false, false, true }, Zamki("R", 13, 5, 0));
        Assert.Equal(new[] { false, true, true }, Zamki("R", 14, 1, 0));
        // K: with MedalStadion2 at 0 all three stay locked whatever the other counts are, and 2
        // opens the first two.
        Assert.Equal(new[] { false, false, true }, Zamki("K", 30, 14, 2));
        Assert.Equal(new[] { true, true, true }, Zamki("K", 30, 14, 0));
    }

    [Fact]
    public void WlaczMapePodswietlaPotemStartuje()
    {
        Wczytaj(0);
        Polecenia("nacisnij Menu.Tryb single", "nacisnij Menu.Typ B", "nacisnij Menu.MenuMap Stadion", "nacisnij Menu.WlaczMape Menu/Mapa/0");
        // The first press only tints the map (100, 100, 180) and stays in scene 0. The second
        // starts the race with Panel set to that map.
        Assert.Equal(new Color32(100, 100, 180, 255), (Color32)Obiekt("Menu/Mapa/0").GetComponent<Image>().color);
        Assert.Equal(0, Silnik.scena);
        Polecenia("nacisnij Menu.WlaczMape Menu/Mapa/0");
        Assert.Equal(2, Silnik.scena);
        Assert.Equal(("StadionB0", "B", 0, false), (Panel.mapaNazwa, Panel.typ, Panel.id, Panel.edytor));
    }

    [Fact]
    public void MalowaniePaletaZapisIObrotPojazdu()
    {
        PlayerPrefs.SetString("Opcje", "014");
        Wczytaj(0);
        Menu menu = Skrypt<Menu>();
        Polecenia("nacisnij Menu.Malowanie true");
        // Opening painting writes 004 over the saved 014, and leaving with WprowadzZmiany true
        // puts 014 back.
        Assert.Equal("004", PlayerPrefs.GetString("Opcje"));
        Assert.True(menu.pojazd[0].gameObject.activeSelf);
        Assert.Equal(new Color32(255, 0, 0, 255), (Color32)Obiekt("Menu/Malowanie/Czesci/KolorZrodla").GetComponent<Image>().color);
        Assert.Equal(new Color32(0, 0, 0, 255), (Color32)Obiekt("Menu/Malowanie/Czesci/KolorObreczy").GetComponent<Image>().color);

        Polecenia("nacisnij Menu.PaletaKolorow 0", "nacisnij Menu.Kolor Menu/Paleta/Kolory/Kolor");
        // After the hue is taken from Kolory/Kolor, cell 17 of the brightness column shows (255,
        // 15, 0) at alpha 17/18.
        Assert.Equal(new Color(1, 15 / 255f, 0, 17 / 18f), (Color)Obiekt("Menu/Paleta/Jasnosc/Jasnosc17").GetComponent<Image>().color);
        // Column 17, row 17 of the palette: the chosen colour itself.
        Polecenia("mysz 960 680 klik");
        Color32 nowy = new Color32(255, 15, 0, 255);
        Assert.Equal(nowy, (Color32)Obiekt("Menu/Malowanie/Czesci/KolorZrodla").GetComponent<Image>().color);
        Assert.True(menu.okno[8].activeSelf);

        // A 30-pixel drag turns vehicle 0 to 30 degrees.
        Polecenia("dotyk Moved 100 100 30 0");
        Assert.Equal(30, menu.pojazd[0].localEulerAngles.y, 3);
        // WprowadzZmiany false writes Malowanie0.png, with the new source colour at x 0 of row 200
        // and the black rim at pixel 1. It also switches from vehicle 0 to vehicle 1.
        Polecenia("nacisnij Menu.WprowadzZmiany false");
        Assert.Equal(nowy, Piksel("Malowanie0.png", 200 * 512));
        Assert.Equal(new Color32(0, 0, 0, 255), Piksel("Malowanie0.png", 1));
        Assert.False(menu.pojazd[0].gameObject.activeSelf);
        Assert.True(menu.pojazd[1].gameObject.activeSelf);
        Polecenia("nacisnij Menu.WprowadzZmiany true");
        Assert.True(menu.okno[0].activeSelf);
        Assert.Equal("014", PlayerPrefs.GetString("Opcje"));
        Assert.Contains("Reklama", Skrypt<MegaStonka>().otrzymane);
    }

    [Fact]
    public void TabelaIKolorZPalety()
    {
        Wczytaj(0);
        Menu menu = Skrypt<Menu>();
        // Cells count from 1, so Vector2.zero means outside: x 0.54 lies past the table.
        Assert.Equal(new Vector2(1, 1), menu.Tabela(new Vector2(0.01f, 0.01f)));
        Assert.Equal(new Vector2(17, 17), menu.Tabela(new Vector2(0.5f, 0.9f)));
        Assert.Equal(new Vector2(2, 3), menu.Tabela(new Vector2(0.04f, 0.12f)));
        Assert.Equal(Vector2.zero, menu.Tabela(new Vector2(0.54f, 0.5f)));

        Color32 Klik(float x, float y)
        {
            // Each pick reopens painting and the rim palette, then clicks at screen pixels.
            Polecenia("nacisnij Menu.Malowanie true", "nacisnij Menu.PaletaKolorow 1", "mysz " + x + " " + y + " klik");
            return (Color32)Obiekt("Menu/Malowanie/Czesci/KolorObreczy").GetComponent<Image>().color;
        }
        // The table gives white at (310, 680), black at (960, 30) and (127, 63, 63) at (630, 350).
        Assert.Equal(new Color32(255, 255, 255, 255), Klik(310, 680));
        Assert.Equal(new Color32(0, 0, 0, 255), Klik(960, 30));
        Assert.Equal(new Color32(127, 63, 63, 255), Klik(630, 350));
        // Outside the palette nothing is picked: the rim keeps the saved paint's colour.
        Assert.Equal(new Color32(0, 0, 0, 255), Klik(200, 680));
        // A click outside the table leaves palette window 9 open.
        Assert.True(menu.okno[9].activeSelf);
        // Column 1 of a mixed hue (255,105,0) is white too, not an overflow.
        Polecenia("nacisnij Menu.Kolor Menu/Paleta/Kolory/7");
        Assert.Equal(new Color32(255, 255, 255, 255), Klik(310, 680));
    }

    [Fact]
    public void EdytorFacebookIWyjscie()
    {
        Wczytaj(0);
        Polecenia("nacisnij Menu.FaceBook");
        // The stub only records addresses, so the last one is what FaceBook opened.
        Assert.StartsWith("https://www.facebook.com/", Application.otwarteAdresy.Last());
        Polecenia("nacisnij Menu.Wyjscie");
        Assert.True(Silnik.koniec);
        // The end flag is static and the constructor does not reset it, so the test clears it
        // here.
        Silnik.koniec = false;
        // OtworzScene 1 opens the editor on its start panel.
        Polecenia("nacisnij Menu.OtworzScene 1");
        Assert.Equal(1, Silnik.scena);
        Assert.True(Obiekt("Canvas/Start").activeSelf);
    }
}
