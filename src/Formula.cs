/*
 * Drives the Formula as a body child linked by ConfigurableJoints to four sphere-collider wheel
 * bodies, reading gamepad buttons itself. Start waits one frame and then builds the wheels.
 * FixedUpdate accelerates and decays speed, rotates the body's heading from accumulated steering,
 * pushes the wheel bodies along the body's forward axis and eases the main camera toward a Punkt
 * transform.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class Formula : MonoBehaviour
{
    /// <summary>
    /// The top of the speed range; the reverse limit is −0.2 of it.
    /// </summary>
    public float predkoscMaksymalna = 1;
    public float przyspieszenie = 0.01f;
    public float skretPredkosc = 3;
    public float skretPromien = 30;

    private Kolo[] kol;
    private Transform[] kolo;
    private Transform[] koloMesh;

    private float obrot;
    private float obrotPojazd;
    private float utrataPredkosci;
    private Transform silnik;
    /// <summary>
    /// Grows by przyspieszenie per throttle step and decays by a quarter of that each step.
    /// </summary>
    private float speed;
    private float wsteczny;

    IEnumerator Start()
    {
        // przyspieszenie 0.01 gives a loss of 0.0025, so holding A nets +0.0075 per step.
        utrataPredkosci = przyspieszenie / 4;
        wsteczny = predkoscMaksymalna * -0.2f;
        silnik = transform.GetChild(0);

        // Until this resumes, kol stays null and FixedUpdate returns before the steering and wheel
        // updates.
        yield return new WaitForEndOfFrame();

        silnik.GetComponent<Rigidbody>().mass = 10;

        ConfigurableJoint[] lina = new ConfigurableJoint[4];
        kol = new Kolo[4];
        kolo = new Transform[4];
        koloMesh = new Transform[4];

        int i;

        for (i = 0; i < 4; i++)
        {
            koloMesh[i] = silnik.GetChild(0).GetChild(i + 1);
            GameObject obiekt = transform.GetChild(1).GetChild(i).gameObject;
            kolo[i] = obiekt.transform;

            kol[i] = obiekt.AddComponent<Kolo>();
            SphereCollider kolider = obiekt.AddComponent<SphereCollider>();
            kolider.radius = 1.55f;

            Debug.Log(i % 2);
            // Wheels 1 and 2 shift their collider centre to x −1; wheels 0 and 3 shift to +1.
            if (i == 1 || i == 2)
            {
                Vector3 srodek = kolider.center;
                srodek.x = -1;
                kolider.center = srodek;
            }
            else
            {
                Vector3 srodek = kolider.center;
                srodek.x = 1;
                kolider.center = srodek;
            }

            Rigidbody fizyka = obiekt.AddComponent<Rigidbody>();
            fizyka.mass = 5;

            // All four joints sit on the first child, each tied to one wheel body, with only
            // linear z left limited.
            lina[i] = transform.GetChild(0).gameObject.AddComponent<ConfigurableJoint>();
            lina[i].connectedBody = fizyka;

            lina[i].xMotion = ConfigurableJointMotion.Locked;
            lina[i].yMotion = ConfigurableJointMotion.Locked;
            lina[i].zMotion = ConfigurableJointMotion.Limited;
            lina[i].angularXMotion = ConfigurableJointMotion.Locked;
            lina[i].angularYMotion = ConfigurableJointMotion.Locked;
            lina[i].angularZMotion = ConfigurableJointMotion.Locked;
        }
    }

    void FixedUpdate()
    {
        if (Input.GetButton("A")) Predkosc();
        bool hamulec = false;
        if (Input.GetButton("X"))
        {
            hamulec = true;
            Hamulec();
        }

        // Decays toward zero by utrataPredkosci and snaps to zero once inside it.
        if (speed >= utrataPredkosci)
            speed -= utrataPredkosci;
        else if (speed <= -utrataPredkosci)
                speed += utrataPredkosci;
        else
            speed = 0;

        // While stopped, or before Start has built the wheels, no steering, wheel, body or camera
        // update happens.
        if (speed == 0 || kol == null) return;

        int kierunek;

        // While reversing, the steering input is inverted.
        if (speed < 0) kierunek = -1; else kierunek = 1;
        Skret(Input.GetAxis("LewyX") * skretPredkosc * kierunek);

        // Steering eases back by 0.4·skretPredkosc per step, with a ±0.3· dead zone. With the
        // default 3, held input adds 3 and loses 1.2, netting 1.8, within ±skretPromien.
        if (obrot > skretPredkosc * 0.3f) obrot -= skretPredkosc * 0.4f;
        else if (obrot < -skretPredkosc * 0.3f) obrot += skretPredkosc * 0.4f;
        else obrot = 0;

        speed = Mathf.Clamp(speed, wsteczny, predkoscMaksymalna);

        int i = 0;

        for(; i<4; i++)
        {
            // A wheel body gets its velocity only when its Kolo reports ilosc above zero, or while
            // braking with positive speed.
            if(kol[i].ilosc > 0 || hamulec && speed > 0)
                kolo[i].GetComponent<Rigidbody>().velocity = silnik.forward * speed * 20;

            Vector3 rot = koloMesh[i].localEulerAngles;
            rot.z = Mathf.Repeat(koloMesh[i].localEulerAngles.z + speed * 100, 360);
            koloMesh[i].localEulerAngles = rot;
        }

        Debug.Log(obrotPojazd);
        // The body's heading gains obrot/40 degrees each step.
        obrotPojazd += obrot / 40;
        silnik.localRotation = Quaternion.Euler(silnik.localEulerAngles.x, obrotPojazd, silnik.localEulerAngles.z);

        // The sign is flipped so the front meshes show reversed steering, and restored after the
        // loop.
        if (speed < 0) obrot *= -1;
        for (i = 0; i < 2; i++)
        {
            Vector3 rot = koloMesh[i].localEulerAngles;
            rot.y = obrot;
            koloMesh[i].localEulerAngles = rot;
        }
        if (speed < 0) obrot *= -1;

        // The camera moves a tenth of the way to Punkt each physics step, for both position and
        // rotation.
        GameObject.FindGameObjectWithTag("MainCamera").transform.position = Vector3.Lerp(GameObject.FindGameObjectWithTag("MainCamera").transform.position, transform.GetChild(0).GetChild(0).Find("Punkt").position, 0.1f);
        GameObject.FindGameObjectWithTag("MainCamera").transform.rotation = Quaternion.Lerp(GameObject.FindGameObjectWithTag("MainCamera").transform.rotation, transform.GetChild(0).GetChild(0).Find("Punkt").rotation, 0.1f);
    }

    public void Predkosc()
    {
        speed += przyspieszenie;
    }

    public void Hamulec()
    {
        speed -= przyspieszenie;
    }

    public void Skret(float wartosc)
    {
        // Adds to the steer angle and keeps it within ±skretPromien.
        obrot = Mathf.Clamp(obrot + wartosc, -skretPromien, skretPromien);
    }
}
