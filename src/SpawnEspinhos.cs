/*
 * Moves one of four spikes in and back out on a timer. After tempoSpawn seconds a random index
 * from 0 to 3 is chosen, and on every frame Update passes that index with fixed limits to
 * Aparecer. Indices 0 and 1 slide along x and 2 and 3 along y, at one unit per second. The spike
 * advances until it crosses avanca, waits five seconds in the TempoDeVolta coroutine, then
 * retreats until it crosses recua, which clears criouSpawn so the next choice can happen. A sound
 * plays once at the start of each movement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnEspinhos : MonoBehaviour
{
    public int selectEspinho;
    private bool criouSpawn;
    public GameObject[] spikes;
    public AudioClip somSpikes;
    private bool fezSom;
    public float currentTime;
    public float tempoSpawn;
    public float diferencaTelas;
    private float x;
    private float x1;
    private float y;
    private float y1;
    private bool paraDeAndar;
    private bool pararVolta;
    private bool voltar;

    private void Start()
    {
        voltar = false;
        criouSpawn = false;
        currentTime = 0;
        fezSom = false;
    }

    private void Update()
    {
        currentTime += Time.deltaTime;

        if (currentTime >= tempoSpawn && !criouSpawn)
        {
            criouSpawn = true;
            paraDeAndar = true;
            pararVolta = true;
            voltar = false;
            // Range with int arguments excludes the upper bound, so the result is 0, 1, 2 or 3,
            // matching the switch cases and the first four entries of spikes.
            selectEspinho = UnityEngine.Random.Range(0, 4);
        }

        

        // Aparecer runs on every frame, even before the first choice, but at that point
        // paraDeAndar and voltar are both false, so nothing moves.
        switch (selectEspinho)
        {
            case 0:
                // With movDest 1, spike 0 moves toward negative x until it reaches 11.31 -
                // diferencaTelas, then back toward positive x until 12.46 - diferencaTelas.
                // diferencaTelas shifts both limits of each horizontal spike by the same amount.
                Aparecer(selectEspinho, 11.31f - diferencaTelas, 12.46f - diferencaTelas, 1);
                break;
            case 1:
                Aparecer(selectEspinho, -11.31f + diferencaTelas, -12.46f + diferencaTelas, -1);
                break;
            case 2:
                Aparecer(selectEspinho, -6.61f, -7.69f, -1);
                break;
            case 3:               
                Aparecer(selectEspinho, 6.61f, 7.69f, 1);
                break;
        }

    }


    private IEnumerator TempoDeVolta()
    {
        yield return new WaitForSeconds(5);
        voltar = true;
        // Resetting currentTime here means the next spike is chosen tempoSpawn seconds after the
        // retreat begins, not after it ends.
        currentTime = 0;
    }

    public void Aparecer(int selectEspinho, float avanca, float recua, int movDest)
    {
        if(selectEspinho == 0 || selectEspinho == 1)
        {
            x = spikes[selectEspinho].transform.position.x;
            // Both axes move by movDest times the frame time, so speed is one unit per second;
            // spike 0 covers 1.15 units each way, about 1.15 seconds.
            x += (-1 * movDest) * Time.deltaTime;
            if(paraDeAndar)
            {
                fazerSom();
                spikes[selectEspinho].transform.position = new Vector3(x, spikes[selectEspinho].transform.position.y, spikes[selectEspinho].transform.position.z);
            }            


            // && binds tighter than ||, so each index is tested only against its own direction:
            // index 0 stops at or below avanca, index 1 at or above it.
            if(paraDeAndar && (selectEspinho == 0 && spikes[selectEspinho].transform.position.x <= avanca || selectEspinho == 1 && spikes[selectEspinho].transform.position.x >= avanca))
            {
                fezSom = false;
                paraDeAndar = false;
                // Clearing paraDeAndar keeps this branch from running again while the spike sits
                // past its limit, so the coroutine starts once per advance.
                StartCoroutine(TempoDeVolta());           
            }
            if (voltar)
            {
                x1 = spikes[selectEspinho].transform.position.x;
                x1 += movDest * Time.deltaTime;
                if (pararVolta)
                {
                    fazerSom();
                    spikes[selectEspinho].transform.position = new Vector3(x1, spikes[selectEspinho].transform.position.y, spikes[selectEspinho].transform.position.z);
                }
                // Reaching recua stops the retreat and clears criouSpawn. voltar stays true until
                // the next selection sets it false, while pararVolta being false keeps the spike
                // from moving further in the meantime.
                if(selectEspinho == 0 && spikes[selectEspinho].transform.position.x >= recua || selectEspinho == 1 && spikes[selectEspinho].transform.position.x <= recua)
                {
                    fezSom = false;
                    pararVolta = false;
                    criouSpawn = false;
                }
            }
        }
        else
        {
            y = spikes[selectEspinho].transform.position.y;
            // The vertical cases flip the sign. Index 2 has movDest -1, so it rises until y is at
            // least -6.61 and sinks back to -7.69; index 3 falls to 6.61 and rises back to 7.69.
            y += (-1 * movDest) * Time.deltaTime;
            if (paraDeAndar)
            {
                fazerSom();
                spikes[selectEspinho].transform.position = new Vector3(spikes[selectEspinho].transform.position.x, y, spikes[selectEspinho].transform.position.z);
            }                 
            if(paraDeAndar && (selectEspinho == 2 && spikes[selectEspinho].transform.position.y >= avanca || selectEspinho == 3 && spikes[selectEspinho].transform.position.y <= avanca))
            {
                paraDeAndar = false;
                fezSom = false;
                StartCoroutine(TempoDeVolta());
            }

            if (voltar)
            {
                y1 = spikes[selectEspinho].transform.position.y;
                y1 += movDest * Time.deltaTime;
                if (pararVolta)
                {
                    fazerSom();
                    spikes[selectEspinho].transform.position = new Vector3(spikes[selectEspinho].transform.position.x, y1, spikes[selectEspinho].transform.position.z);
                }
                
                if(selectEspinho == 2 && spikes[selectEspinho].transform.position.y <= recua || selectEspinho == 3 && spikes[selectEspinho].transform.position.y >= recua)
                {
                    fezSom = false;
                    pararVolta = false;
                    criouSpawn = false;
                }
            }
        }

    }
    /// <summary>
    /// fezSom lets the clip play only on the first frame of each advance or retreat, and each stop
    /// condition resets it for the next movement.
    /// </summary>
    private void fazerSom()
    {
        if (!fezSom)
        {
            AudioSource.PlayClipAtPoint(somSpikes, transform.position);
            fezSom = true;
        }
    }
}
