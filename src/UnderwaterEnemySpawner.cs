/*
 * Every spawnRate seconds, after a one-second delay, spawns an enemy at x -13 or 13 with a random
 * y, facing its travel direction. It tweens the enemy to the mirrored point over 8 s and then
 * destroys it. For example, a spawn at (-13, 2) crosses to (13, -2). A trigger hit calls
 * Patrocle.TakeLife, and the handler unsubscribes so each enemy hurts only once.
 */
using UnityEngine;
using EduUtils.Visual;
using EduUtils.Events;
using DG.Tweening;

public class UnderwaterEnemySpawner : MonoBehaviour {

	public UnderwaterPatrocle Patrocle;

	public ObjectSequence EnemyPrefab;

	public float spawnRate;

	void Start () {
		InvokeRepeating ("SpawnEnemy", 1, spawnRate);
	}

	void SpawnEnemy()
	{
		int negativeSpawning = Random.Range(0,2) ;
		Vector3 spawnPos=Vector3.zero;
		if (negativeSpawning == 0) {
			spawnPos = new Vector3 (-13, Random.Range (-4f, 4f));
		} else {
			spawnPos = new Vector3 (13, Random.Range (-4f, 4f));
		}
		ObjectSequence enemy = Instantiate (EnemyPrefab, spawnPos, Quaternion.identity);
		Vector3 scale = enemy.transform.localScale;
		scale.x = negativeSpawning == 0 ? -1 : 1;
		enemy.transform.localScale = scale;
		enemy.setRandomCurrentChildIndex ();
		enemy.transform.DOMove (-spawnPos, 8).SetEase (Ease.Linear);
		enemy.CurrentChild.gameObject.AddComponent<ColliderEventSystem> ().TriggerEntered += patrocleHit;
		Destroy (enemy.gameObject, 8.1f);

	}

	void patrocleHit(ColliderEventSystem eventTarget, Collider2D other)
	{
		Patrocle.TakeLife ();
		eventTarget.GetComponent<ColliderEventSystem> ().TriggerEntered -= patrocleHit;

	}
}
