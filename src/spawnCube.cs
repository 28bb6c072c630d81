using UnityEngine;

/// <summary>
/// Builds a level: its rows from z = 0 up, split by commas, one character a cell, '.' for no tile
/// or the tileType (0 start, 1 falls, 2 weakens then falls, 4 goal).
/// </summary>
public class spawnCube : MonoBehaviour {

	public int numTiles;

	static string[] levels = {
		"0124,..1", "01114", "011,..1,411", "024", "02114",
		"0.4,111", "0,1,2,4", "0111,...1,4111", "120,..4", "01,21,4",
	};

	void Start() {
		createLevel(0);
	}

	public void createLevel(int index) {
		foreach (tile old in FindObjectsOfType<tile>()) {
			Destroy(old.gameObject);
		}
		numTiles = 0;
		string[] rows = levels[index].Split(',');
		for (int z = 0; z < rows.Length; z++) {
			for (int x = 0; x < rows[z].Length; x++) {
				if (rows[z][x] == '.') {
					continue;
				}
				GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
				cube.name = "Tile" + x + "," + z;
				cube.transform.position = new Vector3(x, -1, z);
				cube.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
				tile t = cube.AddComponent<tile>();
				t.tileType = rows[z][x] - '0';
				t.textures = new Texture[] { new Texture(), new Texture() };
				if (t.tileType == 1 || t.tileType == 2) {
					numTiles++;
				}
				if (t.tileType == 0) {
					Transform player = GameObject.Find("Player").transform;
					player.position = new Vector3(x, 0, z);
					player.rotation = Quaternion.identity;
				}
			}
		}
	}
}
