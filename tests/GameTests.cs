using UnityEngine;
using Xunit;

// One class: the stand-in's scene is shared, so the tests run one at a time.
public class GameTests {

	static Vector3 PlayerAt => GameObject.Find("Player").transform.position;
	static tile Tile(int x, int z) => GameObject.Find("Tile" + x + "," + z)?.GetComponent<tile>();

	[Fact]
	public void BuildsLevelWithPlayerOnStart() {
		spawnCube spawner = Scene.Build();
		// Level 0 is "0124,..1": five tiles, of which the 1 at x = 1, the 2 at x = 2 and the 1 at
		// (2, 1) count, giving 3.
		Assert.Equal(3, spawner.numTiles);
		Assert.Equal(5, Object.FindObjectsOfType<tile>().Length);
		Assert.Equal(4, Tile(3, 0).tileType);
		Assert.Equal(new Vector3(0, 0, 0), PlayerAt);
	}

	[Fact]
	public void RollsOneCellEachWayAndIgnoresPressesMidRoll() {
		Scene.Build().createLevel(9);
		Scene.Press(0, 1);
		Assert.Equal(new Vector3(0, 0, 1), PlayerAt);
		// 0.7071 is sin 45°, the x part of a quarter turn about x.
		Assert.Equal(0.7071f, GameObject.Find("Player").transform.rotation.x, 3);
		Scene.Press(1, 0);
		Assert.Equal(new Vector3(1, 0, 1), PlayerAt);
		// Ten frames leave the roll down unfinished, so the left press is dropped and the player
		// ends one cell down at (1, 0, 0).
		Scene.Press(0, -1, 10);
		Scene.Press(-1, 0);
		Assert.Equal(new Vector3(1, 0, 0), PlayerAt);
		Scene.Press(-1, 1);
		Assert.Equal(new Vector3(0, 0, 0), PlayerAt);
	}

	[Fact]
	public void CameraFollowsPlayer() {
		Scene.Build();
		Scene.Press(1, 0);
		// The player is at (1, 0, 0) here, so the camera stands 12 up and 5 back of it.
		Assert.Equal(new Vector3(1, 12, -5), GameObject.Find("Camera").transform.position);
	}

	[Fact]
	public void LeftTileFallsTiltsAndIsRemoved() {
		spawnCube spawner = Scene.Build();
		Scene.Press(1, 0);
		Scene.Press(1, 0, 40);
		tile left = Tile(1, 0);
		Assert.Equal(2, spawner.numTiles);
		// Tile (1, 0) is the 1 the player just left; the start tile at (0, 0) stays put.
		Assert.True(left.transform.position.y < -1 && left.transform.rotation.z > 0);
		Assert.Equal(-1, Tile(0, 0).transform.position.y);
		Scene.Press(0, 0);
		Assert.Null(Tile(1, 0));
	}

	[Fact]
	public void WeakTileFallsOnSecondExit() {
		Scene.Build();
		Scene.Press(1, 0);
		Scene.Press(1, 0);
		Scene.Press(0, 1);
		tile weak = Tile(2, 0);
		Assert.Equal(1, weak.tileType);
		Assert.Same(weak.textures[1], weak.GetComponent<Renderer>().material.mainTexture);
		Scene.Press(0, -1);
		Assert.Equal(-1, weak.transform.position.y);
		Scene.Press(1, 0, 20);
		Assert.Equal(2, weak.myTask);
	}

	[Fact]
	public void GoalBuildsNewLevelOnlyWhenTilesAreGone() {
		spawnCube spawner = Scene.Build();
		spawner.createLevel(6);
		Scene.Press(0, 1);
		Scene.Press(0, 1);
		Scene.Press(0, 1);
		tile goal = Tile(0, 3);
		Assert.Equal(new Vector3(0, 0, 3), PlayerAt);
		Scene.Press(0, -1);
		Scene.Press(0, 1);
		Assert.False(goal.gameObject);
		Assert.Equal(0, Tile((int)PlayerAt.x, (int)PlayerAt.z).tileType);
	}

	[Fact]
	public void FallingOffTumblesThenBuildsNewLevel() {
		Scene.Build();
		Scene.Press(-1, 0, 80);
		Assert.True(PlayerAt.y < -0.5f && GameObject.Find("Player").transform.rotation.z > 0);
		Scene.Press(0, 0);
		Assert.Equal(0, PlayerAt.y);
		Assert.Equal(0, Tile((int)PlayerAt.x, (int)PlayerAt.z).tileType);
	}

	[Fact]
	public void PlayerControllerMovesUntilMovedAgain() {
		Host.Reset();
		PlayerController controller = new GameObject().AddComponent<PlayerController>();
		controller.Move(new Vector3(1, 0, 2));
		for (int i = 0; i < 100; i++) {
			if (i == 50) controller.Move(new Vector3(0, 0, 0));
			Host.Step();
		}
		// ToString rounds to one decimal, so small float drift still matches.
		Assert.Equal("(1.0, 0.0, 2.0)", controller.transform.position.ToString());
	}
}
