using UnityEngine;

/// <summary>
/// Formula's wheel: counts the colliders it touches, so the wheel is driven only on the ground.
/// </summary>
[System.Serializable]
public class Kolo : MonoBehaviour
{
    [HideInInspector]
    public int ilosc;

    void OnCollisionEnter(Collision kolizja)
    {
        ilosc++;
    }

    void OnCollisionExit(Collision kolizja)
    {
        ilosc--;
    }
}
