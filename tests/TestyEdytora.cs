/*
 * Tests of the map editor in scene 1: starting a profile, choosing and placing pieces, the placing
 * rules, turning, height, touch and free camera, transparency, the bulldozer, saving and the test
 * drive. Nowa and Wybierz work the editor's windows by command, Postaw gives the preview three
 * frames to follow the cursor before clicking, and Elementy and Blad read back the placed pieces
 * and the error panel. Saved maps are checked as text: a header that starts with the piece count
 * and the laps, then one line per piece that begins with its name and x and ends with its z and
 * angle.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TestyEdytora : Scena
{
    Edytor edytor;

    // The editor camera looks down from 10 units: a grid cell is 62.35 pixels from the centre.
    static string Kursor(int x, int z) => (640 + 62.35f * x) + " " + (360 + 62.35f * z);

    void Nowa(string teren, string nazwa = "moja")
    {
        Wczytaj(1);
        edytor = Skrypt<Edytor>();
        Polecenia("nacisnij Edytor.GlowneOkno " + teren, "wpisz Canvas/Start/Nazwa " + nazwa, "nacisnij Edytor.NowyProfil Canvas/Start/Nazwa/Text");
    }

    /// <summary>
    /// Tab n of a terrain lives in window 9 + n. For example, Stadion tab 3 button 2 opens window
    /// 12, presses Canvas/Stadion/Stadion3/2 and chooses piece 98. Window 0 is opened again
    /// afterwards.
    /// </summary>
    void Wybierz(string teren, int zakladka, int przycisk)
    {
        Polecenia("nacisnij Edytor.NoweOkno " + (9 + zakladka), "nacisnij Edytor.WybranyObiekt Canvas/" + teren + "/" + teren + zakladka + "/" + przycisk,
            "nacisnij Edytor.NoweOkno 0");
    }

    /// <summary>
    /// Kursor(2, 1) gives "764.7 422.35": 62.35 pixels per cell from the centre of the 1280 by 720
    /// screen.
    /// </summary>
    void Postaw(int x, int z)
    {
        Polecenia("mysz " + Kursor(x, z), "klatki 3", "mysz " + Kursor(x, z) + " klik");
    }

    // The placed pieces lie under the editor's unnamed parent.
    static Transform Rodzic() => Silnik.Szukaj("New Game Object").transform;
    /// <summary>
    /// Names come in child order, which is the order the pieces were placed.
    /// </summary>
    static string[] Elementy() => Enumerable.Range(0, Rodzic().childCount).Select(i => Rodzic().GetChild(i).name).ToArray();
    static string Blad() => Obiekt("Canvas/Blad").activeSelf ? Tekst("Canvas/Blad/Tekst") : null;

    [Fact]
    public void StartSiatkaIListaWlasnychMap()
    {
        // The list is ordered by name, not by key: alfa, under Kanion1, is at the top at 120, and
        // zeta is 60 lower.
        PlayerPrefs.SetString("Kanion0", "zeta");
        PlayerPrefs.SetString("Kanion1", "alfa");
        Wczytaj(1);
        Assert.Equal(23 * 14, GameObject.Find("Siatka").transform.childCount);
        Assert.Null(GameObject.Find("SiatkaTerenu"));
        Assert.True(Obiekt("Canvas/Start").activeSelf);
        Assert.Contains("RozpoczetoPrace", Skrypt<MegaStonka>().otrzymane);

        Polecenia("nacisnij Edytor.GlowneOkno Kanion");
        Assert.True(Obiekt("Canvas/Edycja/Alfa").activeSelf);
        Assert.Same(Obiekt("Canvas/Kanion/Kanion3/4").GetComponent<Image>().sprite, Obiekt("Canvas/Edycja/Zakladka3").GetComponent<Image>().sprite);
        Assert.Equal(120, Obiekt("Canvas/Mapy/Lista/alfa").transform.localPosition.y);
        Assert.Equal(60, Obiekt("Canvas/Mapy/Lista/zeta").transform.localPosition.y);

        // The mouse is pressed at y 400 and dragged 40 pixels down before release, so the list
        // moves 40: 120 becomes 80.
        Polecenia("mysz 1000 400 wcisnij", "mysz 1000 380", "mysz 1000 360", "mysz 1000 360 pusc");
        Assert.Equal(80, Obiekt("Canvas/Mapy/Lista/alfa").transform.localPosition.y);
    }

    [Fact]
    public void PoJezdzieTestowejOtwieraMapeKanionu()
    {
        // Set as a test drive leaves them: Panel.edytor with mapaNazwa Kanion0, whose value kan
        // names kan.txt, so scene 1 opens that map straight into editing.
        PlayerPrefs.SetString("Kanion0", "kan");
        File.WriteAllText("kan.txt", "2;0;1;0;0;1;2;\n129;0;0;0;0;\n128;0;0;1;90;\n");
        global::Edytor.nazwaMapa = "Kanion";
        Panel.edytor = true;
        Panel.mapaNazwa = "Kanion0";
        Wczytaj(1);
        edytor = Skrypt<Edytor>();
        // Pieces come back in file order, and the last field of the second line, 90, becomes its y
        // angle.
        Assert.Equal(new[] { "129", "128" }, Elementy());
        Assert.Equal(90, Rodzic().GetChild(1).eulerAngles.y);
        Assert.True(Obiekt("Canvas/Edycja").activeSelf);
    }

    [Fact]
    public void NowyProfilSprawdzaNazwe()
    {
        File.WriteAllText("zajeta.txt", "0;0;1;0;0;0;0;\n");
        Nowa("Stadion", "ab");
        Assert.Equal("Not enough characters", Blad());
        Polecenia("klawisz Escape");
        Assert.True(Obiekt("Canvas/Mapy").activeSelf);
        Polecenia("wpisz Canvas/Start/Nazwa a-bc", "nacisnij Edytor.NowyProfil Canvas/Start/Nazwa/Text");
        Assert.Equal("You can't use '-'", Blad());
        Polecenia("klawisz Escape", "wpisz Canvas/Start/Nazwa ZAJETA", "nacisnij Edytor.NowyProfil Canvas/Start/Nazwa/Text");
        Assert.Equal("Name already in use", Blad());
        Polecenia("klawisz Escape", "wpisz Canvas/Start/Nazwa Wolna", "nacisnij Edytor.NowyProfil Canvas/Start/Nazwa/Text");
        Assert.True(Obiekt("Canvas/Edycja").activeSelf);
        Assert.Equal(4, edytor.wybranyObiekt);
        Polecenia("nacisnij Edytor.Zapisz");
        // Wolna is stored lowercased under the first free key, Stadion0, and saved with 0 pieces
        // and 0 laps.
        Assert.Equal("wolna", PlayerPrefs.GetString("Stadion0"));
        Assert.Equal("0;0;1;1000;1000;-999;-999;\n", File.ReadAllText("wolna.txt"));
    }

    [Fact]
    public void AkcjaMapaWczytujeIUsuwaZPakowaniemKluczy()
    {
        // Three maps, under Stadion0 to Stadion2, each hold one piece named after its index and
        // have that index as their laps.
        foreach (var (i, nazwa) in new[] { (0, "a1x"), (1, "b2x"), (2, "c3x") })
        {
            PlayerPrefs.SetString("Stadion" + i, nazwa);
            File.WriteAllText(nazwa + ".txt", "1;" + i + ";1;0;0;1;1;\n" + i + ";0;0;0;0;\n");
        }
        Wczytaj(1);
        edytor = Skrypt<Edytor>();
        Polecenia("nacisnij Edytor.GlowneOkno Stadion", "nacisnij Edytor.AkcjaMapa Canvas/Mapy/Lista/b2x");
        Assert.True(Obiekt("Canvas/AkcjaMapy").activeSelf);
        Polecenia("nacisnij Edytor.UsunMape");
        Assert.True(File.Exists("b2x.txt"));
        Polecenia("nacisnij Edytor.UsunMape");
        Assert.False(File.Exists("b2x.txt"));
        // Removing the middle map pulls c3x down from Stadion2 to Stadion1, so no gap is left in
        // the keys.
        Assert.Equal(("a1x", "c3x", false), (PlayerPrefs.GetString("Stadion0"), PlayerPrefs.GetString("Stadion1"), PlayerPrefs.HasKey("Stadion2")));
        Assert.True(Obiekt("Canvas/Mapy").activeSelf);
        Assert.Equal(60, Obiekt("Canvas/Mapy/Lista/c3x").transform.localPosition.y, 3);

        Polecenia("nacisnij Edytor.AkcjaMapa Canvas/Mapy/Lista/c3x", "nacisnij Edytor.WczytajMape");
        Assert.Equal(new[] { "2" }, Elementy());
        Assert.True(Obiekt("Canvas/Edycja").activeSelf);
        // The laps come back with the map.
        Polecenia("nacisnij Edytor.Wyjdz");
        // c3x was written with 2 laps, and the save on leaving keeps that count in the header's
        // second field.
        Assert.StartsWith("1;2;", File.ReadAllText("c3x.txt"));
    }

    [Fact]
    public void WyborElementuPodgladIPrzycisk()
    {
        Nowa("Stadion");
        Wybierz("Stadion", 3, 2);
        Assert.Equal(98, edytor.wybranyObiekt);
        Transform podglad = Silnik.Obiekty().Last(g => g.name == "Beton98(Clone)").transform;
        Assert.Equal(Vector3.one, podglad.localScale);
        Assert.Equal(podglad.position.x + 1, edytor.przycisk.position.x);
        Assert.NotNull(Obiekt("Canvas/Stadion/Stadion3/Kwadrat"));
        Postaw(2, 1);
        // Cell (2, 1) puts the preview at x 2, z 1, at y -0.0125. The button sits one unit to the
        // right and a little higher.
        Assert.Equal(new Vector3(2, -0.0125f, 1), podglad.position);
        Assert.Equal(new Vector3(3, -0.0025f, 1), edytor.przycisk.position);
    }

    [Fact]
    public void StawianieRegulyWysokosciIStartuMety()
    {
        Nowa("Stadion");
        Wybierz("Stadion", 1, 0);
        // Stadion tab 1 button 0 is piece 32, which the rule below calls mud. The height label
        // reads 0 over -1.
        Postaw(0, 0);
        Assert.Equal(new[] { "32" }, Elementy());
        Assert.Equal("0\n-1", Tekst("Canvas/Edytor/AktualnaWysokosc"));
        // Mud may only sit at height 0, so after a half-step rise the next placing fails. Lowering
        // again brings the height back.
        Polecenia("nacisnij Edytor.Wysokosc 0.5");
        Postaw(1, 0);
        Assert.Equal("Mud must be placed on 0", Blad());
        Polecenia("klawisz Escape", "nacisnij Edytor.Wysokosc -0.5");

        // Once piece 3 (tab 0 button 3) is down, neither button 1 nor button 2 can be added, and
        // the refused tries place nothing.
        Wybierz("Stadion", 0, 3);
        Postaw(0, 2);
        Wybierz("Stadion", 0, 1);
        Postaw(0, 3);
        Assert.Equal("To many start or finish points", Blad());
        Polecenia("klawisz Escape");
        Wybierz("Stadion", 0, 2);
        Postaw(0, 4);
        Assert.Equal("To many start or finish points", Blad());
        Assert.Equal(new[] { "32", "3" }, Elementy());

        Nowa("Kanion");
        Wybierz("Kanion", 0, 0);
        // For Kanion, tab 0 button 0 needs height 0, while piece 317 (tab 3 button 39) is refused
        // there.
        Polecenia("nacisnij Edytor.Wysokosc 0.5");
        Postaw(0, 0);
        Assert.Equal("Can be placed only on 0", Blad());
        Polecenia("klawisz Escape", "nacisnij Edytor.Wysokosc -0.5");
        Wybierz("Kanion", 3, 39);
        Assert.Equal(317, edytor.wybranyObiekt);
        Postaw(0, 0);
        Assert.Equal("Can't be placed on 0", Blad());
    }

    [Fact]
    public void DotykPrzesuwaPodgladPrzesuwaIPrzybliza()
    {
        Nowa("Stadion");
        // With the editor's edytor field false, a touch at cell (2, 1) brings the yPunkt preview
        // there, and NowyElement places the default piece 4.
        Polecenia("ustaw Edytor.edytor false", "klatki 6");
        Polecenia("dotyk Began " + Kursor(2, 1), "klatki 3");
        Transform podglad = Silnik.Obiekty().Last(g => g.name == "yPunkt(Clone)").transform;
        Assert.Equal(new Vector3(2, -0.0125f, 1), podglad.position);
        Polecenia("nacisnij Edytor.NowyElement");
        Assert.Equal(new[] { "4" }, Elementy());

        Vector3 kamera = edytor.transform.position;
        // A one-finger drag of 40 pixels to the right shifts the camera 2 units to the left.
        Polecenia("dotyk Moved " + Kursor(0, 0) + " 40 0");
        Assert.Equal(kamera.x - 2, edytor.transform.position.x, 4);
        // Two fingers moving 20 pixels apart each leave both the camera and its child camera at a
        // field of view of 50.
        Polecenia("dotyk Moved 500 300 -20 0 | Moved 800 300 20 0");
        Assert.Equal(50, edytor.GetComponent<Camera>().fieldOfView);
        Assert.Equal(50, edytor.transform.GetChild(0).GetComponent<Camera>().fieldOfView);
    }

    [Fact]
    public void BuldozerUsuwaElementIWpisStartu()
    {
        Nowa("Stadion");
        Wybierz("Stadion", 0, 1);
        Postaw(0, 0);
        Wybierz("Stadion", 0, 2);
        Postaw(0, 2);
        // Bulldozer mode tints the first tab red, and a click on (0, 0) then removes piece 1
        // instead of placing one.
        Polecenia("nacisnij Edytor.Bulldozer Canvas/Edycja/Zakladka0");
        Assert.Equal(new Color32(255, 0, 0, 255), (Color32)Obiekt("Canvas/Edycja/Zakladka0").GetComponent<Image>().color);
        Postaw(0, 0);
        Assert.Equal(new[] { "2" }, Elementy());
        Polecenia("nacisnij Edytor.Bulldozer Canvas/Edycja/Zakladka0");
        // With the bulldozer off, piece 1 goes back without a start or finish error, so removing
        // it also freed its start entry. It is appended after piece 2.
        Wybierz("Stadion", 0, 1);
        Postaw(0, 0);
        Assert.Null(Blad());
        Assert.Equal(new[] { "2", "1" }, Elementy());
    }

    [Fact]
    public void ObrotIWysokosc()
    {
        Nowa("Kanion");
        Polecenia("nacisnij Edytor.Obrot -90");
        Assert.Equal("270°", Tekst("Canvas/Edytor/AktualnyKat"));
        Polecenia("nacisnij Edytor.Obrot 90");
        Assert.Equal("0°", Tekst("Canvas/Edytor/AktualnyKat"));
        Polecenia("nacisnij Edytor.Obrot 90");
        Transform podglad = Silnik.Obiekty().Last(g => g.name.EndsWith("(Clone)")).transform;
        Assert.Equal(90, podglad.eulerAngles.y);
        Wybierz("Kanion", 3, 39);
        Polecenia("nacisnij Edytor.Obrot 90");
        Assert.Equal("0°", Tekst("Canvas/Edytor/AktualnyKat"));

        Polecenia("nacisnij Edytor.Wysokosc -0.5", "nacisnij Edytor.Wysokosc -0.5");
        Assert.Equal("Can't go any deeper", Blad());
        Polecenia("klawisz Escape");
        Assert.True(Obiekt("Canvas/Edycja").activeSelf);
        Polecenia("nacisnij Edytor.Wysokosc 0.5");
        // 10.5 is the editor's 10-unit view height plus the half-step rise, and the first line of
        // the label reads 1.
        Assert.Equal(10.5f, edytor.transform.position.y, 4);
        Assert.StartsWith("1\n", Tekst("Canvas/Edytor/AktualnaWysokosc"));
    }

    [Fact]
    public void AlfaKanionuPrzezroczystaIZPowrotem()
    {
        Nowa("Kanion");
        Wybierz("Kanion", 1, 0);
        Material podglad = Silnik.Obiekty().Last(g => g.name.EndsWith("(Clone)")).GetComponentInChildren<Renderer>().materials[0];
        Postaw(0, 0);
        Renderer r = Rodzic().GetChild(0).GetComponentInChildren<Renderer>();
        // The placed piece gets a new material on Mobile/Particles/Alpha Blended with alpha 180 in
        // every pixel. A second press restores the shared materialyKanion[0].
        Polecenia("nacisnij Edytor.ZmianaAlfy");
        Material kopia = r.materials[0];
        Assert.Equal("Mobile/Particles/Alpha Blended", kopia.shader.name);
        Assert.All(((Texture2D)kopia.mainTexture).GetPixels32(), p => Assert.Equal(180, p.a));
        Polecenia("nacisnij Edytor.ZmianaAlfy");
        Assert.Same(edytor.materialyKanion[0], r.sharedMaterials[0]);

        // The see-through copies go with what drops them: the restore, and the next preview.
        Assert.False(kopia || kopia.mainTexture);
        Wybierz("Kanion", 1, 1);
        Assert.False(podglad || podglad.mainTexture);
        Assert.True(edytor.materialyKanion[0].mainTexture);
    }

    [Fact]
    public void ZajetePoleChowaPrzycisk()
    {
        Nowa("Stadion");
        // While the cursor stays on the taken cell (0, 0), the place button is hidden; a free cell
        // shows it again.
        Postaw(0, 0);
        Polecenia("klatki 3");
        Assert.False(edytor.przycisk.gameObject.activeSelf);
        Polecenia("mysz " + Kursor(1, 0), "klatki 3");
        Assert.True(edytor.przycisk.gameObject.activeSelf);
    }

    [Fact]
    public void ZapisSprawdzanieOkrazeniaIWyjscie()
    {
        PlayerPrefs.SetString("Stadion0", "a0");
        PlayerPrefs.SetString("Stadion1", "a1");
        Nowa("Stadion");
        Polecenia("nacisnij Edytor.Sprawdzanie");
        Assert.Equal("Add start and finish point", Blad());
        Polecenia("klawisz Escape");
        // Piece 3, turned 90, alone passes the start and finish check. Piece 0 is placed twice on
        // (-1, 1) yet saved once, and keeps the 90 turn.
        Wybierz("Stadion", 0, 3);
        Polecenia("nacisnij Edytor.Obrot 90");
        Postaw(1, 2);
        Wybierz("Stadion", 0, 0);
        Postaw(-1, 1);
        Postaw(-1, 1);
        Polecenia("nacisnij Edytor.Sprawdzanie");
        Assert.True(Obiekt("Canvas/Okrazenia").activeSelf);
        // A lap count of 0 is refused and the editor stays in scene 1; 3 starts the test drive in
        // scene 2.
        Polecenia("wpisz Canvas/Okrazenia/Liczba 0", "nacisnij Edytor.IloscOkrazen Canvas/Okrazenia/Liczba/Text");
        Assert.Equal(1, Silnik.scena);
        Polecenia("wpisz Canvas/Okrazenia/Liczba 3", "nacisnij Edytor.IloscOkrazen Canvas/Okrazenia/Liczba/Text");
        Assert.Equal(2, Silnik.scena);
        Assert.Equal(("Stadion2", "moja", true, "single"), (Panel.mapaNazwa, PlayerPrefs.GetString("Stadion2"), Panel.edytor, Panel.multi));
        // With Stadion0 and Stadion1 taken, moja got Stadion2. The file holds 2 pieces and 3 laps,
        // then piece 3 at x 1, z 2 and piece 0 at x -1, z 1, both turned 90.
        Assert.Equal("2;3;1;-2;0;3;3;\n3;1;0;2;90;\n0;-1;0;1;90;\n", File.ReadAllText("moja.txt"));

        // Cleared so that loading scene 1 opens the start panel instead of reopening the map as
        // after a test drive.
        Panel.edytor = false;
        Nowa("Stadion", "druga");
        Wybierz("Stadion", 0, 1);
        Postaw(0, 0);
        Polecenia("nacisnij Edytor.Sprawdzanie");
        Assert.Equal("Add start or finish point", Blad());
        // A key freed below the map's own moves the map there, so the keys stay packed.
        PlayerPrefs.DeleteKey("Stadion0");
        Polecenia("klawisz Escape", "nacisnij Edytor.Wyjdz");
        Assert.Equal(0, Silnik.scena);
        Assert.Equal(("druga", false), (PlayerPrefs.GetString("Stadion0"), PlayerPrefs.HasKey("Stadion3")));
        Assert.StartsWith("1;0;1;", File.ReadAllText("druga.txt"));
    }

    [Fact]
    public void KameraSwobodnaLataDotykiem()
    {
        Nowa("Stadion");
        Polecenia("nacisnij Edytor.Kamera true");
        Assert.False(Obiekt("Canvas/Edycja").activeSelf);
        Assert.False(edytor.GetComponent<Camera>().enabled);
        Assert.True(edytor.kameraObiekt.gameObject.activeSelf);
        // A 50-pixel upward drag at x 100 moves the free camera to z 3. A 10-pixel drag at x 1000
        // turns it to 6.5 degrees.
        Polecenia("dotyk Moved 100 300 0 50");
        Assert.Equal(3, edytor.kameraObiekt.position.z, 4);
        Polecenia("dotyk Moved 1000 300 10 0");
        Assert.Equal(6.5f, edytor.kameraObiekt.eulerAngles.y, 3);
        Polecenia("klawisz Escape");
        Assert.True(Obiekt("Canvas/Edycja").activeSelf);
        Assert.True(edytor.GetComponent<Camera>().enabled);
        Assert.False(edytor.kameraObiekt.gameObject.activeSelf);
    }
}
