using System.IO;
using UnityEngine;
using Xunit;

public class TestyWyscigu : Scena
{
    [Fact]
    public void MapaZCzasamiKonczySieRekordemMedalemIMenu()
    {
        Wyscig("Stadion", "B", 0);
        Vector3 start = Obiekt("x0Start/Punkt").transform.position;
        Assert.Equal(start, Auto().transform.position);

        Polecenia("klatki 50", "wejdz x1Meta/Bramka");
        Assert.Equal(2, Silnik.scena);
        Polecenia("wejdz yPunkt/Bramka", "wejdz x1Meta/Bramka");
        float czas = Skrypt<Kamera>().czas;
        Assert.InRange(czas, 1, 1.2f);

        string[] linie = File.ReadAllLines("Tor1.txt");
        Assert.Equal(czas.ToString(), linie[9]);
        Assert.Equal(1, PlayerPrefs.GetInt("MedalStadion0"));
        Polecenia("klatki 151");
        Assert.Equal(0, Silnik.scena);
        Assert.True(Obiekt("Menu/Mapa").activeSelf);
        BezBledow();
    }
}
