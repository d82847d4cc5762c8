/*
 * Keeps up to two saws alive. After tempoDeSpawn seconds with no saw, a clone of saw is placed at
 * a random integer position and destroyed 8.5 seconds later, which also restarts its timer. A
 * second saw follows the same pattern on its own timer, five seconds later, and only while
 * liberarSerra2 is true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnSaw : MonoBehaviour
{
    public GameObject saw;
    private GameObject serra;
    private GameObject serra2;
    public float currentTime;
    private float currentTime2;
    public float tempoDeSpawn;
    public bool liberarSerra2;
  
    void Start()
    {
        currentTime = 0;
        currentTime2 = 0;
        liberarSerra2 = false;
    }


    void Update()
    {
        currentTime += Time.deltaTime;
        if(liberarSerra2)
        {
            currentTime2 += Time.deltaTime;
        }
        // While the saw exists, the null check blocks another spawn; after Destroy, Unity's
        // overloaded comparison makes serra equal null.
        if (currentTime >= tempoDeSpawn && serra == null)
        {
            // Integer Range excludes the maximum, so x runs from -9 to 8 and y from -5 to 4.
            Vector3 LocationS = new Vector3(UnityEngine.Random.Range(-9, 9), UnityEngine.Random.Range(-5, 5), 0);
            serra = Instantiate(saw, LocationS, Quaternion.identity);
            serra.GetComponent<SpriteRenderer>().sortingOrder = 1;
            StartCoroutine(Release());

        }
        if (currentTime2 >= tempoDeSpawn + 5f && serra2 == null && liberarSerra2)
        {
            Vector3 LocationS1 = new Vector3(UnityEngine.Random.Range(-9, 9), UnityEngine.Random.Range(-5, 5), 0);
            serra2 = Instantiate(saw, LocationS1, Quaternion.identity);
            serra2.GetComponent<SpriteRenderer>().sortingOrder = 1;
            StartCoroutine(Release2());
           
        }

    }

    private IEnumerator Release()
    {
        yield return new WaitForSeconds(8.5f);
        Destroy(serra);
        currentTime = 0;
    }

    private IEnumerator Release2()
    {
        yield return new WaitForSeconds(8.5f);
        Destroy(serra2);
        currentTime2 = 0;
    }
}
