/*
 * Runs one floor tile of a level built by the CubeSpawner object. When the player leaves a type 1
 * tile, the tile records the player's direction, lowers the spawner's tile count and starts
 * falling. When the player leaves a type 2 tile, it only becomes type 1. A falling tile tilts
 * toward the recorded direction until it drops below deadZone and is destroyed. Standing on a type
 * 4 tile after the count reaches zero builds a new random level.
 */
using System;
using UnityEngine;
public class tile : MonoBehaviour
{
	public int myTask;
	public int tileType;
	public int fallDir;
	public Texture[] textures;
	public int currentTexture;
	public GameObject otherGameObject;
	private Player player;
	public GameObject spawnObject;
	public spawnCube spawncube;

	float deadZone = -30;
	// determine rotation
	float rotSpeed = .01f;

	// Use this for initialization
	void Start ()
	{
		myTask = 0;
		spawnObject = GameObject.Find("CubeSpawner");
	}

	// start task vanish
	void OnCollisionExit(Collision col) {
		if (col.gameObject.name == "Player") {
			// task falls
			if (tileType == 1) {
				myTask = 1;
			
				otherGameObject = GameObject.Find("Player");
				
				if (otherGameObject) {
					player = otherGameObject.GetComponent<Player>();
					fallDir = player.direction;
					spawnObject.GetComponent<spawnCube>().numTiles --;
				}
			}
			// task collapse
			if (tileType == 2) {
				// This runs after the type 1 check, so a tile changed here falls only when the
				// player leaves it again.
				tileType = 1;
				GetComponent<Renderer>().material.mainTexture = textures[1];
			}
		}
	}

	void OnCollisionStay(Collision col) {
		// task next level
		if (col.gameObject.name == "Player" && tileType == 4) {
			Player playerOnGoal = col.gameObject.GetComponent<Player>();
			// The player must not be rotating, and every counted tile must already have fallen.
			if (!playerOnGoal.isRotate && spawnObject.GetComponent<spawnCube>().numTiles == 0) {
				spawncube = spawnObject.GetComponent<spawnCube>();
				spawncube.createLevel((int)(UnityEngine.Random.value*9));
			}
		}
	}

	void MakeFall() {
		myTask = 2;
		// Removing all constraints lets physics drop the tile.
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
	}
	
	void Update ()
	{
		if (myTask == 1) {
			// This is queued again each frame while myTask stays 1, until MakeFall sets it to 2.
			Invoke( "MakeFall", 0.1f );
		}

		if (myTask == 2) {
			Quaternion rotAmount = transform.rotation;
			
			switch (fallDir) {
				// top
			case 0:
				rotAmount.x -= rotSpeed;
				break;
				// bottom
			case 1:
				rotAmount.x += rotSpeed;
				break;
				// right
			case 2:
				rotAmount.z -= rotSpeed;
				break;
				// left
			case 3:
				rotAmount.z += rotSpeed;
				break;
			}
			// set rotation
			transform.rotation = rotAmount;
			
			Vector3 pos = transform.position;
			if (pos.y <= deadZone) {
				Destroy(gameObject);
			}
		}
	}
}
