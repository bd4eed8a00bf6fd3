/*
 * Waits TimeScale seconds, then starts each tile's SingleTile fade in array order, TimeScale
 * seconds apart; every BlockTiles element needs a SingleTile component.
 */
using UnityEngine;
using System.Collections;

public class BaseManager : MonoBehaviour {

    public GameObject[] BlockTiles;
    public float TimeScale;

	// Use this for initialization
	private void Start ()
    {
        StartCoroutine(IterateBlockTiles());
	}

    private IEnumerator IterateBlockTiles()
    {
        yield return new WaitForSeconds(TimeScale);
        for (int i = 0; i < BlockTiles.Length; i++)
        {
            BlockTiles[i].GetComponent<SingleTile>().StartFade();
            yield return new WaitForSeconds(TimeScale);
        }
    }
}
