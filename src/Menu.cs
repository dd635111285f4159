using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

//Skrypt odpowiedzialny za działanie menu
[System.Serializable]
public class Menu : MonoBehaviour
{
    public int bundleVersion; //Wersja z inspektora
	public GameObject[] okno; //Referencje okien w menu
	public string[] nazewnictwo, sterowanieTekst; //0 Efekty; 1 Shader; 2 Sterowanie - tła używane w opcjach
	public Sprite[] sterowanieObrazek; //Obrazki przedstawiające sterowanie
	public Material[] materialy; //Materiał budynków - używany do zmiany shaderów
	public Texture2D[] aktualnyKolor; //Teksturki służące do malowania pojazdów
	public Transform[] pojazd; //Lista wszyskich pojazdów znajdujących się w grze
	public Transform ziemia; //Obiekt zawierający ziemię używany podczas przerw w menu 
	public GameObject tlo; //Przyciemnienie w przerwach - wyłączane podczas malowania
	private List<int> aktywnosc = new List<int>(); //Przechowuje ostatnie aktwywne okna - cofnięcie
	private Image aktywnyObraz; //Wybrana mapa
	private bool animacja; //Włącza i wyłącza przerwy w menu
	private int czesc; //Obecnie malowana część
	private Color kolor; //Próbkowany obecnie kolor

	private Texture2D[] malowanie = new Texture2D[2]; //Tekstury używane do malowania pojazdu
	private int idMalowanie; //Obecnie malowany pojazd - 0 auto, 1 motor
	private Transform[] mapy = new Transform[0]; //Wszystkie elementy umieszczone na liście 
    private int[] medal = new int[3]; //[0] - 1 Miejsce; [1] - 2 Miejsce; [2] - 3 Miejsce
    private string rodzaj = null; //Rodzaj listu - rodzaj-typ mapy np. KanionB - Kanion beginer
	private string sciezka = ""; //Ścieżka do pod której są zapisane zasoby

	private float staraPozycja; //Zapisuje ostatnia pozycję myszki na osi Y
	private int stareOkno = -1; //Zawiera poprzednie okno
	private Text stary; //Służy do zmiany koloru tekstu po najechaniu na niego
	public static string typ; //rodzaj mapy - begginer, pro, hardcore
	private int wysylka; //Zawiera id mapy, którą użytkownik chce wysłać
    private Vector3 ziemiaKolor, ziemiaNastepnyKolor; //Wartości R G B kolorów

    public void Start() //Wykonuje się na start
	{
		if (Application.isEditor == false) //Zapisanie ścieżki do folderu z zasobami jeżeli nie uruchomiono programu z przez unity
			sciezka = Application.persistentDataPath + "/";

        // The "Opcje" string holds one digit per option. Index 0 is sound (0 plays). Index 1 is
        // the shader (1 means Mobile/Diffuse). Index 2 is the control scheme index. With "004" the
        // sound is on, the Standard shader is used and control scheme 4 (the touch arrows) is selected.
        if (PlayerPrefs.GetString("Opcje").Length < 3) //Sprawdzenie czy zapisano odpowiednie parametry opcji
			PlayerPrefs.SetString("Opcje", "004"); //Zapisanie defaultowych parametrów

        if (File.Exists(sciezka + "Malowanie.png")) //Sprawdzenie czy zapisano odpowiednie parametry graczowi
		{
			// Older saves kept one paint file. It is copied to slot 0, the car, and the old file
			// is deleted so the copy runs only once.
			File.WriteAllBytes(sciezka + "Malowanie" + 0 + ".png", File.ReadAllBytes(sciezka + "Malowanie.png")); //Przykopiowanie malowania auta, nowa wersja ma 2 malowania - auto/motor, stara wersja ma jedo malowanie
			File.Delete(sciezka + "Malowanie.png"); //Usunięcie starego malowania
		}

        // Each vehicle gets a default paint file from its template the first time. The template
        // must hold exactly 512x512 pixels, or SetPixels32 on the 512x512 texture fails.
        for (int i = 0; i < pojazd.Length; i++) //Sprawdzenie czy wersja poza silnikowa została zapisnana - czy istnieje
			if (File.Exists(sciezka + "Malowanie" + i + ".png") == false)
			{
                Color32[] poczatekMalowania = aktualnyKolor[i].GetPixels32(); //Po pierwszym uruchomieniu tworzy nowe malowanie
                malowanie[i] = new Texture2D(512, 512); //Tworzenie malowania o wymiarach 512x512
                malowanie[i].SetPixels32(poczatekMalowania);
				malowanie[i].Apply();
				byte[] png = malowanie[i].EncodeToPNG(); //Zapisuje miniaturkę jako png
				File.WriteAllBytes(sciezka + "Malowanie" + i + ".png", png);
			}

		AktualizacjaUstawienia();
		AktualizacjaSterowanie();

		kolor = Color.red;
		// -1 makes the first NoweOkno(0) skip hiding a previous window and skip pushing anything
		// onto the back history.
		stareOkno = -1; //NoweOkno(0) na rozruch menu
        ziemiaKolor = Losuj();
        ziemiaNastepnyKolor = Losuj();
        NoweOkno(0);
        Twor();

        int wersja = PlayerPrefs.GetInt("Bundle"); //Odczytanie wersji zainstalowanej aplikacji aplikacji
        if (wersja < bundleVersion) //Aktualizacja punktów graczowi - 
        {
            PlayerPrefs.SetInt("Bundle", bundleVersion); //Aktualizacja wersji aplikacja w pamięci
            // Points are only moved for a player who already has a "Medal1" key.
            if(PlayerPrefs.HasKey("Medal" + 1)) //Sprawdzenie czy istnieje aktualny gracza
            {
                for (int i = 0; i < 3; i++)
                {
                    // Each stadium medal count is only raised, never lowered.
                    int pamiec = PlayerPrefs.GetInt("Medal" + i); //Logika ta pozwala na zwiększenie punktów, nie zmniejsza punktów ogólnych
                    if (pamiec > PlayerPrefs.GetInt("MedalStadion" + i))
                        PlayerPrefs.SetInt("MedalStadion" + i, pamiec);
                }
            }
        }

        if(Edytor.zaladuj == true){ //Załadowanie pliku zapisanego przez gracza i wgranie go na telefon - inaczej import
			Zaladuj();
            Edytor.zaladuj = false;
        }

		//Użytkownik wszedł do edytora i wyjścia do menu 
		if(Panel.edytor == false && Panel.mapaNazwa != null){
			NoweOkno(10);
			// Tryb already opens the address window for a client, so the map list is not rebuilt.
			Tryb(Panel.multi);
			if(Panel.multi == "client")
				return;
			Typ(typ);
			MenuMap(Panel.rodzajMapa);
		}
	}
	
	public void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape)) //Sprawdzenie czy użytkownik kliknął przycisk Wstecz na androidzie/Escape na komputerze
			Cofnij();

		if(stareOkno == 9) //Otworzono okno z wyborem kolorów
		{
            if (Input.GetMouseButtonDown(0)) //Jeżeli nasiśnięto lewy przycisk myszki przeliczana zostanie tabela z kolorami
                Dotyk();
        }
		else if(stareOkno == 8) //Malownie
		{
            if (Input.touchCount > 0)
            {
                // Horizontal drags of 2 pixels or less are ignored, so taps do not turn the
                // vehicle.
                if (Mathf.Abs(Input.GetTouch(0).deltaPosition.x) <= 2) //Nie jest to obrócenie pojazdem
                    return;
                Vector3 obrot = pojazd[idMalowanie].localEulerAngles;
			    obrot.y = obrot.y + Input.GetTouch(0).deltaPosition.x; //Obrócenie pojazdem
                pojazd[idMalowanie].localEulerAngles = obrot;
            }
		}
		else if(stareOkno == 3) //Lita z zapisanymi mapami - przewijanie
			RuchMyszka();
	}

	public void WprowadzZmiany(bool zakoncz){ //Zapisanie zmian do malowania - po przyciśnięciu przycisku zapisz
        byte[] png = malowanie[idMalowanie].EncodeToPNG(); //Zapisanie malowania do pliku
        File.WriteAllBytes(sciezka + "Malowanie" + idMalowanie + ".png", png);

        if (zakoncz) //Zakończenie malowania
		{
			Cofnij();
			GameObject.FindGameObjectWithTag("MegaStonka").SendMessage("Reklama"); //Reklama wyskoczy po wyjściu z edytora
		}
		else
		{
			pojazd[idMalowanie].gameObject.SetActive(false); //Wyłączenie pojazdu
			idMalowanie += 1;
			if (idMalowanie == pojazd.Length)
				idMalowanie = 0;
			pojazd[idMalowanie].gameObject.SetActive(true); //Włączenie innego pojazdu np. z motoru na auto
			Malowanie(false);
		} 
	}

	//Wyświetlenie malowania w podglądzie malowanie dla wybranego pojazdu
	public void Malowanie(bool poczatek)
	{
        // When option 1 is "1", Opcje(1) flips it to the Standard shader while painting. The
        // coroutine calls Opcje(1) again to flip it back once the paint windows are left.
        if (poczatek && PlayerPrefs.GetString("Opcje").Substring(1, 1) == "1") //Wgranie shaderów przy malowaniu pojazdu tylko 1 raz
        {
            Opcje(1);
            StartCoroutine(MalowanieZmienShader());
        }        

        Texture2D texture2D = new Texture2D(1, 1);
		texture2D.LoadImage(File.ReadAllBytes(sciezka + "Malowanie" + idMalowanie + ".png")); //Wczytanie ostatniego stanu malowania z pliku
		Color32[] last = texture2D.GetPixels32();
		malowanie[idMalowanie] = new Texture2D(512, 512); //Utworzenie nowej jednokolorowej tekstury o wymiarach 512x512
		malowanie[idMalowanie].SetPixels32(last);
		malowanie[idMalowanie].Apply();

		// Index of the pixel that holds the source color. For the car, 400*256 = 102400, which is
		// row 200, column 0 of a 512-wide texture. For the motorbike, 511 is the last pixel of row
		// 0.
		int z;
		if (idMalowanie == 0)
			z = 400 * 256;
		else
			z = 511;

		okno[8].transform.GetChild(0).GetChild(1).GetComponent<Image>().color = last[z]; //Wyświetlenie koloru źródła
		// Pixel 1 of the saved paint holds the rim color for both vehicles.
		okno[8].transform.GetChild(0).GetChild(3).GetComponent<Image>().color = last[1]; //Wyświetlenie koloru obręczy

		Component[] czesciPojazdu = pojazd[idMalowanie].GetComponentsInChildren(typeof(MeshRenderer)); //Pobranie wszystkich części pojazdu o jednym materiale
        foreach (Component element in czesciPojazdu) //Podmienienie tekstury na nową
            element.GetComponent<Renderer>().material.mainTexture = malowanie[idMalowanie];

        if (poczatek) //Wyświetlenie malowania jeżeli użytkownik wszedł do malowania
            NoweOkno(8);
    }

    public IEnumerator MalowanieZmienShader()
    {
        // Windows 8 and 9 are the paint and palette windows. The wait lasts while either is open;
        // it starts a frame later, once Malowanie has opened window 8.
        yield return new WaitForEndOfFrame();
        while (stareOkno >= 8) //Czeka na wyjście z malowania
            yield return new WaitForEndOfFrame();

        Opcje(1); //Przyświetla domyślny shader
    }

    public void PaletaKolorow(int id)
	{
		czesc = id;
		NoweOkno(9);
	}

	public void Dotyk()
	{
		Vector3 klik = Camera.main.ScreenToViewportPoint(Input.mousePosition); //Pobranie pozycji kliknięcia w %
		// Only clicks inside the palette area react, which is 0.234-0.766 of the width and
		// 0.03-0.97 of the height.
		if(klik.x < 0.234f || klik.x > 0.766f || klik.y < 0.03f || klik.y > 0.97f){
			return;
		}
		else
		{
			klik = new Vector2(klik.x - 0.234f, klik.y - 0.028f);
			klik = Tabela(klik);
		}

		int[] podstawa = new int[3];
		podstawa[0] = (int)Mathf.Round(kolor.r * 255);
		podstawa[1] = (int)Mathf.Round(kolor.g * 255);
		podstawa[2] = (int)Mathf.Round(kolor.b * 255);

		int max = podstawa[0];
		for (int i = 1; i < 3; i++)
			if (max < podstawa[i])
				max = podstawa[i];

		int[] rozjasnienie = new int[3];
		for (int i = 0; i < 3; i++)
		{
			// Each channel's distance from the strongest channel is blended toward white by
			// column. For red (255,0,0), green and blue get 255 at column 1 (white) and 0 at
			// column 17 (pure red).
			rozjasnienie[i] = (max - podstawa[i]);
			if (rozjasnienie[i] != 0)
				rozjasnienie[i] = (int)(rozjasnienie[i] - (klik.x - 1) / 16 * rozjasnienie[i]); //Wzór na odjęcie odpowiedniej wartości RGB w kwadraćie
		}

		// Row scales brightness: row 1 gives 0 (black) and row 17 gives 1 (full color).
		float ciemnosc = (klik.y - 1) / 16; //Wzór na przyciemnienie koloru
		Color32 nowyKolor = new Color32((byte)((kolor.r * 255 + rozjasnienie[0]) * ciemnosc), (byte)((kolor.g * 255 + rozjasnienie[1]) * ciemnosc), (byte)((kolor.b * 255 + rozjasnienie[2]) * ciemnosc), 255);
		okno[8].transform.GetChild(0).GetChild(czesc * 2 + 1).GetComponent<Image>().color = nowyKolor; //Zmiana koloru na podglądzie malowania

		// Matching is done against the template, not the current paint, so a part can be recolored
		// any number of times.
		Color32[] malowanieWczytane = aktualnyKolor[idMalowanie].GetPixels32(); 
		Color32[] malowanieAktualne = malowanie[idMalowanie].GetPixels32();

		Color32 poprzedniKolor;
		// Key colors that mark each part in the templates: car source red, car rim black,
		// motorbike source black, motorbike rim (48,255,32).
		if (czesc == 0) //Wybrano źródło
		{
			if (idMalowanie == 0)
				poprzedniKolor = new Color32(255, 0, 0, 255); //Auto
			else
				poprzedniKolor = new Color32(0, 0, 0, 255); //Motor
		}
		else //Obręcz
		{
			if (idMalowanie == 0)
				poprzedniKolor = new Color32(0, 0, 0, 255); //Auto
			else
				poprzedniKolor = new Color32(48, 255, 32, 255); //Motor
		}

		for (int i = 0; i < malowanieWczytane.Length; i++) //Zmiana wszystkich bajtów o odpowiednim RGBA
			if (malowanieWczytane[i].Equals(poprzedniKolor))
				malowanieAktualne[i] = nowyKolor;

		malowanie[idMalowanie].SetPixels32(malowanieAktualne);
		malowanie[idMalowanie].Apply();
		// Returns from the palette to the paint window.
		Cofnij();
	}

	/// <summary>
	/// Splits the area into 17 columns 0.03125 wide and 17 rows 0.05556 high. The result runs 1..17
	/// on each axis, or zero when the point is past every tile.
	/// </summary>
	public Vector2 Tabela(Vector2 pozycja) //Wyszukiwanie odpowiedniego kafelka wybranego przez gracza
	{
		for (int x = 1; x <= 17; x++)
		{
			if (pozycja.x < 0.03125f * x)
			{
				for (int y = 1; y <= 17; y++)
				{
					if (pozycja.y < 0.05556f * y)
					{
						return new Vector2(x, y);
					}
				}
			}
		}
		return Vector2.zero;
	}

	public void Cofnij() //Cofnięcie się do poprzedniego okna
	{
		int ile = aktywnosc.Count;
		if (ile == 0)
			return;
		int id = aktywnosc[ile - 1];
		// An index lower than the current window is not pushed again, so stepping back does not
		// grow the history.
		NoweOkno(id);
		aktywnosc.Remove(id);
	}

	public void FaceBook() => Application.OpenURL("https://www.facebook.com/ExampleGamesPage/?ref=hl");

	public void OtworzScene(int i) => SceneManager.LoadScene(i);

	public void Tryb(string wartosc) //Na podstawie wartości wybiera miedzy servere/tryb solo/wejście do trybu klienta
	{
		Panel.multi = wartosc;
		if (wartosc == "client") //Wybrano tryb klienta
		{
			if (Panel.adresSerwer.Length > 0)
				okno[11].transform.GetChild(0).GetComponent<InputField>().text = Panel.adresSerwer;
			NoweOkno(11);
		}
		else //Wybrano serwer lub singleplayer
		{
			NoweOkno(1);
			bool aktywna = false;
			// Own maps ("Wlasne") are hidden only in host mode.
			if (wartosc != "host")
				aktywna = true;
			okno[1].transform.Find("Wlasne").gameObject.SetActive(aktywna);
		}
	}

	public void Klient(Text tekst) //Metoda wywoływana po wciśnięciu guzika w trybie klienta
	{
		Panel.adresSerwer = tekst.text;
		PlayerPrefs.SetString("AdresSerwer", Panel.adresSerwer);
		OtworzScene(2);
	}

	public void Typ(string nazwa) //Beginer, Normal, Pro, Hardcore
	{
		typ = nazwa;
		NoweOkno(2);
	}

    //Wyświetlenie wszystkich map zapisanych dla wybranego terenu i typu
	public void MenuMap(string nazwa)
	{
		// The list is rebuilt only when terrain or difficulty changed. Otherwise the existing
		// items are reused.
		if (rodzaj != (nazwa + typ)) //Użytkownik mogl wybrac nowy typ mapy, a nie wszedł ndoal do niej
		{
			Panel.rodzajMapa = nazwa; //Przekazanie na Panel na ekran ładowania
			rodzaj = nazwa + typ;
			Transform mapa = okno[3].transform;
			GameObject wzor = mapa.Find("Okno").gameObject; //Wyłączona mapa, która z niej kopiowane będą elementy
			wzor.SetActive(true);
			List<Transform> obiekty = new List<Transform>();
			List<string> tekst = new List<string>(); //Nazwa pliku - bez ścieżki

			for (int i = 0; i < 3; i++) //Wczytanie punktów graczowi z pamięci
				medal[i] = PlayerPrefs.GetInt("Medal" + nazwa + i);
		
			int id = 0; //Wszystkie mapy będą w liście od 0
            int[] warunki = new int[3]; //Co ile punktów wyświetlić odpowiedni guzik w danym trybie
            bool[] zawsze = new bool[3];

			// A map at list position k is locked when, for any rule that is not "always", medal[m]
			// - warunki[m] <= k. In beginner mode, with 0 first places, only map 0 is open, and
			// each first place opens one more. In pro mode, 12 first places are needed before map
			// 0 opens.
			if (typ == "B") //Beginer
			{
				warunki[0] = -1; //Czy gracz posiada 1 punkt jak tak to od razu pokazany przycisk
				zawsze[1] = true; //Wyświetlenie zawsze
				zawsze[2] = true;
			}
			else if (typ == "R") //Pro
			{
				warunki[0] = 11;
				warunki[1] = 0;
				zawsze[2] = true;
			}
			else if (typ == "K") //Hardcore
			{
				warunki[0] = 23;
				warunki[1] = 11;
				warunki[2] = 0;
			}
			else
			{
				zawsze[0] = true;
				zawsze[1] = true;
				zawsze[2] = true;
			}
			// Map keys must run from 0 without gaps. The first missing index ends the list.
			while (PlayerPrefs.HasKey(rodzaj + id)) //Dopóki istnieje kolejna mapa do wyświetlenia
			{
                int m = 0;
				for (; m < 3; m++) //Sprawdzenie warunków do wyświetlenia mapy w liście
					if (zawsze[m] == false && medal[m] - warunki[m] <= tekst.Count)
						break;


                Transform instancja = Instantiate(wzor, Vector2.zero, Quaternion.identity).transform; //Utworzenie nowego prefaba
				instancja.SetParent(mapa); //Przypięcie prefaba do rodzica
				instancja.localScale = Vector2.one; //Przywrócenie domyślnej skali
				instancja.name = id + string.Empty;

				string nazwaMapy = PlayerPrefs.GetString(rodzaj + id); //Wyciągnięcie nazwy
				instancja.GetChild(0).name = nazwaMapy;
				instancja.GetChild(0).GetComponent<Text>().text = "\t" + nazwaMapy; //Ustawienie odpowiedniego tekstu na liście

				obiekty.Add(instancja);
				tekst.Add(nazwaMapy);

				if (m < 3) //Mapa zablokowana - wyświetlenie kłódki i wyłączenie klikania
				{
					instancja.transform.Find("Klodka").gameObject.SetActive(true);
					instancja.GetComponent<Image>().raycastTarget = false;
				}

				//Pobranie danych z pliku txt
				using StreamReader fileReader = File.OpenText(sciezka + nazwaMapy + ".txt");
				string zawartosc = fileReader.ReadToEnd();
				string[] dane = zawartosc.Split('\n');
				// The first line is ';'-separated. Field 0 gives how many lines come before the
				// times, and field 2 equal to 1 allows sharing.
				string[] czasy = dane[0].Split(';');
				int start = (int.Parse(czasy[0]) + 1);

				int poczatek = 0;
				// Sharing is offered only for the list with an empty type.
				if (typ == string.Empty && int.Parse(czasy[2]) == 1) //Włączenie przycisku udostępniania, jeżeli mapa na to pozwala
					instancja.transform.Find("Dostep").gameObject.SetActive(true);

				// When the file is too short to hold times, poczatek stays 0 and no stars are
				// shown.
				if ((start + 1) < dane.Length)
				{
					float[] stoper = new float[4]; //Czasy i obowiązujący czas
					for (poczatek = 0; poczatek < 4; poczatek++)
						stoper[poczatek] = float.Parse(dane[start + poczatek]);

					// Stars count the thresholds passed before the first one lower than the
					// player's time. With thresholds 50, 40, 30 and a time of 45, one star is
					// shown.
					for (poczatek = 0; poczatek < 3; poczatek++)
						if (stoper[poczatek] < stoper[3])
							break;
				}

                for (int i = 0; i < poczatek; i++) //Włączenie odpowiednich gwiazdek na podstawie czasów
                    instancja.GetChild(1 + i).GetComponent<Image>().enabled = true;

				fileReader.Close();
				id += 1;
			}

			//Usunięcie poprzednich elementów listy
			for (int i = 0; i < mapy.Length; i++)
				Destroy(mapy[i].gameObject);
			mapy = new Transform[obiekty.Count];

			// Items are placed by alphabetical order of map name, not by key index.
			tekst.Sort();
			int dlugosc = obiekty.Count;
			foreach (Transform obiekt in obiekty)
			{
				string nazwaMapy = obiekt.GetChild(0).name;
				int i;
				for (i = 0; i < dlugosc; i++)
					if (nazwaMapy == tekst[i])
						break;

                // Two columns 620 apart, rows 100 apart from y 300. Sorted index 3 goes to (310,
                // 200).
                obiekt.localPosition = new Vector2(-310 + (i % 2) * (620), 300 - (Mathf.RoundToInt(i / 2)) * 100); //Ustawienie prefaba w pionowym kolejność z lewaj do prawej
                mapy[i] = obiekt;
			}
			wzor.SetActive(false);
		}
		NoweOkno(3);
	}

    public void RuchMyszka()
    {
        Vector3 myszka = Input.mousePosition;
        float ruch = (myszka.y - staraPozycja) * 2;

        // A drag counts only after the press frame, on the right half of the screen, and when the
        // move is more than 2 units. The delta is doubled.
        if (!Input.GetMouseButtonDown(0) && Input.GetMouseButton(0) && Mathf.Abs(ruch) > 2 && myszka.x > Screen.width / 2)
        {
            int ilosc = mapy.Length;
            // Scrolling stops when the list is empty, the first item is already below 300 while
            // moving down, or the last item is already above -300 while moving up.
            if (ilosc == 0 || (mapy[0].localPosition.y < 300 && ruch < 0) || (mapy[ilosc - 1].localPosition.y > -300 && ruch > 0)) //Krańce listy
            {
                staraPozycja = myszka.y;
                return;
            }

            for (int i = 0; i < ilosc; i++) //Przewinciew listy z mapami
            {
                float pozycja = mapy[i].localPosition.y + ruch;
                // Items beyond ±310 are hidden so they do not show outside the panel.
                if ((pozycja > 310 || pozycja < -310)) //Poza Panelem - wyłączenie gameObjecta
                    mapy[i].gameObject.SetActive(false);
                else if (mapy[i].gameObject.activeSelf == false) //Załączenie w Panelu
                    mapy[i].gameObject.SetActive(true);

                mapy[i].localPosition = new Vector3(mapy[i].localPosition.x, pozycja, mapy[i].localPosition.z); //Zmiana pozycji Y
            }
        }
        staraPozycja = myszka.y;
    }

    public void WlaczMape(Image obraz)
    {
        // The first tap on a map only highlights it. A second tap on the same map starts it.
        if (aktywnyObraz != obraz) //Wybranie innej mapy
        {
            obraz.color = new Color32(100, 100, 180, 255);
            if (aktywnyObraz != null)
                aktywnyObraz.color = new Color32(212, 212, 212, 255);
            aktywnyObraz = obraz;
        }
        else
        {
            int id = int.Parse(obraz.transform.name);
            // The item name is its key index, so rodzaj plus name rebuilds the PlayerPrefs key of
            // the map.
            string nazwa = rodzaj + obraz.transform.name; //Zapisanie nazwy wybranej mapy
            Panel.mapaNazwa = nazwa;
            Panel.edytor = false;
            Panel.typ = typ;
            Panel.id = id;
            NoweOkno(7);
            SceneManager.LoadScene(2); //Wejście a rozgrywkę
        }
    }

    public void Udostepnij(Transform obiekt)
    {
        wysylka = int.Parse(obiekt.parent.name); //Czytanie numeru mapki
        NoweOkno(4);
        okno[4].transform.GetChild(0).GetComponent<Text>().text = ("Map name: " + PlayerPrefs.GetString(rodzaj + wysylka)); //Wyświetlenie okna z wpisaniem autora
        okno[4].transform.GetChild(1).GetComponent<Text>().text = string.Empty;
    }

    public void Wyslij(Text autor)
    {
        okno[4].transform.GetChild(1).GetComponent<Text>().text = "Please wait."; //Za zasilnie wiadomości
        switch (Application.internetReachability)
        {
            case NetworkReachability.ReachableViaLocalAreaNetwork: //Działa gdy jest internet - WiFi lub sam Internet na telefonie
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                {
                    string nazwa = PlayerPrefs.GetString(rodzaj + wysylka);
                    string autorstwo = autor.text;
                    if (autorstwo == string.Empty)
                        autorstwo = "Anonym";

                    StreamReader fileReader = File.OpenText(sciezka + nazwa + ".txt"); //Odczytanie pliku z czasami
                    string zawartosc = fileReader.ReadToEnd();
                    string[] dane = zawartosc.Split('\n');
                    fileReader.Close();

                    string[] czasy = dane[0].Split(';');
                    int start = int.Parse(czasy[0]) + 1;
                    // When only one segment follows the header lines, the file holds no times and
                    // the map is not sent.
                    if (start + 1 == dane.Length) //Brak czasów w pliku mapy
                        okno[4].transform.GetChild(1).GetComponent<Text>().text = "Add times!";
                    else //Wyszło dobrze
                    {
                        GetComponent<Email>().Wyslij(nazwa, autorstwo, zawartosc); //Wywołanie metody wysyłającej

                        StreamWriter sw = new StreamWriter(sciezka + nazwa + ".txt"); //Zapisanie pliku mapy
                        // Field 2 is set to 0 so the share button stays hidden after one send.
                        dane[0] = czasy[0] + ";" + czasy[1] + ";" + 0 + ";" + czasy[3] + ";" + czasy[4] + ";" + czasy[5] + ";" + czasy[6] + ";"; //Wyłączenie możliwości ponownego udostępnienia mapy
                        // The last segment after the final newline is not written back.
                        for (int i = 0; i < dane.Length - 1; i++)
                            sw.Write(dane[i] + "\n");

                        sw.Close();
                        transform.Find("Mapa").Find(wysylka + string.Empty).Find("Dostep").gameObject.SetActive(false);
                        Cofnij();
                    }
                }
                break;
            default:
                okno[4].transform.GetChild(1).GetComponent<Text>().text = "Connection failed!"; //Brak sygnał z netu
                break;
        }
    }
    
	public void Opcje(int id)
	{
		string opcje = PlayerPrefs.GetString("Opcje"); //Pobranie warunków shaderów, sterowania
		string wartosc = opcje.Substring(id, 1);
		if (wartosc == "0")
			wartosc = "1";
		else
			wartosc = "0";
		// Flips one digit between 0 and 1 in place, keeping the other options.
		opcje = opcje.Remove(id, 1);
		opcje = opcje.Insert(id, wartosc);

		PlayerPrefs.SetString("Opcje", opcje);
		AktualizacjaUstawienia();
	}

	public void AktualizacjaUstawienia() //Aktualizacja przycisków sterowania, shaderów, wyciszenia
	{
        string opcje = PlayerPrefs.GetString("Opcje");
        for (int i = 0; i < nazewnictwo.Length; i++)
		{
			int wartosc = int.Parse(opcje.Substring(i, 1));
			if(i == 0)
			{
				if (wartosc == 0)
					GetComponent<AudioSource>().Play();
				else
					GetComponent<AudioSource>().Stop();
			}

			string stan;
			if (wartosc == 1)
				stan = ": OFF";
			else
				stan = ": ON";
			okno[5].transform.GetChild(i + 1).GetComponent<Text>().text = nazewnictwo[i] + stan;

			// Option 1 set to 1 selects Mobile/Diffuse. Any option equal to 0 switches to
			// Standard.
			if (i == 1 && wartosc == 1)
				ZmianaMaterialu(Shader.Find("Mobile/Diffuse"));
			if (wartosc == 0)
				ZmianaMaterialu(Shader.Find("Standard"));
		}
	}

	public void ZmianaMaterialu(Shader shader)
	{
		foreach (Material material in materialy)
			if (material)
				material.shader = shader;
	}

	public void Sterowanie()
	{
		string opcje = PlayerPrefs.GetString("Opcje"); //Wike sterowania to gyro i screen
		int id = int.Parse(opcje.Substring(2, 1));
		id = id + 1;
		// Control schemes cycle through sterowanieTekst and wrap to 0.
		if (id == sterowanieTekst.Length)
			id = 0;

		opcje = opcje.Remove(2, 1);
		opcje = opcje.Insert(2, id + string.Empty);

		PlayerPrefs.SetString("Opcje", opcje);
		AktualizacjaSterowanie();
	}

	public void AktualizacjaSterowanie()
	{
		string wartosc = PlayerPrefs.GetString("Opcje").Substring(2, 1);
		int id = int.Parse(wartosc);

		okno[6].transform.GetChild(0).GetComponent<Text>().text = sterowanieTekst[id];
		okno[6].transform.GetChild(1).GetComponent<Image>().sprite = sterowanieObrazek[id];
	}

	public void Kolor(Image obrazek)
	{
		kolor = obrazek.color;
		Transform pasek = okno[9].transform.GetChild(0);

		// Children 2..18 take the chosen hue and keep their own alpha, which forms the brightness
		// strip.
		for (int i = 2; i < 19; i++)
		{
			Image jasnosc = pasek.GetChild(i).GetComponent<Image>();
			jasnosc.color = new Color(kolor.r, kolor.g, kolor.b, jasnosc.color.a);
		}
	}

	public void Twor()
	{
		Transform paleta = okno[9].transform.GetChild(1); //Tworzenie palety kolorów używanych przy malowaniu

		GameObject wzor = paleta.GetChild(1).gameObject;
		int[] kanal = new int[3];
		kanal[0] = 255;
		// There are 6 segments of 17 swatches, 102 in all. Each step moves one channel by 15, and
		// 17*15 = 255, so the swatches go red→yellow→green→cyan→blue→magenta→red. The first swatch
		// is already (255,15,0).
		for (int i = 0; i < 6; i++)
			for (int e = 0; e < 17; e++)
			{
				Transform instancja = Instantiate(wzor, Vector2.zero, Quaternion.identity).transform;
				instancja.SetParent(paleta);
				instancja.localScale = Vector2.one;
				instancja.localPosition = new Vector2(0, -340) + new Vector2(0, i * 6.6667f * 17 + e * 6.6667f);
				instancja.name = "Kolor";

				if (i == 0)
					kanal[1] = kanal[1] + 15;
				else if (i == 1)
					kanal[0] = kanal[0] - 15;
				else if (i == 2)
					kanal[2] = kanal[2] + 15;
				else if (i == 3)
					kanal[1] = kanal[1] - 15;
				else if (i == 4)
					kanal[0] = kanal[0] + 15;
				else if (i == 5)
					kanal[2] = kanal[2] - 15;

				instancja.GetComponent<Image>().color = new Color32((byte)kanal[0], (byte)kanal[1], (byte)kanal[2], 255);
			}
		// The template swatch is removed so only generated colors remain.
		Destroy(wzor);
	}

	public void Wyjscie() => Application.Quit();

	public IEnumerator Animacja()
	{
		Transform kamera = GameObject.FindGameObjectWithTag("MainCamera").transform;
		kamera.position = new Vector3(0, 0, -10);
		kamera.rotation = Quaternion.identity;
		kamera.GetComponent<Camera>().orthographic = true;

		animacja = true;
		ziemia.gameObject.SetActive(true);
		float obrot = ziemia.transform.eulerAngles.y;
		Material obrazek = ziemia.GetChild(0).GetComponent<Renderer>().material;

		while (animacja == true)
		{
			obrot = obrot + 0.1f;
			// 0.1 degree per frame, wrapped at 360.
			if (obrot >= 360) //Jeżeli kuliczka osiągnie pełny obrót to zerujemy do 0
				obrot = 0;
            Vector3 katy = ziemia.transform.eulerAngles;
            katy.y = obrot;
            ziemia.transform.eulerAngles = katy; //Obrócenie ziemi

            // Each channel moves 1 per frame, so a change from 0 to 255 takes 255 frames.
            ziemiaKolor = Vector3.MoveTowards(ziemiaKolor, ziemiaNastepnyKolor, 1);
            if (ziemiaKolor == ziemiaNastepnyKolor)
                ziemiaNastepnyKolor = Losuj();
            obrazek.color = new Color32((byte)ziemiaKolor.x, (byte)ziemiaKolor.y, (byte)ziemiaKolor.z, 255); //Zmiana koloru na nowy dla płynnego przejścia

            yield return new WaitForEndOfFrame();
		}
		kamera.position = new Vector3(-1, 2.48f, -8.07f); //Domyślne ustawienia kamery
		kamera.rotation = Quaternion.Euler(10, 0, 0);
		kamera.GetComponent<Camera>().orthographic = false; //Przywrócenie perspektywy na kamerze

        ziemia.gameObject.SetActive(false);
    }

	public Vector3 Losuj()
	{
        int[] podstawa;
        Vector3 wynik;
        do
        {
              podstawa = new int[3];
              for (int i = 0; i < 3; i++)
                  if (Random.value < 0.5f)
                      podstawa[i] = 255;
                  else
                      podstawa[i] = 0;

              wynik = new Vector3(podstawa[0], podstawa[1], podstawa[2]);
        }
		while (wynik == ziemiaKolor || wynik == Vector3.zero || wynik == new Vector3(255, 255, 255));

		return wynik;
    }

	public void NoweOkno(int i) //Guzik w oknie został wciśnięty
	{
		okno[i].SetActive(true);
		if (stareOkno >= 0)
		{
			okno[stareOkno].SetActive(false);
			// History is pushed only when moving to a higher window index. Lower indices are
			// treated as going back.
			if (i > stareOkno)
				aktywnosc.Add(stareOkno); //Cofanie się za pomocą przycisku Wstecz
		}
		stareOkno = i;

		// The background animation runs outside the paint and palette windows, and stops while
		// painting so the vehicle is visible.
		if(stareOkno != 8 && stareOkno != 9)
        {
			if (!animacja)
            {
				StartCoroutine(Animacja());
				tlo.SetActive(true);
			}
		}
		else
        {
			animacja = false;
			tlo.SetActive(false);
		}

		if (stareOkno == 8)
			pojazd[idMalowanie].gameObject.SetActive(true);
		else
			pojazd[idMalowanie].gameObject.SetActive(false);
	}

	public void Enter(Text tekst)
	{
		tekst.color = new Color32(0, 225, 0, 255);
		if (stary && stary != tekst)
			Exit(stary);
		stary = tekst;
	}

	public void Exit(Text tekst) => tekst.color = new Color32(255, 255, 255, 255);

    //Wczytuje pliki z ścieżki Resourses na adb
	public void Zaladuj()
	{
		string[] tereny = { "Stadion", "Kanion" };
		for (int i = 0; i < tereny.Length; i++)
		{
			string[] tryb = { "B", "R", "K", "P" };
			for (int e = 0; e < tryb.Length; e++)
			{
				Object[] pliki = Resources.LoadAll("Mapy/" + tereny[i] + tryb[e]);
				for (int v = 0; v < pliki.Length; v++)
				{
					string nazwa = pliki[v].name;
					if (File.Exists(sciezka + nazwa + ".txt")) //Plik istnieje sprawdź czy nazwa jest poprawna
					{
						// Keys are assigned by resource load order, so stored names are refreshed
						// to match that order.
						if (PlayerPrefs.GetString(tereny[i] + tryb[e] + v) != nazwa)
							PlayerPrefs.SetString(tereny[i] + tryb[e] + v, nazwa);
					}
					else //Nowa mapa
					{
						// Existing map files are never overwritten, which keeps the times players
						// have saved.
						PlayerPrefs.SetString(tereny[i] + tryb[e] + v, nazwa);
						TextAsset plik = (TextAsset)Resources.Load("Mapy/" + tereny[i] + tryb[e] + "/" + nazwa);
						File.WriteAllText(sciezka + nazwa + ".txt", plik.text);
					}
				}
			}
		}
		Debug.Log("Zaimporotwano! Wersja: " + PlayerPrefs.GetInt("Bundle"));
	}
}
