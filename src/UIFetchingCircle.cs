using UnityEngine;

public class UIFetchingCircle : MonoBehaviour {
	private const float rotationSpeed = 100.0F;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Turns clockwise at 100 degrees per second, independent of frame rate.
		float rotation = this.transform.eulerAngles.z - Time.deltaTime * rotationSpeed; 
		this.transform.eulerAngles = new Vector3 (0, 0, rotation);
	}
	
	void OnEnable()
	{
		// Every time it is shown the spinner starts from an angle of zero.
		this.transform.eulerAngles = Vector3.zero;
	}
}
