/*
 * In-game menu handlers: Start hides the second child's Text unless Panel.multi is "single".
 * Escape or a button passes the menu object to Kamera.Wyjdz on the MainCamera-tagged object.
 * Restart loads build-index scene 2, Wyjscie calls Kamera.MenuPowrot, and Enter/Exit colour a
 * label green or white.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public class MenuPodreczne : MonoBehaviour
{
	public MenuPodreczne()
	{
	}
	public virtual void Start()
	{
		if (Panel.multi != "single") this.transform.GetChild(1).GetComponent<Text>().enabled = false;
	}
	public virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) Wyjdz(this.gameObject);
	}
	public virtual void Wyjdz(GameObject obiekt)
	{
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Kamera>().Wyjdz(obiekt);
	}
	public virtual void Restart()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(2);
	}
	public virtual void Wyjscie()
	{
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Kamera>().MenuPowrot();
	}
	public virtual void Enter(Text tekst)
	{
		tekst.color = new Color32(0, 225, 0, 255);
	}
	public virtual void Exit(Text tekst)
	{
		tekst.color = new Color32(255, 255, 255, 255);
	}
	public virtual void Main()
	{
	}
}
