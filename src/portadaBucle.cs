/*
 * Scrolls its object left by 0.01 units every physics step and jumps it 43.2 units right once x
 * drops below -30, looping it.
 */
using UnityEngine;

public class portadaBucle : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	void FixedUpdate () {
		if (this.gameObject.transform.position.x < -30) {
			this.gameObject.transform.position = new Vector3 (this.gameObject.transform.position.x + 43.2f, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
		}

		this.gameObject.transform.position = new Vector3 (this.gameObject.transform.position.x - 0.01f, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
	}
}
