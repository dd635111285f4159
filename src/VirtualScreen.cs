/*
 * Maps touches to Fizyka calls each frame: the first touch in the bottom 40% of the viewport
 * brakes, other touches steer left of 0.4 or right of 0.6, and with no brake touch the car
 * accelerates.
 */
using UnityEngine;

[System.Serializable]
public class VirtualScreen : MonoBehaviour {

	private Fizyka fizyka;
	private float obrot;
	
	public virtual void Start () {
		fizyka = this.GetComponent<Fizyka>();
	}

	public virtual void Update () {
		int palec = Input.touchCount;
		bool skret = false;
		bool hamulec = false;
		Vector3 pozycja;
		for(int i=0;i<palec;i++) {
			pozycja = Camera.main.ScreenToViewportPoint(Input.GetTouch(i).position);
			if(!hamulec && pozycja.y < 0.4f) {
				fizyka.Hamulec();
				hamulec = true;
			} else if(pozycja.x < 0.4f) {
				// Only a zero value jumps to ±0.6, so reversing direction while held keeps
				// counting from the current lock.
				if(obrot == 0) {
					obrot = -0.6f;
				} else {
					obrot -= Time.deltaTime * 0.25f;
				}
				skret = true;
				if(obrot < -1) obrot = -1;
			} else if(pozycja.x > 0.6f) {
				if(obrot == 0) {
					obrot = 0.6f;
				} else {
					obrot += Time.deltaTime * 0.25f;
				}
				skret = true;
				if(obrot > 1) obrot = 1;
			}
		}
		if(!skret) obrot = 0;
		fizyka.Skret(obrot);
		if(!hamulec) fizyka.Predkosc();
		else fizyka.Hamulec();
	}

}
