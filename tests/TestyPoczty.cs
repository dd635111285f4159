/*
 * Checks map sharing end to end: a mail sink started on a folder under dane collects each sent map
 * as a .txt file, and the menu, driven through Polecenia, sends saved maps. The test then reads
 * the files back, compares the local map file and checks the menu state. The sink is started
 * before any send and cancelled at the end.
 */
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

public class TestyPoczty : Scena
{
    [Fact]
    public void UdostepnienieWysylaMapeDoPocztyRazem()
    {
        string poczta = Path.Combine(dane, "poczta");
        using CancellationTokenSource stop = new CancellationTokenSource();
        Poczta.Uruchom(poczta, stop.Token);
        string[] mapy = { "wlasna", "druga", "bez" };
        for (int i = 0; i < 3; i++)
        {
            PlayerPrefs.SetString("Stadion" + i, mapy[i]);
            File.WriteAllText(mapy[i] + ".txt", "1;0;1;0;0;1;1;\n1;0;0;0;0;\n" + (i < 2 ? "50\n40\n30\n45\n" : ""));
        }
        Wczytaj(0);
        Polecenia("nacisnij Menu.Tryb single", "nacisnij Menu.Typ \"\"", "nacisnij Menu.MenuMap Stadion", "nacisnij Menu.Udostepnij Menu/Mapa/0/Dostep",
            "wpisz Menu/Udostepnij/Autor Jan", "nacisnij Menu.Wyslij Menu/Udostepnij/Autor/Text");
        Polecenia("nacisnij Menu.Udostepnij Menu/Mapa/1/Dostep", "wpisz Menu/Udostepnij/Autor", "nacisnij Menu.Wyslij Menu/Udostepnij/Autor/Text");
        string[] listy = Directory.GetFiles(poczta, "*.txt");
        // GetFiles returns the files in no set order, so they are sorted by write time to match
        // the send order, putting Jan's map first.
        System.Array.Sort(listy, (a, b) => File.GetLastWriteTimeUtc(a).CompareTo(File.GetLastWriteTimeUtc(b)));
        Assert.Equal(2, listy.Length);
        Assert.StartsWith("Subject: Autor: Jan Nazwa: wlasna\n\n1;0;1;0;0;1;1;\n1;0;0;0;0;\n50\n40\n30\n45\n", File.ReadAllText(listy[0]).Replace("\r\n", "\n"));
        Assert.StartsWith("Subject: Autor: Anonym Nazwa: druga\n", File.ReadAllText(listy[1]));
        // After sharing, the local file differs from what was written only in the third value of
        // its first line, which goes from 1 to 0.
        Assert.Equal("1;0;0;0;0;1;1;\n1;0;0;0;0;\n50\n40\n30\n45\n", File.ReadAllText("wlasna.txt"));
        Assert.False(Obiekt("Menu/Mapa/0/Dostep").activeSelf);
        Assert.True(Obiekt("Menu/Mapa/2/Dostep").activeSelf);

        // The third map was written without time lines, so its send is refused with a status text
        // and no mail.
        Polecenia("nacisnij Menu.Udostepnij Menu/Mapa/2/Dostep", "nacisnij Menu.Wyslij Menu/Udostepnij/Autor/Text");
        Assert.Equal("Add times!", Tekst("Menu/Udostepnij/Stan"));
        // With no network reachable the send fails, and the mail count stays at two.
        Application.internetReachability = NetworkReachability.NotReachable;
        Polecenia("nacisnij Menu.Udostepnij Menu/Mapa/1/Dostep", "nacisnij Menu.Wyslij Menu/Udostepnij/Autor/Text");
        Assert.Equal("Connection failed!", Tekst("Menu/Udostepnij/Stan"));
        Assert.Equal(2, Directory.GetFiles(poczta, "*.txt").Length);
        stop.Cancel();
    }
}
