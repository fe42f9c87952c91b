/*
 * When a Player-tagged collider enters, freezes the listed bodies, waits deathCooldown seconds,
 * then reloads the current scene by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class KillPlayer : MonoBehaviour
{
    public List<Rigidbody2D> RBList = new List<Rigidbody2D>();
    public float deathCooldown;
    void Start()
    {
        print("lecture ...");
    }

    void Update()
    {
    }
    /// <summary>
    /// Unity runs an IEnumerator trigger callback as a coroutine, which allows the wait.
    /// </summary>
    IEnumerator OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            for (int i = 0; i < RBList.Count; i++)
            {
                RBList[i].constraints = RigidbodyConstraints2D.FreezeAll;
            }
            yield return new WaitForSeconds(deathCooldown);
            Die(other);
        }
    }
    private void Die(Collider2D other)
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
