using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Four-zone touch scheme: the bottom 40% of the screen holds left, right, brake and accelerate
/// zones.
/// </summary>
[System.Serializable]
public class VirtualArrows : MonoBehaviour {

	private Fizyka fizyka;
	private float obrot;
	   
	public virtual void Start () {
		fizyka = this.GetComponent<Fizyka>();
	}

	public virtual void Update () {
		int palec = Input.touchCount;
		bool skret = false;
		Vector3 pozycja;
		for(int i=0;i<palec;i++) {
			pozycja = Camera.main.ScreenToViewportPoint(Input.GetTouch(i).position);
			if(pozycja.y <= 0.4f) {
				if(pozycja.x < 0.22f) {
					// A fresh press, or the frame's first steering touch after steering the other
					// way, jumps straight to 0.6 lock, then grows by 0.25 per second up to the
					// limit of 1.
					if(obrot == 0 || !skret && obrot > 0) {
						obrot = -0.6f;
					} else {
						obrot -= Time.deltaTime * 0.25f;
					}
					skret = true;
					if(obrot < -1) obrot = -1;
				} else if(pozycja.x > 0.22f && pozycja.x < 0.44f) {
					if(obrot == 0 || !skret && obrot < 0) {
						obrot = 0.6f;
					} else {
						obrot += Time.deltaTime * 0.25f;
					}
					skret = true;
					if(obrot > 1) obrot = 1;
				} else if(pozycja.x > 0.9f){
					fizyka.Predkosc();
				} else if(pozycja.x < 0.9f && pozycja.x > 0.7f) {
					fizyka.Hamulec();
				}
			}
		}
		// Steering resets to zero whenever no touch is in a steering zone in this frame.
		if(!skret) obrot = 0;
		fizyka.Skret(obrot);
		
	}

}
