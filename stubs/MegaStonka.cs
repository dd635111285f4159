// Stand-in for the ad service on the object tagged "MegaStonka": it receives the game's messages and shows nothing.
using System.Collections.Generic;
using UnityEngine;

public class MegaStonka : MonoBehaviour
{
    /// <summary>The messages received, oldest first.</summary>
    public List<string> otrzymane = new List<string>();

    void Reklama() => otrzymane.Add("Reklama");
    void RozpoczetoPrace() => otrzymane.Add("RozpoczetoPrace");
    void ZakonczPrace() => otrzymane.Add("ZakonczPrace");
}
