using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoteJabon : MonoBehaviour
{
    public float timer;
    public Animator Bote;
    public ParticleSystem Burbujas;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (timer > 5f)
        {
            StartCoroutine("burstbubbles");
        }
        else
        {
            Bote.SetBool("Timer", false);
        }
    }

    IEnumerator burstbubbles()
    {
        // The reset runs before the first yield, so Update starts only one coroutine per cycle;
        // particles play one second later.
        timer = 0f;
        Bote.SetBool("Timer", true);
        yield return new WaitForSeconds(1f);
        Burbujas.Play();

    }
}
