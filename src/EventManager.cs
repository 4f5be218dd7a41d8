/*
 * Spawns a wave of enemies once the player crosses a trigger position, then removes itself. Each
 * frame it finds the player by tag and, depending on dict, latches startSpawn when the player's x
 * passes this object's x with an offset. From then on a timer spawns one enemy every spawnSpeed
 * seconds under this object until count have been spawned. When all have spawned and no children
 * remain, isGo is set, and the next frame CanGo destroys this object and notifies EndPointManager
 * and GoIcon.
 */
using UnityEngine;

public class EventManager : MonoBehaviour {
		public GameObject[] enemys;
	
		public Transform[] spawnPoints;
	
	    public int count = 10;
	
	    public int spawnSpeed = 2;
	
		int spawnedCount;
	
	    float timer;
	
	    bool canSpawn;
	
	    bool isGo;
	
	    Transform player;
	
	    bool startSpawn;
	
	    public SpawnDirction dict;
	
	    void Start()
	    {
	
	    }
	
	    void Update()
	    {
	        if (GameObject.FindGameObjectWithTag(Tag.Player) == null)
	        {
	            return;
	        }
	
	        player = GameObject.FindGameObjectWithTag(Tag.Player).transform;
	
	        switch (dict)
	        {
	            case SpawnDirction.Left:
	                // With this object at x=10, Left starts spawning once the player passes x=12.
	                // startSpawn is never reset, so the wave keeps running after the player moves
	                // back.
	                if (player.position.x > transform.position.x + 2)
	                {
	                    startSpawn = true;
	                }
	                break;
	            case SpawnDirction.Right:
	                // Right starts once the player is within 3 units below this x, for example at
	                // x=7 or more for a trigger at x=10.
	                if (player.position.x + 3 >= transform.position.x)
	                {
	                    startSpawn = true;
	                }
	                break;
	        }
	
	        if (!startSpawn)
	        {
	            return;
	        }
	
	        if (!isGo)
	        {
	            timer += Time.deltaTime;
	            // The timer resets even when count is reached, so spawns stay spaced by spawnSpeed
	            // seconds.
	            if (timer >= spawnSpeed)
	            {
	                canSpawn = true;
	                if (count > spawnedCount)
	                {
	                    spawnEnemys();
	                }
	                timer = 0;
	            }
	
	            if (spawnedCount == count && transform.childCount == 0)
	            {
	                isGo = true;
	            }
	        }
	        else
	        {
	            CanGo();
	        }
	    }
	
	    void spawnEnemys()
	    {
	        // Random.Range with ints excludes the upper bound, so each roll gives 0 or 1. A 0 is
	        // rolled again, so point 1 is picked three times in four. This indexes spawnPoints 0
	        // and 1, so the array needs at least two entries.
	        int pointIndex = Random.Range(0, 2);
	        if (pointIndex == 0)
	        {
	            pointIndex = Random.Range(0, 2);
	        }
	        else
	            pointIndex = 1;
	
	        Vector3 point = spawnPoints[pointIndex].transform.position;
	        // Spreads spawns up to 0.2 units either side of the chosen point.
	        float x = Random.Range(point.x - 0.2f, point.x + 0.2f);
	        point = new Vector3(x, point.y, point.z);
	
	        int index = Random.Range(0, enemys.Length);
	        GameObject go = Instantiate(enemys[index], point, Quaternion.identity);
	        // Parenting makes childCount track live enemies, which the end-of-wave check in Update
	        // needs.
	        go.transform.SetParent(this.transform);
	        spawnedCount++;
	
	        canSpawn = false;
	    }
	
	    public void CanGo()
	    {
	        Destroy(this.gameObject);
	        EndPointManager.main.CostEndPoint();
	        GoIcon.go.ShowIcon();
	    }
}
