using UnityEngine;


/*adicionando classe para controlar os elements que vão desligar quando o personagem sair do mapa*/

public class StreetWeatherElement : MonoBehaviour {
    public GameObject obj;
    static float disToShow = 30;

    private void Update()
    {
        bool sh = false;
        if (StageMotherSystem.CityMode) {
            float pz = transform.position.z - StageMotherSystem.GetCurrentCenter().z;
            sh = (pz < disToShow && pz > -disToShow);
        }
        obj.SetActive(sh);
    }
}
