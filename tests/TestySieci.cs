using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

/// <summary>
/// The host's race reached through the menu, and a client copy of its network object joining it in
/// the same process; the client's Kamera builds no second map, so the test sends its start signal.
/// </summary>
public class TestySieci : Scena
{
    PanelNetwork host, klient;
    Kamera kameraHosta, kameraKlienta;

    void Dolacz()
    {
        Wyscig("Stadion", "B", 0, "host");
        host = Skrypt<PanelNetwork>();
        kameraHosta = Skrypt<Kamera>();
        kameraKlienta = new GameObject("KameraKlienta").AddComponent<Kamera>();
        kameraKlienta.enabled = false;
        GameObject panel = new GameObject("PanelKlienta");
        panel.AddComponent<NetworkIdentity>().netId = new NetworkInstanceId(1);
        klient = panel.AddComponent<PanelNetwork>();
        klient.kamera = kameraKlienta;
        new NetworkClient().Connect("localhost", 7777);
    }

    [Fact]
    public void MapaStartPozycjeIKoniecWKolejnosciGry()
    {
        foreach (bool bezHosta in new[] { true, false })
        {
            Dolacz();
            Assert.Null(GameObject.FindGameObjectWithTag("Player"));
            Polecenia("klatki 4");
            // The map came to both through RpcPoczatek, and the host built it.
            Assert.True(kameraHosta.start && kameraKlienta.start);
            Assert.Equal("StadionB0", Panel.mapaNazwa);
            klient.WlaczRozpoczecieMapy();
            Polecenia("klatki 1");
            Transform auto = Auto().transform, online = GameObject.FindGameObjectsWithTag("Player").Single(g => !g.GetComponent<Fizyka>()).transform;
            if (bezHosta)
            {
                // The client's pose reaches the host's online car: the client started too.
                host.StopAllCoroutines();
                auto.position = new Vector3(5, 1, 5);
                Polecenia("klatki 1");
                Assert.Equal(auto.position, online.position);
                // The host's pose reaches the client's online car.
                klient.StopAllCoroutines();
                host.StartCoroutine(host.SynchroHost());
                auto.position = new Vector3(6, 1, 6);
                Polecenia("klatki 1");
                Assert.Equal(auto.position, online.position);
            }

            // The end reaches each Kamera: with one gone, the other goes back to the menu.
            (bezHosta ? kameraHosta : kameraKlienta).gameObject.SetActive(false);
            Polecenia("wejdz yPunkt/Bramka", "wejdz x1Meta/Bramka", "klatki 140");
            Assert.Equal(2, Silnik.scena);
            Polecenia("klatki 11");
            Assert.Equal(0, Silnik.scena);
            BezBledow();
        }
    }

    [Fact]
    public void KlientBezWladzyWracaSam()
    {
        Dolacz();
        Time.timeScale = 0;
        klient.WlaczZakonczenieRozgrywki(true);
        Polecenia("klatki 1");
        Assert.Equal((0, 1f), (Silnik.scena, Time.timeScale));
    }
}
