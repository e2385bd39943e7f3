/*
 * Moves objectToUse from pointA toward pointB at moveSpeed units per second and jumps it back to
 * pointA on arrival, so the motion repeats. Setting startMovement starts it on the next Update,
 * where StartMovement captures the start time, start position and journey length used by the
 * interpolation.
 */
using UnityEngine;

public class MoveTrailToTarget : MonoBehaviour {

    public bool startMovement;
    public bool isMoving;
    public float moveSpeed;
    public GameObject pointA;
    public GameObject pointB;
    public Vector3 tempPos;
    /// <summary>
    /// Both values are captured in StartMovement. journeyLength uses the positions of the two
    /// points at that moment.
    /// </summary>
    float startTime;
    float journeyLength;

    float distCovered;
    float fracJourney;

    public Transform objectToUse;

	public float distanceLeft;

	// Update is called once per frame
	void Update () {

        if (startMovement)
        {
            StartMovement();
        }

        if (isMoving)
        {
            // Fraction of the leg done equals elapsed time times speed over length. For example,
            // length 10 and speed 5 give 0.5 after 1 s, so the object is halfway.
            distCovered = (Time.time - startTime) * moveSpeed;
            fracJourney = distCovered / journeyLength;
            objectToUse.position = Vector3.Lerp(tempPos, pointB.transform.position, fracJourney);

			// This holds the full span from the leg's start to pointB, not the gap still to cover.
			distanceLeft = Vector3.Distance (tempPos, pointB.transform.position);

			// Vector3.Lerp clamps fractions above 1 to pointB exactly, so this zero check is met
			// and the leg restarts from pointA.
			if (Vector3.Distance (objectToUse.position, pointB.transform.position) == 0) {
				tempPos = pointA.transform.position;
				startTime = Time.time;
			}
        }
	}

    void StartMovement()
    {
        startMovement = false;
        startTime = Time.time;
        tempPos = pointA.transform.position;
        journeyLength = Vector3.Distance(pointA.transform.position, pointB.transform.position);
        isMoving = true;
    }
}
