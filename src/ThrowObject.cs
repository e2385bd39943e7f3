using System.Collections;
using UnityEngine;

//throws its object on an arc, at firingAngle degrees, to DataStorage.throwObjectTarget
public class ThrowObject : MonoBehaviour
{
    public float firingAngle;
    const float gravity = 9.8f;

    IEnumerator Start()
    {
        Vector3 target = DataStorage.throwObjectTarget.transform.position;
        float distance = Vector3.Distance(transform.position, target);

        //speed that lands the object on the target at this angle
        float speed = Mathf.Sqrt(distance * gravity / Mathf.Sin(2f * firingAngle * Mathf.Deg2Rad));
        float forwardSpeed = speed * Mathf.Cos(firingAngle * Mathf.Deg2Rad);
        float upSpeed = speed * Mathf.Sin(firingAngle * Mathf.Deg2Rad);
        float flightDuration = distance / forwardSpeed;

        transform.rotation = Quaternion.LookRotation(target - transform.position);

        float elapsed = 0f;
        while (elapsed < flightDuration)
        {
            transform.Translate(0f, (upSpeed - gravity * elapsed) * Time.deltaTime, forwardSpeed * Time.deltaTime);
            elapsed += Time.deltaTime;
            yield return null;
        }
    }
}
