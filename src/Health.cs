/*
 * Tracks the player's shield points and shows them on the "ShieldAmount" text every frame. Each
 * trigger contact with an "Enemy"-tagged object costs 10 points. At zero or below, it shows the
 * text object and reloads the active scene 6 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Health : MonoBehaviour
{
    public GameObject text;

    [SerializeField]
    public int Hits = 30;
    // Use this for initialization
    void Start()
    {
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Enemy")
        {
            Hit();
        }
    }

    private void Update()
    {
        Text Amount = GameObject.Find("ShieldAmount").GetComponent<Text>();
        Amount.text = Hits.ToString();
    }

    public void Hit()
    {
        Hits-=10;
        // With the default 30, the third hit takes Hits to 0 and starts the restart.
        if(Hits <= 0)
        {
            StartCoroutine(RestartScene());
        }
    }

    public void Heal()
    {
        // There is no upper limit; Money calls this on every fifth gain.
        Hits +=10;
    }

    IEnumerator RestartScene()
    {
        text.GetComponent<Text>().enabled = true;
        yield return new WaitForSeconds(6.0f);
        // The new scene does not reset Time.timeScale, so it is set to run here.
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
