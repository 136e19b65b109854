using UnityEngine;

public class SpawnArea : MonoBehaviour {
	public int AreaNumber;
	public int EnemiesLeft;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void EnemyKilled(){
		// No lower bound; extra calls push the count below zero.
		EnemiesLeft--;
	}
}
