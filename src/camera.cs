/*
 * Keeps the camera 5 units behind the player on Z, at a fixed height of 12.
 */
using UnityEngine;

public class camera : MonoBehaviour {
    
    public GameObject player;

	void Start () {
	}

	void Update () {
        // смещение камеры вслед за игроком
        Vector3 plPos = player.transform.position;
        plPos.z -= 5f;
        plPos.y = 12;
        
        transform.position = plPos;
	}
}
