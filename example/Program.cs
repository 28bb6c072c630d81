using UnityEngine;

/// <summary>
/// Does the host's part: builds the scene, then holds an arrow for one frame a letter (R, L, U, D)
/// and steps on until the roll and any fall are done.
/// </summary>
public static class Scene {

	public static spawnCube Build() {
		Host.Reset();
		spawnCube spawner = new GameObject("CubeSpawner").AddComponent<spawnCube>();
		GameObject player = GameObject.CreatePrimitive(PrimitiveType.Cube);
		player.name = "Player";
		player.AddComponent<Rigidbody>();
		player.AddComponent<Player>().spawncube = spawner;
		new GameObject("Camera").AddComponent<camera>().player = player;
		Host.Step();
		return spawner;
	}

	public static void Press(float horizontal, float vertical, int frames = 200) {
		Input.axes["Horizontal"] = horizontal;
		Input.axes["Vertical"] = vertical;
		Host.Step();
		Input.axes.Clear();
		for (int i = 0; i < frames; i++) {
			Host.Step();
		}
	}

	public static void Main(string[] args) {
		spawnCube spawner = Build();
		foreach (char key in args[0]) {
			Press(key == 'R' ? 1 : key == 'L' ? -1 : 0, key == 'U' ? 1 : key == 'D' ? -1 : 0);
			System.Console.WriteLine(key + ": player " + GameObject.Find("Player").transform.position + ", numTiles " + spawner.numTiles
				+ ", camera " + GameObject.Find("Camera").transform.position + ", tiles " + Object.FindObjectsOfType<tile>().Length);
		}
	}
}
