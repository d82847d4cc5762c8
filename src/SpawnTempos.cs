/*
 * Shows one pickup at a time. Two seconds into each cycle it is placed at a random integer
 * position with one of three sprites, and it is removed at five seconds or as soon as pegou is
 * set.
 */
using UnityEngine;

public class SpawnTempos : MonoBehaviour
{
    public GameObject tempo;
    public Sprite[] varivelImgTempo;
    public bool pegou;
    public int tempoPego;
    private GameObject tempo1;

    public float currentTime;

    void Start()
    {
        currentTime = 0;
    }


    void Update()
    {
        currentTime += Time.deltaTime;

        if (currentTime >= 2f && tempo1 == null)
        {
            Vector3 LocationT = new Vector3(UnityEngine.Random.Range(-9, 9), UnityEngine.Random.Range(-5, 5), 0);
            tempo1 = Instantiate(tempo, LocationT, Quaternion.identity);
            int ram = UnityEngine.Random.Range(0, 3);
            tempo1.GetComponent<SpriteRenderer>().sprite = varivelImgTempo[ram];
            // tempoPego is 1, 2 or 3, the chosen sprite index plus one.
            tempoPego = ram + 1;
            tempo1.GetComponent<SpriteRenderer>().sortingOrder = 1;
        }
         
         if(currentTime >= 5f || pegou)
        {
            Destroy(tempo1);
            currentTime = 0;
            pegou = false;
        }
    }
}
