/*
 * Holds integer material index lists, one per dragon type.
 */
using UnityEngine;

public class DragonMaterialID : MonoBehaviour
{
    public int[] tigerDragonMatID;
    public int[] mouseDragonMatID;
    public int[] seaDragonMatID;
}
