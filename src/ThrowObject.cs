using UnityEngine;

public class ThrowObject : MonoBehaviour
{
    public float firingAngle;
}
