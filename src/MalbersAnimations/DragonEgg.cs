using UnityEngine;

namespace MalbersAnimations
{
    //the egg of a new dragon: it holds the dragon until the egg may hatch
    public class DragonEgg : MonoBehaviour
    {
        public GameObject Dragon;

        void Update()
        {
            if (Dragon == null)
            {
                return;
            }

            if (DataStorage.stopEggHatch)
            {
                Dragon.SetActive(false);
            }
            else
            {
                //hatch: the dragon shows, the egg goes and the dragon gets its name
                Debug.Log("EGG HATCHED");
                Dragon.SetActive(true);
                Dragon = null;
                MainSceneUI.displayNameDragonPanel = true;
                Destroy(gameObject);
            }
        }
    }
}
