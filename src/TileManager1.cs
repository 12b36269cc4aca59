using System.Collections.Generic;
using UnityEngine;

public class TileManager1 : MonoBehaviour {

    public GameObject[] tilePrefebs;
    private Transform PlayerTransform;
    private float spawnZ = 0;
    private float tileLength = 90f;
    private int amnTilesOnScreen = 1;

    private int lastPrefebIndex = 0;
    private List<GameObject> activeTiles = new List<GameObject>();

    void Start () 
    {
        PlayerTransform = FindObjectOfType<movesphere>().transform;
        for (int i = 0; i < amnTilesOnScreen; i++) {
            SpawnTile (-1);

        }
        
    }

    // Update is called once per frame
    void Update()
    {
        // A tile is laid once the player passes the start of the last one, and only the tile
        // behind, the one under and the one ahead of the player are kept.
        if (PlayerTransform.position.z > spawnZ - tileLength)
        {
            SpawnTile(-1);
            amnTilesOnScreen += 1;
            if (activeTiles.Count > 3)
            {
                Destroy(activeTiles[0]);
                activeTiles.RemoveAt(0);
            }
        }
    }

    public void SpawnTile(int prefabIndex = -1)
    {
        GameObject go;
        if (prefabIndex == -1)
            go = Instantiate(tilePrefebs[RendomPrefebIndex()]);
        else
            go = Instantiate(tilePrefebs[prefabIndex]);
        go.transform.SetParent(transform);
        go.transform.position = Vector3.forward * spawnZ;
        // Tiles sit end to end 90 units apart: the third lands at z = 180.
        spawnZ += tileLength;
        activeTiles.Add(go);
    }

    private int RendomPrefebIndex()
    {
        if (tilePrefebs.Length <= 1)
            return 0;
        // Seeded with the previous index so the loop draws at least once; the first random tile is
        // therefore never index 0.
        int randomIndex = lastPrefebIndex;
        while(randomIndex == lastPrefebIndex)
        {
            randomIndex = Random.Range(0, tilePrefebs.Length);
        }
        lastPrefebIndex = randomIndex;
        return randomIndex;
    }
}
