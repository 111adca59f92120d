/*
 * Mirrors the sprite horizontally on a timer, and after each flip the next wait is re-rolled to
 * between 1 and 10 seconds.
 */
using UnityEngine;

public class Flipper : MonoBehaviour
{
    [SerializeField] private SpriteRenderer renderer;

    float timer;
    float timerMax = 5f;

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        if(timer >= timerMax)
        {
            timer = 0f;
            renderer.flipX = !renderer.flipX;
            timerMax = Random.Range(1f, 10f);
        }
    }
}
