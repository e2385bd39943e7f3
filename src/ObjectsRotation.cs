using UnityEngine;

public class ObjectsRotation : MonoBehaviour {

    public float x, y, z;

	// Update is called once per frame
	void Update () {

        // The angles are applied every frame, not every second, so the spin speed follows the
        // frame rate.
        transform.Rotate(x, y, z);
	}
}
