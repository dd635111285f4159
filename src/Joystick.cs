/*
 * Gamepad input for Fizyka: physics steps send throttle, brake and stick steering, and frame
 * updates handle checkpoint return and pause.
 */
using UnityEngine;

[System.Serializable]
public class Joystick : MonoBehaviour
{
    private Fizyka fizyka;

    void Start()
    {
        fizyka = GetComponent<Fizyka>();
    }

    void FixedUpdate()
    {
        if (Input.GetButton("A")) fizyka.Predkosc();
        if (Input.GetButton("X")) fizyka.Hamulec();
        fizyka.Skret(Input.GetAxis("LewyX"));
    }

    void Update()
    {
        if (Input.GetButtonDown("Y")) fizyka.kamera.PowrotCheckpoint();
        if (Input.GetButtonDown("Start")) fizyka.kamera.Pauza();
    }
}
