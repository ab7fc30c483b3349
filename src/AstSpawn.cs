/*
 * Keeps a capped number of asteroids around the player. A 0.1 s timer compares the live count with
 * a limit that rises with level distance and player speed, and on a random chance spawns one ahead
 * of the player. Fragments from splits arrive through the public Spawn overload and are parented
 * here but never counted toward the limit.
 */
using System.Collections.Generic;
using UnityEngine;

public class AstSpawn : MonoBehaviour {
	[HideInInspector]
	public PlMan player;
	public List<GameObject> asteroidModels;

	List<GameObject> asteroidSpawned = new List<GameObject>();
	public bool active = true;


	[HideInInspector]
	public int dist {
		get {
			return gameObject.GetComponentInParent<LvMan>().dist / 2;
		}
	}

	int maxAsteroids {
		get {
			// With dist 7000 and speed 20, the limit is 10 + 10 + 4 = 24.
			return (dist / 700) +10 + (int)player.speed / 5;
		}
	}
	
	void Start () {
		InvokeRepeating("CheckSpawn", 0f, 0.1f);
	}

	void CheckSpawn(){
		if (active) {
			asteroidSpawned.RemoveAll(item => item == null);
			int deltaSpawn = maxAsteroids - asteroidSpawned.Count;
			// The chance rises with the shortfall and with speed; a shortfall of 14 at speed 0
			// passes about one tick in ten.
			if (player && deltaSpawn > 0 && deltaSpawn + player.speed / 5 > Random.Range(0f, 140f)) {
				Spawn();
			}
		}
	}

	void Spawn(){
		GameObject newAst = Instantiate(asteroidModels[Random.Range(0, asteroidModels.Count)],player.transform.position + new Vector3(0, 0, Random.Range(1f, 5f)),player.transform.rotation) as GameObject;
		float inputRandom = 0f;
		for (int i = 0; i < 4; i++) {
			// Four summed draws bias the angle toward the player's heading; at speed 25 each range
			// shrinks to zero, so asteroids appear straight ahead.
			inputRandom += Random.Range(-50f + player.speed * 2, 50f - player.speed * 2);
		}
		newAst.transform.Rotate(0F, 0F, inputRandom);
		newAst.transform.Translate(Vector3.up* 60);
		// Aims at a point ahead of the player that leads by its speed, plus up to 20 units of
		// scatter.
		Vector2 direc = (player.transform.position + player.transform.up * player.speed + new Vector3(Random.Range(-20, 20), Random.Range(-20, 20), 0) - newAst.transform.position).normalized;
		newAst.GetComponent<AstMan>().Impulse(direc, 4f, 12f);
		newAst.GetComponent<AstMan>().Resize(2f + (player.speed / 20), 7f + (player.speed / 20), dist);
		asteroidSpawned.RemoveAll(item => item == null);
		asteroidSpawned.Add(newAst);
		newAst.name = "Asteroid" + asteroidSpawned.Count.ToString("000");
		newAst.transform.parent = gameObject.transform;
	}

	public void Spawn(Vector3 position, Vector2 direction, float area, float spawnDist){
		GameObject newAst = Instantiate(asteroidModels[Random.Range(0, asteroidModels.Count)],position + new Vector3(0, 0, Random.Range(1f, 5f)), Quaternion.Euler(0f, 0f, Random.Range(0f, 360f))) as GameObject;
		newAst.GetComponent<AstMan>().Resize(area, spawnDist);
		newAst.GetComponent<AstMan>().Impulse(direction, 6f, 12f);
		newAst.name = "Asteroid " + asteroidSpawned.Count.ToString("000");
		newAst.transform.parent = gameObject.transform;
	}

	public void DestroyAsteroids(){
		// Destroy takes effect after the frame, so child indexes stay valid through the loop.
		for (int i = transform.childCount, p = 0; p < i; p++) {
			Destroy(transform.GetChild(p).gameObject);
		}
	}
}
