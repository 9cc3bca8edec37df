/*
 * On the first enable, hides the reference object and spawns an active copy under the same name
 * and parent; later enables do nothing while that copy exists.
 */
using UnityEngine;

public class InstantiateOnEnable : MonoBehaviour
{

    public GameObject reference;
    private GameObject created;


    void OnEnable()
    {
        if (reference != null && created == null)
        {
            reference.SetActive(false);
            created = Instantiate(reference, reference.transform.position, reference.transform.rotation, reference.transform.parent);
            created.name = reference.name;
            created.SetActive(true);
        }
    }
}
