/*
 * Drives a wheel-collider car from player input. Start configures the car from its GameObject
 * name: scene gravity, mass, wheel colliders, which input component survives, the speedometer unit
 * and the paint texture. A remote networked copy loses its Rigidbody and this component once Start
 * finishes. Input scripts call Predkosc, Hamulec and Skret, which set the shared speed and
 * steering. Update applies speed as torque to every wheel, decays it, spins the wheel meshes and
 * writes the speedometer. Trigger zones and raycast surface checks change predkosc, the value
 * Predkosc copies into speed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Fizyka : MonoBehaviour
{
    /// <summary>
    /// Target torque that Predkosc copies into speed. Start forces it to 150 for any non-Formula
    /// car, and turbo zones and maska surfaces change it at run time.
    /// </summary>
    public int predkosc;
    /// <summary>
    /// Entered in the Inspector as the maximum steer angle. Start moves it into maksymalnyZakret
    /// and resets it to 0, after which it holds the current ramped steer angle.
    /// </summary>
    public float zakres;
    /// <summary>
    /// Amount taken off the x and z velocity on each HamulecPowietrze call.
    /// </summary>
    public float hamulec;
    /// <summary>
    /// Layers that count as a slowing surface when found under a grounded wheel.
    /// </summary>
    public LayerMask maska;
    /// <summary>
    /// Start overwrites this with a hierarchy lookup, so no Inspector value is kept.
    /// </summary>
    public Text predkosciomierz;

    [HideInInspector]
    public Rigidbody fizyka;
    [HideInInspector]
    public bool isLocalPlayer;

    /// <summary>
    /// Used for checkpoint callbacks and control-scheme settings, and receives this car as gracz
    /// when it is local.
    /// </summary>
    [HideInInspector]
    public Kamera kamera;
    [HideInInspector]
    public WheelCollider[] kolo;
    [HideInInspector]
    public Transform[] koloMesh;
    /// <summary>
    /// Current motor torque for all four wheels, set by Predkosc or Hamulec and decayed every frame
    /// in Update.
    /// </summary>
    [HideInInspector]
    public float speed;

    /// <summary>
    /// True from the start of a ZakonczTurbo run until its hold phase ends, so overlapping turbo
    /// zones start only one ramp.
    /// </summary>
    private bool efektTurbo;
    /// <summary>
    /// Number of turbo triggers overlapped right now; ZakonczTurbo keeps the boost while it is
    /// above zero.
    /// </summary>
    private int iloscTurbo;
    private string jednostka;
    /// <summary>
    /// Turns velocity magnitude into the displayed number; Start multiplies it by 1.61 for km\h and
    /// by 2 for the Pickup.
    /// </summary>
    private float jednostkaMnoznik = 2.4f;
    /// <summary>
    /// Per-frame decay step for speed, predkosc/50, so 150 gives 3.
    /// </summary>
    private float roznica;
    /// <summary>
    /// Per wheel, whether it is on a maska surface, so the 25-point penalty is applied and removed
    /// once per change.
    /// </summary>
    private bool[] naMasce = new bool[4];
    /// <summary>
    /// Base predkosc taken in Start; the turbo ramp targets 2.5 times this value and falls back to
    /// it.
    /// </summary>
    private int staraPredkosc;
    /// <summary>
    /// Set by a Slow zone; blocks Predkosc and Hamulec until the next Bramka gate.
    /// </summary>
    private bool stop;
    /// <summary>
    /// Reverse torque, the negative of predkosc at Start.
    /// </summary>
    private int wsteczny;
    private int maksymalnyZakret;
    private int liczbaGotowosc;

    void Start()
    {
        // Speedometer Text sits under Canvas, its first child, then a child named Predkosc.
        predkosciomierz = GameObject.Find("Canvas").transform.GetChild(0).Find("Predkosc").GetComponent<Text>();

        int grawitacja;
        Vector3 srodekMasy;
        int masa;
        int masaKola;
        float tarcie;
        float sztywnosc;
        float dodatekPromienia = 0;

        // Only the exact name "Formula" gets its own values; any other name takes the else branch.
        if (name == "Formula")
        {
            grawitacja = -18;
            srodekMasy = Vector3.zero;
            masa = 60;
            masaKola = 40;
            tarcie = 1;
            sztywnosc = 0.75f;
        }
        else
        {
            // A non-Formula car has gravity -9 (Earth's -9.81 held as a whole number), mass 200,
            // wheel mass 40, and predkosc 150.
            predkosc = 150;
            grawitacja = -9;
            srodekMasy = new Vector3(0, 0, 0);
            masa = 200;
            masaKola = 40;

            dodatekPromienia = 0.3f;
            tarcie = 0.5f;
            sztywnosc = 0.75f;
        }

        // Physics.gravity is scene-wide, so the last car to run Start sets gravity for every body.
        Physics.gravity = new Vector3(0, grawitacja, 0);

        fizyka = this.GetComponent<Rigidbody>();
        fizyka.mass = masa;
        fizyka.centerOfMass = srodekMasy;
        // Taken after the non-Formula override, so those cars store 150.
        staraPredkosc = predkosc;

        bool sieciowa = false;

        // Any multi value other than "single" counts as networked.
        if (Panel.multi != "single") sieciowa = true;

        kamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Kamera>();

        if (!sieciowa || isLocalPlayer)
            kamera.gracz = transform;

        if (kamera)
        {
            // The third character of the Opcje string picks the control scheme; int.Parse throws
            // if it is not a digit.
            if (PlayerPrefs.HasKey("Opcje")) kamera.sterowanie = int.Parse(PlayerPrefs.GetString("Opcje").Substring(2, 1));

            // Each input component survives only if its index matches sterowanie and the car is
            // not a remote copy. For example, sterowanie 2 keeps VirtualScreen alone.
            if (kamera.sterowanie != 0 || sieciowa && !isLocalPlayer) Destroy(GetComponent<Joystick>());
            if (kamera.sterowanie != 1 || sieciowa && !isLocalPlayer) Destroy(GetComponent<Virtual>());
            if (kamera.sterowanie != 2 || sieciowa && !isLocalPlayer) Destroy(GetComponent<VirtualScreen>());
            if (kamera.sterowanie != 3 || sieciowa && !isLocalPlayer) Destroy(GetComponent<Accelerometer>());
            // On the local car, any scheme but 4 also deletes the arrow UI. The pedal UI survives
            // only under schemes 1 and 4.
            if (kamera.sterowanie != 4 || sieciowa && !isLocalPlayer)
            {
                Destroy(GetComponent<VirtualArrows>());
                if (!sieciowa || isLocalPlayer)
                {
                    Destroy(GameObject.Find("Canvas/Interfejs/Strzalki"));
                    if (kamera.sterowanie != 1) Destroy(GameObject.Find("Canvas/Interfejs/Pedaly"));
                }
            }
        }

        // English shows mph with multiplier 2.4; any other language shows km\h with 2.4 × 1.61 =
        // 3.864.
        if (Application.systemLanguage == SystemLanguage.English)
            jednostka = " mph";
        else
        {
            jednostka = " km\\h";
            jednostkaMnoznik *= 1.61f;
        }

        // For predkosc 150: wsteczny −150 and roznica 3.
        wsteczny = (int)(predkosc * -1f);
        roznica = predkosc * 1f / 50;
        // The cast truncates, so a range of 30.9 gives a maximum of 30.
        maksymalnyZakret = (int)zakres;
        zakres = 0;

        kolo = new WheelCollider[4];
        koloMesh = new Transform[4];
        if (!sieciowa || isLocalPlayer)
        {
            for (int i = 0; i < 4; i++)
            {
                // Wheel i's mesh is child i+1 of the first child, and its collider is added to
                // child i of the third child. Indices 0 and 1 are the wheels Skret steers.
                koloMesh[i] = this.transform.GetChild(0).GetChild(i + 1);
                kolo[i] = this.transform.GetChild(2).GetChild(i).gameObject.AddComponent<WheelCollider>();

                kolo[i].mass = masaKola;
                // 1.45 for Formula, 1.75 for other cars.
                kolo[i].radius = 1.45f + dodatekPromienia;
                kolo[i].suspensionDistance = 0.2f;
                kolo[i].wheelDampingRate = 2;

                // JointSpring and WheelFrictionCurve are structs, so each is copied, edited and
                // assigned back; editing the copy alone would not reach the collider.
                JointSpring sprezyna = kolo[i].suspensionSpring;
                sprezyna.spring = 1000;
                sprezyna.damper = 2;
                sprezyna.targetPosition = 0.5f;
                kolo[i].suspensionSpring = sprezyna;

                // Friction values scale with tarcie; stiffness is sztywnosc.
                WheelFrictionCurve przod = kolo[i].forwardFriction;
                // With tarcie 1 (Formula), grip peaks at value 10 at slip 2 and settles to 5 at
                // slip 8. Other cars get half of each number.
                przod.extremumSlip = 2 * tarcie;
                przod.extremumValue = 10 * tarcie;
                przod.asymptoteSlip = 8 * tarcie;
                przod.asymptoteValue = 5 * tarcie;
                przod.stiffness = sztywnosc;
                kolo[i].forwardFriction = przod;

                WheelFrictionCurve bok = kolo[i].sidewaysFriction;
                bok.extremumSlip = 2 * tarcie;
                bok.extremumValue = 10 * tarcie;
                bok.asymptoteSlip = 5 * tarcie;
                bok.asymptoteValue = 6 * tarcie;
                bok.stiffness = sztywnosc;
                kolo[i].sidewaysFriction = bok;
            }
        }

        bool mobilnyShader = false;

        // If the second character of Opcje is "1", renderers switch to the Mobile/Diffuse shader.
        if (PlayerPrefs.HasKey("Opcje") && PlayerPrefs.GetString("Opcje").Substring(1, 1) == "1") mobilnyShader = true;

        if (!sieciowa || (sieciowa && isLocalPlayer))
        {
            string sciezka = "";

            // In the editor the paint file is read from the working directory; in builds it is
            // read from persistentDataPath.
            if (!Application.isEditor) sciezka = Application.persistentDataPath + "/";

            int idMalowanie = 0;
            // Pickup loads Malowanie1.png and doubles the speedometer multiplier; other cars load
            // Malowanie0.png.
            if (name == "Pickup")
            {
                idMalowanie = 1;
                jednostkaMnoznik *= 2;
            }

            Component[] czesci = GetComponentsInChildren(typeof(MeshRenderer));
            Texture2D malowanie = new Texture2D(1, 1);
            // ReadAllBytes throws when the file is absent, which ends Start before the remaining
            // steps.
            malowanie.LoadImage(System.IO.File.ReadAllBytes(sciezka + "Malowanie" + idMalowanie + ".png"));

            int j;
            for (j = 0; j < czesci.Length; j++)
            {
                // Accessing .material gives each renderer its own material instance, and all of
                // them share the one loaded texture.
                czesci[j].GetComponent<Renderer>().material.mainTexture = malowanie;
                if (mobilnyShader)
                    czesci[j].GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Diffuse");
            }
        }
        else if (sieciowa && !isLocalPlayer)
        {
            // Remote copies only get the shader swap, on a single renderer.
            if (mobilnyShader)
                transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Diffuse");
        }

        // Remote copies keep their visuals only; the Rigidbody and this script are removed after
        // setup.
        if (sieciowa && !isLocalPlayer)
        {
            Destroy(fizyka);
            Destroy(this);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        string nazwa = other.name;

        if (nazwa == "Bramka")
        {
            // Hands the gate's parent to the camera's checkpoint logic and lifts any Slow-zone
            // stop.
            kamera.PunktyKontrolne(other.transform.parent);
            if (stop) stop = false;
        } else {
            if (nazwa == "Slow")
                stop = true;
            else
            {
                if (nazwa == "Turbo")
                {
                    // Formula doubles predkosc on entry and halves it on exit, so 100 becomes 200
                    // and then 100. Other cars count overlaps and start a ramp only if none is
                    // running.
                    if (name == "Formula")
                    {
                        predkosc *= 2;
                    }
                    else
                    {
                        if (!efektTurbo) StartCoroutine(ZakonczTurbo());
                        iloscTurbo++;
                    }
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        string nazwa = other.name;

        if (nazwa == "Turbo")
        {
            if (name == "Formula")
            {
                // Integer truncation: an odd 201 halves to 100.
                predkosc = (int)(predkosc * 0.5f);
            }
            else
            {
                iloscTurbo--;
            }
        }
    }

    /// <summary>
    /// Raises predkosc to 2.5 × staraPredkosc in steps of a tenth of that target, one step per
    /// physics step. It holds there while any turbo zone is overlapped, then lowers it by 1% of the
    /// excess per step. With base 150: target 375, step 37.5, so 150→187→224→…→372→409. The last
    /// step overshoots to 409, and the fall runs about 100 steps of 2.59.
    /// </summary>
    IEnumerator ZakonczTurbo()
    {
        float predkoscCel;
        // This local shadows the roznica field.
        float roznica;

        efektTurbo = true;
        predkoscCel = staraPredkosc * 2.5f;
        roznica = predkoscCel * 0.1f;

        while (predkosc < predkoscCel)
        {
            predkosc = (int)(predkosc + roznica);
            yield return new WaitForFixedUpdate();
        }

        roznica = (predkosc - staraPredkosc) * 0.01f;

        while (iloscTurbo > 0)
            yield return new WaitForEndOfFrame();

        // Clearing the flag before the fall lets a new turbo entry start a fresh coroutine; the
        // check inside the loop then ends this one, so only the new run drives predkosc.
        efektTurbo = false;

        while (predkosc > staraPredkosc)
        {
            if (efektTurbo) yield break;
            predkosc = (int)(predkosc - roznica);
            yield return new WaitForFixedUpdate();
        }
        // The loop can stop just below the base after truncated steps, so the value snaps back
        // exactly.
        predkosc = staraPredkosc;
    }

    void Update()
    {
        int i;

        for (i = 0; i < 4; i++)
        {
            // Every wheel gets the same torque, so all four drive.
            kolo[i].motorTorque = speed;

            if (kolo[i].isGrounded)
            {
                RaycastHit hit = new RaycastHit();
                // Casts a ray 5 units down from the wheel against maska; hit.transform stays null
                // on a miss.
                Physics.Raycast(kolo[i].transform.position, -kolo[i].transform.up, out hit, 5, maska);

                // Each wheel that reaches the surface costs 25 and each that leaves restores 25,
                // so four wheels on it give −100. The check runs only while grounded, so a wheel
                // that leaves the surface in the air keeps the penalty until it lands.
                if (!naMasce[i] && hit.transform)
                {
                    predkosc -= 25;
                    naMasce[i] = true;
                }
                else if (naMasce[i] && !hit.transform)
                {
                    predkosc += 25;
                    naMasce[i] = false;
                }
            }
        }

        // Speed steps toward zero by roznica each frame and snaps to zero inside ±15·roznica. With
        // roznica 3, 46 becomes 43 and then 0.
        if (speed != 0)
            if (speed > roznica * 15)
                speed -= roznica;
            else if (speed < -roznica * 15)
                speed += roznica;
            else
                speed = 0;
        // Front meshes keep the y angle Skret set and spin on z by rpm/10.
        for (i = 0; i < 2; i++)
            koloMesh[i].localRotation = Quaternion.Euler(0, koloMesh[i].localEulerAngles.y, koloMesh[i].localEulerAngles.z - kolo[i].rpm / 10);

        // i continues from 2. Rear meshes spin at half that rate, wrapped into 0–360.
        for (; i < 4; i++)
        {
            Vector3 rot = koloMesh[i].localEulerAngles;
            rot.z = Mathf.Repeat(koloMesh[i].localEulerAngles.z - kolo[i].rpm / 20, 360);
            koloMesh[i].localEulerAngles = rot;
        }

        // For example, 10 m/s shows 24 mph, or 38.64 rounded to 39 km\h.
        predkosciomierz.text = Mathf.Round(fizyka.velocity.magnitude * jednostkaMnoznik) + jednostka;
    }

    public void Predkosc()
    {
        // Assigns rather than adds, so holding throttle keeps speed at predkosc against the decay.
        if (!stop)
            speed = predkosc;
    }

    public void Hamulec()
    {
        if (stop) return;

        int powietrze = 0;
        int i;

        for (i = 0; i < 4; i++)
        {
            if (!kolo[i].isGrounded)
                powietrze++;
        }
        
        // With three or four wheels airborne it brakes the body directly; otherwise it applies
        // reverse torque.
        if (powietrze > 2)
            HamulecPowietrze();
        else
            speed = wsteczny;
    }

    public void Powrot()
    {
        // Centres the steering by 0.5 per call, never below 0.
        zakres -= 0.5f;
        if (zakres < 0) zakres = 0;
    }

    /// <summary>
    /// wartosc sets direction and strength. zakres grows by 0.75 per non-zero call up to
    /// maksymalnyZakret and shrinks by 0.5 on zero, so a maximum of 30 takes 40 calls to reach.
    /// Reversing direction keeps the built-up magnitude.
    /// </summary>
    public void Skret(float wartosc)
    {
        if (wartosc == 0) Powrot();
        else
        {
            zakres += 0.75f;
            if (zakres > maksymalnyZakret) zakres = maksymalnyZakret;
        }

        // Front meshes take the steer angle on y and keep their current z spin.
        koloMesh[0].localRotation = Quaternion.Euler(0, wartosc * zakres, koloMesh[0].localEulerAngles.z);
        koloMesh[1].localRotation = Quaternion.Euler(0, wartosc * zakres, koloMesh[1].localEulerAngles.z);

        // The Pickup's colliders steer at the full angle at once; other cars use the ramped angle.
        if (name != "Pickup")
        {
            kolo[0].steerAngle = wartosc * zakres;
            kolo[1].steerAngle = wartosc * zakres;
        }
        else
        {
            kolo[0].steerAngle = wartosc * maksymalnyZakret;
            kolo[1].steerAngle = wartosc * maksymalnyZakret;
        }
    }

    /// <summary>
    /// Moves world x and z velocity toward zero by hamulec and zeroes a component smaller than
    /// that; y stays, so falling continues. With hamulec 2, x of 5 becomes 3 and x of 1.5 becomes
    /// 0.
    /// </summary>
    public void HamulecPowietrze()
    {
        Vector3 wektorv = fizyka.velocity;

        if (0 < wektorv.x && wektorv.x - hamulec > 0)
        {
            Vector3 nowaPredkosc = fizyka.velocity;
            nowaPredkosc.x -= hamulec;
            fizyka.velocity = nowaPredkosc;
        } else if (0 > wektorv.x && wektorv.x + hamulec < 0) {
            Vector3 nowaPredkosc = fizyka.velocity;
            nowaPredkosc.x += hamulec;
            fizyka.velocity = nowaPredkosc;
        } else {
            Vector3 nowaPredkosc = fizyka.velocity;
            nowaPredkosc.x = 0;
            fizyka.velocity = nowaPredkosc;
        }

        if (0 < wektorv.z && wektorv.z - hamulec > 0)
        {
            Vector3 nowaPredkosc = fizyka.velocity;
            nowaPredkosc.z -= hamulec;
            fizyka.velocity = nowaPredkosc;
        } else {
            if (0 > wektorv.z && wektorv.z + hamulec < 0)
            {
                Vector3 nowaPredkosc = fizyka.velocity;
                nowaPredkosc.z += hamulec;
                fizyka.velocity = nowaPredkosc;
            } else {
                Vector3 nowaPredkosc = fizyka.velocity;
                nowaPredkosc.z = 0;
                fizyka.velocity = nowaPredkosc;
            }
        }

        // Clears motor torque so no drive builds up while airborne.
        speed = 0;
    }
}
