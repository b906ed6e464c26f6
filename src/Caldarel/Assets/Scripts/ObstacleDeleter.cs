/*
 * Destroys any object whose collider enters this trigger.
 */
using UnityEngine;

public class ObstacleDeleter : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collider)
    {
        Destroy(collider.gameObject);
    }
}
