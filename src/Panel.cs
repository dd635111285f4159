/*
 * Builds a level from text records and swaps renderer materials. TworzPola turns one ';'-separated
 * record into a copy of a stadion prefab and, depending on the prefab name, hands the MainCamera's
 * Kamera either the multiplayer start pose or a transform for its punktKontrolny list. Podmiana
 * replaces materials with same-named entries from kanionMaterialyHD. The static fields hold map
 * settings that PanelNetwork overwrites from the host's RpcPoczatek.
 */
using System;
using UnityEngine;
[Serializable]
public class Panel : MonoBehaviour
{
	[NonSerialized]
	public static string adresSerwer = PlayerPrefs.GetString("AdresSerwer");
	public GameObject platformaStadion;
	public GameObject stadionGracz;
	public GameObject kanionGracz;
	public PanelNetwork panel;
	public GameObject[] stadion;
	public Material[] niebo;
	public GameObject[] kanionObiekty;
	public Material[] kanionMaterialyHD;
	public GameObject autor;
	private Kamera kamera;
	private GameObject obiektNowy;
	private Quaternion obrot;
	private Vector3 pozycja;
	[NonSerialized]
	public static bool edytor;
	[NonSerialized]
	public static string mapaNazwa;
	[NonSerialized]
	public static string multi;
	[NonSerialized]
	public static string rodzajMapa;
	[NonSerialized]
	public static string typ;
	[NonSerialized]
	public static int id;
	public Panel()
	{
	}
	public virtual int TworzPola(string zawartosc)
	{
		if (!kamera) kamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Kamera>();
		string[] pola = zawartosc.Split(';');
		// Fields are prefab index, x, y, z and Y rotation; the grid position is scaled by 36, so
		// "1;2;0.5;3;90" gives position (72, 18, 108), turned 90 degrees about Y.
		pozycja = new Vector3(int.Parse(pola[1]), float.Parse(pola[2]), int.Parse(pola[3])) * 36;
		obrot = Quaternion.Euler(0, int.Parse(pola[4]), 0);
		int liczba = int.Parse(pola[0]);
		obiektNowy = Instantiate(stadion[liczba], pozycja, obrot);
		obiektNowy.name = stadion[liczba].name;
		// Names starting with "x" whose second character is "0" or "2" supply the spawn pose from
		// their "Punkt" child; names starting with "y" go to punktKontrolny; others only spawn.
		string podzial = obiektNowy.name.Substring(0, 1);
		if (podzial == "x")
		{
			if (obiektNowy.name.Substring(1, 1) == "0" || obiektNowy.name.Substring(1, 1) == "2")
			{
				Vector3 pozycjaGracz = obiektNowy.transform.Find("Punkt").position;
				kamera.pozycjaMulti = pozycjaGracz;
				kamera.obrotMulti = obiektNowy.transform.rotation;
			}
		}
		else if (podzial == "y")
			kamera.punktKontrolny.Add(obiektNowy.transform);
		return liczba;
	}
	public virtual void Podmiana(Renderer[] renders)
	{
		for (int i = 0; i < renders.Length; i++)
		{
			Renderer render = renders[i];
			Material[] nowyMaterial = new Material[render.materials.Length];
			for (int j = 0; j < render.materials.Length; j++)
			{
				string nazwa = render.materials[j].name;
				// Reading renderer.materials yields instances named "<name> (Instance)", so the
				// last 11 characters are stripped to get a name to match. If nothing in
				// kanionMaterialyHD matches, that slot stays null.
				nazwa = nazwa.Substring(0, nazwa.Length - 11);
				for (int k = 0; k < kanionMaterialyHD.Length; k++)
				if (kanionMaterialyHD[k].name == nazwa)
				{
					nowyMaterial[j] = kanionMaterialyHD[k];
					break;
				}
			}
			render.materials = nowyMaterial;
		}
	}
	public virtual void Main()
	{
	}
}
