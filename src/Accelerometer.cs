using UnityEngine;

/// <summary>
/// Tilt scheme: the car steers with the device's tilt. There are no on-screen pedals, so a touch
/// brakes and otherwise the car accelerates.
/// </summary>
[System.Serializable]
public class Accelerometer : MonoBehaviour
{
    private Fizyka fizyka;

    void Start()
    {
        fizyka = GetComponent<Fizyka>();
    }

    void Update()
    {
        fizyka.Skret(Mathf.Clamp(Input.acceleration.x, -1, 1));
        if (Input.touchCount > 0) fizyka.Hamulec();
        else fizyka.Predkosc();
    }
}
