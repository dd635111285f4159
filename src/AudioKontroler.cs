using UnityEngine;

/// <summary>
/// The music on the object tagged "Audio".
/// </summary>
[System.Serializable]
public class AudioKontroler : MonoBehaviour
{
    public virtual void Wylacz()
    {
        GetComponent<AudioSource>().Stop();
    }
}
