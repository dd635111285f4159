using UnityEngine;
using UnityEngine.Networking;
using Xunit;

/// <summary>
/// The host's and the client's PanelNetwork in one process, with the same netId, and two cars
/// tagged Player: the local one with Fizyka, the online one without.
/// </summary>
public class TestySieci : Scena
{
    PanelNetwork host, klient;
    Kamera kameraHosta, kameraKlienta;
    Transform auto, online;

    static Transform Samochod(bool lokalny)
    {
        GameObject g = new GameObject(lokalny ? "Lokalny" : "Online") { tag = "Player" };
        Transform model = new GameObject("Model").transform;
        model.SetParent(g.transform);
        for (int i = 0; i < 5; i++) new GameObject("Czesc" + i).transform.SetParent(model);
        if (lokalny) g.AddComponent<Fizyka>().enabled = false;
        return g.transform;
    }

    static PanelNetwork Strona(string nazwa, out Kamera kamera)
    {
        kamera = new GameObject("Kamera" + nazwa).AddComponent<Kamera>();
        kamera.enabled = false;
        GameObject panel = new GameObject(nazwa);
        panel.AddComponent<NetworkIdentity>().netId = new NetworkInstanceId(1);
        PanelNetwork siec = panel.AddComponent<PanelNetwork>();
        siec.kamera = kamera;
        return siec;
    }

    void Przygotuj()
    {
        Silnik.Rejestruj(3, () => { });
        Wczytaj(3);
        auto = Samochod(true);
        online = Samochod(false);
        host = Strona("Host", out kameraHosta);
        NetworkServer.Listen(7777);
        ClientScene.ConnectLocalServer();
        klient = Strona("Klient", out kameraKlienta);
        new NetworkClient().Connect("localhost", 7777);
    }

    [Fact]
    public void MapaStartNaDrugimSygnaleIPozycjeWObieStrony()
    {
        Przygotuj();
        host.WlaczRozpoczecieMapy();
        Assert.False(kameraHosta.start || kameraKlienta.start);
        klient.WlaczRozpoczecieMapy();
        Assert.True(kameraHosta.start && kameraKlienta.start);

        (Panel.rodzajMapa, Panel.typ, Panel.id, Panel.mapaNazwa, Panel.edytor) = ("Stadion", "B", 1, null, true);
        Polecenia("klatki 1");
        Assert.Equal(("StadionB1", false), (Panel.mapaNazwa, Panel.edytor));
        auto.position = new Vector3(5, 1, 5);
        Polecenia("klatki 4");
        Assert.Equal(auto.position, online.position);

        host.StopAllCoroutines();
        auto.position = new Vector3(6, 1, 6);
        Polecenia("klatki 1");
        Assert.Equal(auto.position, online.position);

        klient.StopAllCoroutines();
        host.StartCoroutine(host.SynchroHost());
        klient.StartCoroutine(klient.PozycjaGracza());
        auto.position = new Vector3(7, 1, 7);
        auto.GetChild(0).GetChild(1).localEulerAngles = new Vector3(0, 20, 30);
        auto.GetChild(0).GetChild(4).localEulerAngles = new Vector3(0, 20, 40);
        Polecenia("klatki 80");
        Assert.Equal(auto.position, online.position);
        Assert.Equal(new Vector3(0, 20, 30), online.GetChild(0).GetChild(1).localEulerAngles);
        Assert.Equal(new Vector3(0, 0, 40), online.GetChild(0).GetChild(4).localEulerAngles);
    }

    [Fact]
    public void KoniecDochodziDoObuStronAKlientBezWladzyWraca()
    {
        Przygotuj();
        Time.timeScale = 0;
        klient.WlaczZakonczenieRozgrywki(true);
        Polecenia("klatki 1");
        Assert.Equal((0, 1f), (Silnik.scena, Time.timeScale));

        foreach (bool odKlienta in new[] { true, false })
        {
            Przygotuj();
            Polecenia("klatki 1");
            // Only the other side's Kamera is left to go back to the menu.
            (odKlienta ? kameraHosta : kameraKlienta).gameObject.SetActive(false);
            (odKlienta ? klient : host).WlaczZakonczenieRozgrywki(true);
            Polecenia("klatki 140");
            Assert.Equal(3, Silnik.scena);
            Polecenia("klatki 11");
            Assert.Equal(0, Silnik.scena);
        }
    }
}
