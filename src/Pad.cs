/*
 * On-screen steering knob bound to one touch. Start scales the art to a 1280×720 reference and
 * aligns the knob. Update follows the touch horizontally and steers Fizyka, and Zakoncz centres
 * the steering and removes the pad.
 */
using UnityEngine;

[System.Serializable]
public class Pad : MonoBehaviour
{
    [HideInInspector]
    public Fizyka fizyka;
    [HideInInspector]
    public int indeksDotyku;
    [HideInInspector]
    public Virtual panel;
    [HideInInspector]
    public float punkt;

    private Transform galka;
    private float szerokosc;
    private float pozycja;

    void Start()
    {
        szerokosc = Screen.width;
        pozycja = transform.position.x;

        Transform obrazek = transform.parent;
        // A 1920×1080 screen gives a scale of 1.5, 1.5.
        Vector2 skala = new Vector2(szerokosc / 1280f, Screen.height / 720f);
        int i;

        galka = obrazek.GetChild(1);
        galka.position = new Vector3(galka.position.x, transform.position.y, galka.position.z);

        for (i = 0; i < 2; i++)
            obrazek.GetChild(i).localScale = skala;
    }

    void Update()
    {
        // indeksDotyku is the index of the touch that owns this pad; the pad closes once that touch
        // is gone or moves past two thirds of screen width.
        if (Input.touchCount > indeksDotyku && Input.GetTouch(indeksDotyku).position.x < szerokosc/1.5f)
        {
            float pkt = Input.GetTouch(indeksDotyku).position.x / szerokosc;
            float skret = pkt - punkt;
            // Offset from the start point in screen widths, capped at ±0.15; multiplied by 6.7 it
            // gives about ±1 steering.
            if (Mathf.Abs(skret) > 0.15f) skret = Mathf.Clamp(skret, -0.15f, 0.15f);

            float sila = pozycja + skret * szerokosc;
            galka.position = new Vector3(sila, galka.position.y, galka.position.z);
            fizyka.Skret(skret * 6.7f);
        }
        else
        {
            Zakoncz();
        }
    }

    public virtual void Zakoncz()
    {
        fizyka.Skret(0);
        // Clears the flag so Virtual can create a new pad on the next qualifying touch.
        panel.istnieje = false;
        Destroy(transform.parent.gameObject);
    }
}
