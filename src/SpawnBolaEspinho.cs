/*
 * Spawns four hazards in turn once the shared currentTime reaches spawn, alternating sides. The
 * first is a clone of original at negative x, the second a clone of originalDiretia at positive x,
 * and so on, with each new one destroying the one before. The apareceu flags make each step fire
 * once per cycle, and the whole cycle resets five seconds after tempoSpawn3. On a separate path,
 * once the player reference becomes null, a second timer shows the restart screen after 1.5
 * seconds.
 */
using System;
using UnityEngine;

public class SpawnBolaEspinho : MonoBehaviour
{
    public GameObject painelLevel;
    public float currentTime;
    public float spawn;
    public float tempoSpawn1;
    public float tempoSpawn2;
    public float tempoSpawn3;
    public float tempo;
    public GameObject original;
    public GameObject originalDiretia;
    public GameObject player;
    public GameObject telaRestart;

    private GameObject bomba1;
    private GameObject bomba2;
    private GameObject bomba3;
    private GameObject bomba4;

    private Vector3 LocationB1;
    private Vector3 LocationB2;
    private bool apareceu1;
    private bool apareceu2;
    private bool apareceu3;
    private bool apareceu4;
    
    private void Start()
    {
        currentTime = 0;
        tempo = 0;
    }

    private void Update()
    {
        currentTime += Time.deltaTime;

        if (currentTime >= spawn)
        {
            // The first hazard appears on the first frame currentTime reaches spawn. If
            // tempoSpawn1 is at or below spawn, the second step fires in that same frame and
            // destroys it at once.
            if (!apareceu1)
            {
                LocationB1 = new Vector3(-14.32f, UnityEngine.Random.Range(0f, -6.37f), 0); // local do spawn
                bomba1 = Instantiate(original, LocationB1, Quaternion.identity);
                apareceu1 = true;
            }

            if (!apareceu2 && currentTime >= tempoSpawn1)
            {
                Destroy(bomba1);

                LocationB2 = new Vector3(14.32f, UnityEngine.Random.Range(0f, -6.37f), 0);
                bomba2 = Instantiate(originalDiretia, LocationB2, Quaternion.identity);
                apareceu2 = true;
            }

            if (!apareceu3 && currentTime >= tempoSpawn2)
            {
                Destroy(bomba2);

                LocationB1 = new Vector3(-14.32f, UnityEngine.Random.Range(0f, -6.37f), 0); // local do spawn
                bomba3 = Instantiate(original, LocationB1, Quaternion.identity);
                apareceu3 = true;
            }

            if (!apareceu4 && currentTime >= tempoSpawn3)
            {
                Destroy(bomba3);

                LocationB2 = new Vector3(14.32f, UnityEngine.Random.Range(0f, -6.37f), 0);
                bomba4 = Instantiate(originalDiretia, LocationB2, Quaternion.identity);
                apareceu4 = true;
            }

            // Example with spawn 2, tempoSpawn1 5, tempoSpawn2 8 and tempoSpawn3 11: hazards
            // appear at 2, 5, 8 and 11 seconds, and the last is removed at 16, when currentTime
            // returns to 0 and the cycle restarts.
            if (currentTime >= tempoSpawn3 + 5)
            {
                Destroy(bomba4);

                apareceu1 = false;
                apareceu2 = false;
                apareceu3 = false;
                apareceu4 = false;
                currentTime = 0;
            }
        }

        if (player == null)
        {
            ContagemMorreu();
        }
    }

    private void ContagemMorreu()
    {
        // tempo is never reset, so once the player is gone it keeps growing and the restart screen
        // is activated again on every frame after 1.5 seconds.
        tempo += Time.deltaTime;

        if(tempo >= 1.5f)
        {
            telaRestart.SetActive(true);
        }
    }

}
