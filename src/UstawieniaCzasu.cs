/*
 * Edits three time thresholds as a 3x3 grid of input fields, one row per threshold, split into the
 * three parts PrzeliczNaMinuty returns. Start must run first, since it sets kamera and wartosc and
 * fills every row from kamera.czas; Sprawdzanie and Wartosc tidy the entries, and Zakoncz writes
 * the rows and kamera.czas into the map's text file.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.IO;
using System;

[Serializable]
public class UstawieniaCzasu : MonoBehaviour {

   private Kamera kamera;
   private InputField[,] wartosc;

   public virtual void Start () {
      kamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Kamera>();
      string[] czasPremii = kamera.PrzeliczNaMinuty(kamera.czas);
      this.transform.GetChild(1).GetComponent<Text>().text = czasPremii[0] + ":" + czasPremii[1] + ":" + czasPremii[2];
      wartosc = new InputField[3,3];
      for(int i=0;i<3;i++) {
         for(int j=0;j<3;j++) {
            // Fields are the transform's children from index 2 on, row by row: row 1, column 2 is
            // child 2 + 3 + 2 = 7.
            wartosc[i,j] = this.transform.GetChild(2 + i*3 + j).GetComponent<InputField>();
            wartosc[i,j].text = czasPremii[j];
         }
      }
   }

   public virtual void Wyjdz() {
      SceneManager.LoadScene(2);
   }

   public virtual void Zakoncz () {
      string sciezka = "";
      if(!Application.isEditor) {
         sciezka = Application.persistentDataPath + "/";
      }
      string progi = "";
      for(int i=0;i<3;i++) {
         int[] czas = new int[3];
         for(int j=0;j<3;j++) {
            // An empty field stops the save here, before the file is touched, so it keeps its old
            // lines, and the scene stays open.
            if(wartosc[i,j].text.Length == 0) {
               return;
            }
            czas[j] = int.Parse(wartosc[i,j].text);
         }
         progi += kamera.PrzeliczNaDziesietne(czas) + "\n";
      }
      StreamReader plikOdczyt = File.OpenText(sciezka + kamera.nazwaPliku + ".txt");
      string napis = plikOdczyt.ReadToEnd();
      string[] linie = napis.Split('\n');
      // The reader is closed before the StreamWriter opens the same file, which truncates it.
      plikOdczyt.Close();
      StreamWriter plikZapis = new StreamWriter(sciezka + kamera.nazwaPliku + ".txt");
      // Every piece but the last (the text after the final newline) is written back, and the three
      // threshold lines plus kamera.czas are appended after it.
      for(int i=0;i<linie.Length-1;i++) {
         plikZapis.Write(linie[i] + "\n");
      }
      plikZapis.Write(progi);
      plikZapis.Write(kamera.czas + "\n");
      plikZapis.Close();
      Panel.edytor = false;
      GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioKontroler>().Wylacz();
      Time.timeScale = 1;
      Panel.mapaNazwa = null;
      SceneManager.LoadScene(0);
   }

   public virtual void Sprawdzanie (InputField napis) {
      if(napis.text.Length == 0) {
         napis.text = string.Empty;
         return;
      }
      // Entries are clamped to 0–59 and padded to two digits: "7" becomes "07", "75" becomes "59".
      int liczba = Mathf.Clamp(int.Parse(napis.text), 0, 59);
      string zero = null;
      if(liczba < 10) {
         zero = "0";
      }
      napis.text = zero + liczba;
   }
   
   public virtual void Wartosc () {
      float[] wyliczenie = new float[3];
      for(int i=0;i<3;i++) {
         int[] czas = new int[3];
         for(int j=0;j<3;j++) {
            if(wartosc[i,j].text.Length == 0) continue;
            czas[j] = int.Parse(wartosc[i,j].text);
         }
         wyliczenie[i] = kamera.PrzeliczNaDziesietne(czas);
      }
      // Walking up from the last row raises each row to at least the one below: 30, 50, 40 becomes
      // 50, 50, 40.
      for(int i=2;i > 0;i--) {
         if(wyliczenie[i] > wyliczenie[i-1]) {
            wyliczenie[i-1] = wyliczenie[i];
         }
      }
      for(int i=0;i<3;i++) {
         string[] czas = kamera.PrzeliczNaMinuty(wyliczenie[i]);
         for(int j=0;j<3;j++) {
            wartosc[i,j].text = czas[j];
         }
      }
   }

}
