using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// WheelCollider car. On a remote player's car in multiplayer, only the visuals survive Start; the
/// Rigidbody and this script are destroyed.
/// </summary>
[System.Serializable]
public class Fizyka : MonoBehaviour
{
    public int predkosc;
    public float zakres;
    public float hamulec;
    public LayerMask maska;
    public Text predkosciomierz;

    [HideInInspector]
    public Rigidbody fizyka;
    [HideInInspector]
    public bool isLocalPlayer;

    [HideInInspector]
    public Kamera kamera;
    [HideInInspector]
    public WheelCollider[] kolo;
    [HideInInspector]
    public Transform[] koloMesh;
    [HideInInspector]
    public float speed;

    private bool efektTurbo;
    private int iloscTurbo;
    private string jednostka;
    /// <summary>
    /// Converts velocity magnitude to displayed units: 2.4 for mph, 2.4 * 1.61 = 3.864 for km/h. A
    /// Pickup doubles either value.
    /// </summary>
    private float jednostkaMnoznik = 2.4f;
    private float roznica;
    /// <summary>
    /// Per wheel: whether ground on the maska layers is currently under it, so its 25-point speed
    /// penalty is applied and refunded once.
    /// </summary>
    private bool[] spr = new bool[4];
    private int staraPredkosc;
    private bool stop;
    private int wsteczny;
    private int maksymalnyZakret;
    private int liczbaGotowosc;

    void Start()
    {
        float wartoscKV = -9.81f;

        predkosciomierz = GameObject.Find("Canvas").transform.GetChild(0).Find("Predkosc").GetComponent<Text>();

        int wKV;
        Vector3 wKS;
        int wM;
        int wOM;
        float wmcZ;
        float wmcX;
        float wmcY = 0;

        if (name == "Formula")
        {
            wKV = -18;
            wKS = Vector3.zero;
            wM = 60;
            wOM = 40;
            wmcZ = 1;
            wmcX = 0.75f;
        }
        else
        {
            // These first values are overwritten below. A non-Formula car ends with gravity -9
            // (the int cast truncates -9.81), mass 200, wheel mass 40, and predkosc 150.
            wKV = -30;
            wKS = new Vector3(0, -0.25f, 0);
            wM = 100;
            wOM = 20;

            wmcY = 0.3f;
            wmcZ = 0.5f;
            wmcX = 0.75f;

            predkosc = 150;
            wKV = (int)wartoscKV;
            wKS = new Vector3(0, 0, 0);
            wM = 200;
            wOM = 40;

            wmcY = 0.3f;
            wmcZ = 0.5f;
            wmcX = 0.75f;
        }

        // Physics.gravity is global and affects every body in the scene.
        Physics.gravity = new Vector3(0, wKV, 0);

        fizyka = this.GetComponent<Rigidbody>();
        fizyka.mass = wM;
        fizyka.centerOfMass = wKS;
        staraPredkosc = predkosc;

        bool wirtual = false;

        // Any mode other than "single" is treated as multiplayer.
        if (Panel.multi != "single") wirtual = true;

        kamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Kamera>();

        // The camera follows only the car this client controls.
        if (!wirtual || isLocalPlayer)
            kamera.gracz = transform;

        if (kamera)
        {
            // The third character of the saved options selects the control scheme, 0-4. It must be
            // a digit or int.Parse throws.
            if (PlayerPrefs.HasKey("Opcje")) kamera.sterowanie = int.Parse(PlayerPrefs.GetString("Opcje").Substring(2, 1));

            // Only the input component matching the scheme is kept; remote cars lose all of them.
            // On-screen pedals stay for schemes 1 and 4; arrows stay only for 4.
            if (kamera.sterowanie != 0 || wirtual && !isLocalPlayer) Destroy(GetComponent<Joystick>());
            if (kamera.sterowanie != 1 || wirtual && !isLocalPlayer) Destroy(GetComponent<Virtual>());
            if (kamera.sterowanie != 2 || wirtual && !isLocalPlayer) Destroy(GetComponent<VirtualScreen>());
            if (kamera.sterowanie != 3 || wirtual && !isLocalPlayer) Destroy(GetComponent<Accelerometer>());
            if (kamera.sterowanie != 4 || wirtual && !isLocalPlayer)
            {
                Destroy(GetComponent<VirtualArrows>());
                if (!wirtual || isLocalPlayer)
                {
                    Destroy(GameObject.Find("Canvas/Interfejs/Strzalki"));
                    if (kamera.sterowanie != 1) Destroy(GameObject.Find("Canvas/Interfejs/Pedaly"));
                }
            }
        }

        if (Application.systemLanguage == SystemLanguage.English)
            jednostka = " mph";
        else
        {
            jednostka = " km\\h";
            jednostkaMnoznik *= 1.61f;
        }

        // Reverse drive equals full forward drive, negated. roznica is the per-frame coast loss:
        // with predkosc 150 it is 3, and drive snaps to 0 below 45.
        wsteczny = (int)(predkosc * -1f);
        roznica = predkosc * 1f / 50;
        // The inspector value of zakres becomes the maximum steer angle. zakres is then reused as
        // the current, ramped angle starting from 0.
        maksymalnyZakret = (int)zakres;
        zakres = 0;

        kolo = new WheelCollider[4];
        koloMesh = new Transform[4];
        int po;

        if (!wirtual || isLocalPlayer)
        {
            for (po = 0; po < 4; po++)
            {
                // Child 0 holds the wheel meshes at indices 1-4; child 2 holds the collider
                // holders. Indices 0 and 1 are the steered front wheels.
                koloMesh[po] = this.transform.GetChild(0).GetChild(po + 1);
                kolo[po] = this.transform.GetChild(2).GetChild(po).gameObject.AddComponent<WheelCollider>();

                kolo[po].mass = wOM;
                kolo[po].radius = 1.45f + wmcY;
                kolo[po].suspensionDistance = 0.2f;
                kolo[po].wheelDampingRate = 2;

                int silaSprezyny = 1000;
                // JointSpring and WheelFrictionCurve are structs: each must be copied, edited and
                // assigned back, or the change is lost.
                JointSpring sprezyna1 = kolo[po].suspensionSpring;
                sprezyna1.spring = silaSprezyny;
                kolo[po].suspensionSpring = sprezyna1;

                int tlumienie = 2;
                JointSpring sprezyna2 = kolo[po].suspensionSpring;
                sprezyna2.damper = tlumienie;
                kolo[po].suspensionSpring = sprezyna2;

                float pozycjaDocelowa = 0.5f;
                JointSpring sprezyna3 = kolo[po].suspensionSpring;
                sprezyna3.targetPosition = pozycjaDocelowa;
                kolo[po].suspensionSpring = sprezyna3;

                // Friction values scale with wmcZ; stiffness is wmcX.
                float przodEkstremumPoslizg = 2 * wmcZ;
                WheelFrictionCurve przod1 = kolo[po].forwardFriction;
                przod1.extremumSlip = przodEkstremumPoslizg;
                kolo[po].forwardFriction = przod1;

                float przodEkstremumWartosc = 10 * wmcZ;
                WheelFrictionCurve przod2 = kolo[po].forwardFriction;
                przod2.extremumValue = przodEkstremumWartosc;
                kolo[po].forwardFriction = przod2;

                float przodAsymptotaPoslizg = 8 * wmcZ;
                WheelFrictionCurve przod3 = kolo[po].forwardFriction;
                przod3.asymptoteSlip = przodAsymptotaPoslizg;
                kolo[po].forwardFriction = przod3;

                float przodAsymptotaWartosc = 5 * wmcZ;
                WheelFrictionCurve przod4 = kolo[po].forwardFriction;
                przod4.asymptoteValue = przodAsymptotaWartosc;
                kolo[po].forwardFriction = przod4;

                float przodSztywnosc = wmcX;
                WheelFrictionCurve przod5 = kolo[po].forwardFriction;
                przod5.stiffness = przodSztywnosc;
                kolo[po].forwardFriction = przod5;

                float bokEkstremumPoslizg = 2 * wmcZ;
                WheelFrictionCurve bok1 = kolo[po].sidewaysFriction;
                bok1.extremumSlip = bokEkstremumPoslizg;
                kolo[po].sidewaysFriction = bok1;

                float bokEkstremumWartosc = 10 * wmcZ;
                WheelFrictionCurve bok2 = kolo[po].sidewaysFriction;
                bok2.extremumValue = bokEkstremumWartosc;
                kolo[po].sidewaysFriction = bok2;

                float bokAsymptotaPoslizg = 5 * wmcZ;
                WheelFrictionCurve bok3 = kolo[po].sidewaysFriction;
                bok3.asymptoteSlip = bokAsymptotaPoslizg;
                kolo[po].sidewaysFriction = bok3;

                float bokAsymptotaWartosc = 6 * wmcZ;
                WheelFrictionCurve bok4 = kolo[po].sidewaysFriction;
                bok4.asymptoteValue = bokAsymptotaWartosc;
                kolo[po].sidewaysFriction = bok4;

                float bokSztywnosc = wmcX;
                WheelFrictionCurve bok5 = kolo[po].sidewaysFriction;
                bok5.stiffness = bokSztywnosc;
                kolo[po].sidewaysFriction = bok5;
            }
        }

        bool mulCzas = false;

        // A second options character of "1" switches materials to Mobile/Diffuse.
        if (PlayerPrefs.HasKey("Opcje") && PlayerPrefs.GetString("Opcje").Substring(1, 1) == "1") mulCzas = true;

        if (!wirtual || (wirtual && isLocalPlayer))
        {
            string sciezka = "";

            // In the editor the paint file is read relative to the working directory.
            if (!Application.isEditor) sciezka = Application.persistentDataPath + "/";

            int zaw = 0;
            // The Pickup reads Malowanie1.png, other cars read Malowanie0.png.
            if (name == "Pickup")
            {
                zaw = 1;
                jednostkaMnoznik *= 2;
            }

            Component[] gfs = GetComponentsInChildren(typeof(MeshRenderer));
            Texture2D text = new Texture2D(1, 1);
            // LoadImage resizes the 1x1 placeholder to the file's size. ReadAllBytes throws if the
            // file is absent.
            text.LoadImage(System.IO.File.ReadAllBytes(sciezka + "Malowanie" + zaw + ".png"));

            int j;
            for (j = 0; j < gfs.Length; j++)
            {
                gfs[j].GetComponent<Renderer>().material.mainTexture = text;
                if (mulCzas)
                    gfs[j].GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Diffuse");
            }
        }
        else if (wirtual && !isLocalPlayer)
        {
            if (mulCzas)
                transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Diffuse");
        }

        if (wirtual && !isLocalPlayer)
        {
            Destroy(fizyka);
            Destroy(this);
        }
    }

    /// <summary>
    /// Bramka is a checkpoint gate and lifts a slow zone. Slow blocks gas and brake until the next
    /// gate.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        string nazwa = other.name;

        if (nazwa == "Bramka")
        {
            kamera.PunktyKontrolne(other.transform.parent);
            if (stop) stop = false;
        } else {
            if (nazwa == "Slow")
                stop = true;
            else
            {
                if (nazwa == "Turbo")
                {
                    // The Formula doubles top drive while inside a turbo zone and halves it again
                    // on exit.
                    if (name == "Formula")
                    {
                        predkosc *= 2;
                    }
                    else
                    {
                        // Only one ramp runs at a time; iloscTurbo counts the turbo zones
                        // currently overlapped.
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
                predkosc = (int)(predkosc * 0.5f);
            }
            else
            {
                iloscTurbo--;
            }
        }
    }

    /// <summary>
    /// Ramps predkosc up to 2.5x the Start value, holds it while inside any turbo zone, then eases
    /// it back. With 150: the target is 375, in steps of 37.5 per physics step.
    /// </summary>
    IEnumerator ZakonczTurbo()
    {
        float predkoscCel;
        float roznica;

        efektTurbo = true;
        predkoscCel = staraPredkosc * 2.5f;
        roznica = predkoscCel * 0.1f;

        while (predkosc < predkoscCel)
        {
            predkosc = (int)(predkosc + roznica);
            yield return new WaitForFixedUpdate();
        }

        // The decay step is 1% of the excess per physics step.
        roznica = (predkosc - staraPredkosc) * 0.01f;

        while (iloscTurbo > 0)
            yield return new WaitForEndOfFrame();

        efektTurbo = false;

        while (predkosc > staraPredkosc)
        {
            // A new turbo started during the decay takes over predkosc, so this one quits.
            if (efektTurbo) yield break;
            predkosc = (int)(predkosc - roznica);
            yield return new WaitForFixedUpdate();
        }
        predkosc = staraPredkosc;
    }

    /// <summary>
    /// Drive is pushed to all wheels every frame. Grounded wheels raycast 5 units down against
    /// maska: entering that ground cuts predkosc by 25 per wheel, and leaving refunds it.
    /// </summary>
    void Update()
    {
        int i;

        for (i = 0; i < 4; i++)
        {
            kolo[i].motorTorque = speed;

            if (kolo[i].isGrounded)
            {
                RaycastHit hit = new RaycastHit();
                Physics.Raycast(kolo[i].transform.position, -kolo[i].transform.up, out hit, 5, maska);

                if (!spr[i] && hit.transform)
                {
                    predkosc -= 25;
                    spr[i] = true;
                }
                else if (spr[i] && !hit.transform)
                {
                    predkosc += 25;
                    spr[i] = false;
                }
            }
        }

        // Coasting moves drive toward zero by roznica each frame, snapping to 0 inside 15 steps.
        if (speed != 0)
            if (speed > roznica * 15)
                speed -= roznica;
            else if (speed < -roznica * 15)
                speed += roznica;
            else
                speed = 0;
        // Front wheels keep their steer yaw while spinning. Rear wheels spin at half rate, wrapped
        // to 0-360.
        for (i = 0; i < 2; i++)
            koloMesh[i].localRotation = Quaternion.Euler(0, koloMesh[i].localEulerAngles.y, koloMesh[i].localEulerAngles.z - kolo[i].rpm / 10);

        for (; i < 4; i++)
        {
            float wartosc = Mathf.Repeat(koloMesh[i].localEulerAngles.z - kolo[i].rpm / 20, 360);
            Vector3 rot = koloMesh[i].localEulerAngles;
            rot.z = wartosc;
            koloMesh[i].localEulerAngles = rot;
        }

        predkosciomierz.text = Mathf.Round(fizyka.velocity.magnitude * jednostkaMnoznik) + jednostka;
    }

    /// <summary>
    /// Gas jumps straight to full drive; Update's decay provides the slowdown.
    /// </summary>
    public void Predkosc()
    {
        if (!stop)
            speed = predkosc;
    }

    /// <summary>
    /// With more than two wheels airborne, braking damps velocity instead of reversing.
    /// </summary>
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
        
        if (powietrze > 2)
            HamulecPowietrze();
        else
            speed = wsteczny;
    }

    public void Powrot()
    {
        zakres -= 0.5f;
        if (zakres < 0) zakres = 0;
    }

    /// <summary>
    /// Nonzero input ramps zakres up by 0.75 per call to the maximum; zero input lets it fall by
    /// 0.5 per call. Meshes show the ramped angle.
    /// </summary>
    public void Skret(float wartosc)
    {
        if (wartosc == 0) Powrot();
        else
        {
            zakres += 0.75f;
            if (zakres > maksymalnyZakret) zakres = maksymalnyZakret;
        }

        kolo[0].steerAngle = wartosc * maksymalnyZakret;
        kolo[1].steerAngle = wartosc * maksymalnyZakret;
        koloMesh[0].localRotation = Quaternion.Euler(0, wartosc * zakres, koloMesh[0].localEulerAngles.z);
        koloMesh[1].localRotation = Quaternion.Euler(0, wartosc * zakres, koloMesh[1].localEulerAngles.z);

        // The Pickup's colliders steer at the full angle at once; other cars use the ramped angle.
        // This overrides the assignment above.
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
    /// Moves horizontal x and z velocity toward zero by hamulec per call, snapping to 0 rather than
    /// crossing it. Vertical velocity is untouched, and drive is cleared.
    /// </summary>
    public void HamulecPowietrze()
    {
        Vector3 wektorv = fizyka.velocity;

        if (0 < wektorv.x && wektorv.x - hamulec > 0)
        {
            float nowaWartosc = fizyka.velocity.x - hamulec;
            Vector3 nowaPredkosc = fizyka.velocity;
            nowaPredkosc.x = nowaWartosc;
            fizyka.velocity = nowaPredkosc;
        } else if (0 > wektorv.x && wektorv.x + hamulec < 0) {
            float nowaWartosc = fizyka.velocity.x + hamulec;
            Vector3 nowaPredkosc = fizyka.velocity;
            nowaPredkosc.x = nowaWartosc;
            fizyka.velocity = nowaPredkosc;
        } else {
            int zero = 0;
            Vector3 nowaPredkosc = fizyka.velocity;
            nowaPredkosc.x = zero;
            fizyka.velocity = nowaPredkosc;
        }

        if (0 < wektorv.z && wektorv.z - hamulec > 0)
        {
            float nowaWartosc = fizyka.velocity.z - hamulec;
            Vector3 nowaPredkosc = fizyka.velocity;
            nowaPredkosc.z = nowaWartosc;
            fizyka.velocity = nowaPredkosc;
        } else {
            if (0 > wektorv.z && wektorv.z + hamulec < 0)
            {
                float nowaWartosc = fizyka.velocity.z + hamulec;
                Vector3 nowaPredkosc = fizyka.velocity;
                nowaPredkosc.z = nowaWartosc;
                fizyka.velocity = nowaPredkosc;
            } else {
                int zero = 0;
                Vector3 nowaPredkosc = fizyka.velocity;
                nowaPredkosc.z = zero;
                fizyka.velocity = nowaPredkosc;
            }
        }

        speed = 0;
    }
}
