using System.Collections;
using UnityEngine;

[System.Serializable]
public class Virtual : MonoBehaviour
{
    public GameObject pad;

    [HideInInspector]
    public bool istnieje;
    [HideInInspector]
    public Pad skrypt;

    private Fizyka fizyka;

    void Start()
    {
        fizyka = GetComponent<Fizyka>();
    }

    void Update()
    {
        int i;
        int totalTouches = Input.touchCount;

        // Every touch, the pad's own included, is also tested against the pedal zones: gas is x >
        // 0.9 with y < 0.4, brake is x 0.7-0.9 with y < 0.25.
        for (i = 0; i < totalTouches; i++)
        {
            Touch touch = Input.GetTouch(i);
            Vector3 touchpos = Camera.main.ScreenToViewportPoint(touch.position);

            // At most one pad exists, created by a touch starting in the left three quarters. A
            // later new touch before the pad's own in the list bumps the pad's touch index by one.
            if (touch.phase == TouchPhase.Began)
            {
                if (!istnieje && touchpos.x < 0.75f)
                {
                    GameObject obraz;

                    istnieje = true;
                    obraz = Instantiate(pad, Vector2.zero, Quaternion.identity);

                    obraz.transform.GetChild(0).position = touch.position;
                    obraz.transform.GetChild(1).position = touch.position;

                    skrypt = obraz.transform.GetChild(0).GetComponent<Pad>();
                    skrypt.punkt = touchpos.x;
                    skrypt.indeksDotyku = i;
                    skrypt.fizyka = fizyka;
                    skrypt.panel = this;
                }
                else if (istnieje && i <= skrypt.indeksDotyku)
                    skrypt.indeksDotyku++;
            }
            else if (touch.phase == TouchPhase.Ended && istnieje && i < skrypt.indeksDotyku)
                StartCoroutine(ZmniejszIndeks());

            //GAZ,HAMULEC
            if (touchpos.x > 0.9f && touchpos.y < 0.4f)
                fizyka.Predkosc();
            else if (touchpos.x > 0.7f && touchpos.x < 0.9f && touchpos.y < 0.25f)
                fizyka.Hamulec();
        }
    }

    /// <summary>
    /// A touch before the pad's own ended, so the pad's index drops by one after this frame's
    /// updates have run.
    /// </summary>
    IEnumerator ZmniejszIndeks()
    {
        yield return new WaitForEndOfFrame();
        // The pad may already be destroyed by then.
        if (skrypt) skrypt.indeksDotyku--;
    }
}
