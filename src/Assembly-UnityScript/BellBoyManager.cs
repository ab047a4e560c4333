/*
 * Spawns numberOfEnemies copies of the enemy prefab at points tagged EnemySpawn, registers each
 * BellBoy in enemies and hands it this manager, spacing spawns by creationCurve scaled by
 * spawnRate. TargetPlayer and Retreat then broadcast to every registered enemy.
 */
using System;

[Serializable]
public class BellBoyManager : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject enemy;

	public int numberOfEnemies;

	public UnityEngine.GameObject[] spawnLocations;

	public System.Collections.Generic.List<BellBoy> enemies;

	public float spawnRate;

	public float delayPerAlert;

	public bool unlimited;

	public UnityEngine.AnimationCurve creationCurve;

	public UnityEngine.Transform player;

	public BellBoyManager()
	{
		spawnRate = 1f;
		delayPerAlert = 0.5f;
	}

	public virtual System.Collections.IEnumerator Start()
	{
		spawnLocations = UnityEngine.GameObject.FindGameObjectsWithTag("EnemySpawn");
		int i = 0;
		while (i < numberOfEnemies)
		{
			UnityEngine.Transform thisRandom = GetSpawn();
			UnityEngine.GameObject thisEnemy = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(enemy, thisRandom.position, thisRandom.rotation);
			enemies.Add(thisEnemy.GetComponent<BellBoy>());
			thisEnemy.GetComponent<BellBoy>().AssignDetection(this);
			// The curve is read at the spawn index, e.g. a value of 0.5 at i = 2 with spawnRate 1
			// waits half a second before the next spawn.
			yield return new UnityEngine.WaitForSeconds(creationCurve.Evaluate(i) * spawnRate);
			i++;
		}
	}

	public virtual System.Collections.IEnumerator TargetPlayer(UnityEngine.Transform thisPlayer)
	{
		for (int i = 0; i < enemies.Count; i++)
		{
			enemies[i].OverideTarget(thisPlayer);
		}
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}

	public virtual void Retreat()
	{
		for (int i = 0; i < enemies.Count; i++)
		{
			enemies[i].detection.EverythingIsFineCarryOnNoProblemsAtAll();
		}
	}

	public virtual UnityEngine.Transform GetSpawn()
	{
		System.Collections.Generic.List<UnityEngine.Transform> locations = new System.Collections.Generic.List<UnityEngine.Transform>();
		System.Collections.Generic.List<float> distances = new System.Collections.Generic.List<float>();
		// Requires at least one spawn location and an assigned player.
		float closestDistance = UnityEngine.Vector3.Distance(spawnLocations[0].transform.position, player.position);
		for (int i = 0; i < spawnLocations.Length; i++)
		{
			float dist = UnityEngine.Vector3.Distance(spawnLocations[i].transform.position, player.position);
			locations.Add(spawnLocations[i].transform);
			distances.Add(dist);
			if (dist < closestDistance)
			{
				closestDistance = dist;
			}
		}
		// Picks a random point but steps to the next index, wrapping to 0, if it landed on the one
		// closest to the player; e.g. distances 4, 2, 7 and a roll of 1 return index 2. Only one
		// step is taken.
		int random = UnityEngine.Random.Range(0, spawnLocations.Length);
		if (distances[random] == closestDistance)
		{
			random++;
			if (random == spawnLocations.Length)
			{
				random = 0;
			}
		}
		return locations[random];
	}
}
