using UnityEngine;

/// <summary>
/// Removes this object once, a set number of seconds after it starts.
/// </summary>
public class DestroyFoodTimer : MonoBehaviour
{
    public float timetToDissapear;
    // Start is called before the first frame update
    void Start()
    {
        // Runs a single time, timetToDissapear seconds after Start.
        Invoke(nameof(DestroyFood), timetToDissapear);
    }
    void DestroyFood()
    {
        Destroy(gameObject);
    }
}
