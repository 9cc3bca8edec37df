using UnityEngine;

public class TeleportCube : MonoBehaviour {

    // Start is called before the first frame update
    void Start() {

    }

    private void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform == MainCore.GetCharacterTransform() && ActorPlayerStub.playerIsAvailable) {
            gameObject.SetActive(false);
        }
    }
}
