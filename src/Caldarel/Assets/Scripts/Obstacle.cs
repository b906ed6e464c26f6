/*
 * Moves its object left by three units per second, every frame.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    void Update()
    {
        transform.Translate(new Vector2(-3f * Time.deltaTime, 0));
    }
}
