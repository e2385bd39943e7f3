using UnityEngine;

//translations of the loader texts
public class Loader_Trans : MonoBehaviour
{
}
