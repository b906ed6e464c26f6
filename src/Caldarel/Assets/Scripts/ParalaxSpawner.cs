/*
 * Serves one of two roles, chosen by _spawner. As a spawner, any part entering the trigger creates
 * a fresh part of the same layer at this object's position; otherwise it destroys whatever enters.
 * Initialize seeds one part per layer, and Clean destroys everything tracked.
 */
using UnityEngine;

public class ParalaxSpawner : MonoBehaviour
{
    [SerializeField] private bool _spawner;
    [SerializeField] private GameObject[] _paralaxParts = new GameObject[3];
    /// <summary>
    /// Holds a pair of slots per layer, newest first: 0 and 1 for front, 2 and 3 for mid, and 4 and
    /// 5 for back.
    /// </summary>
    private GameObject[] _loadedParts = new GameObject[6];

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if(_spawner)
        {
            spawn(collider.tag);
        }
        else
        {
            Destroy(collider.gameObject);
        }
    }

    public void Initialize()
    {
        // The enum names match the tag strings in spawn, so ToString routes each call to its case.
        spawn(ParalaxPart.Part.Front.ToString());
        spawn(ParalaxPart.Part.Mid.ToString());
        spawn(ParalaxPart.Part.Back.ToString());
    }

    private void spawn(string tag)
    {
        // Any tag other than the three layer names spawns nothing.
        switch(tag)
        {
            case "Front":
                if(_loadedParts[0] != null)
                {
                    _loadedParts[1] = _loadedParts[0];
                }
                _loadedParts[0] = Instantiate(_paralaxParts[0]);
                _loadedParts[0].transform.position = transform.position;
                break;

            case "Mid":
                if(_loadedParts[2] != null)
                {
                    _loadedParts[3] = _loadedParts[2];
                }
                _loadedParts[2] = Instantiate(_paralaxParts[1]);
                _loadedParts[2].transform.position = transform.position;
                break;

            case "Back":
                if(_loadedParts[4] != null)
                {
                    _loadedParts[5] = _loadedParts[4];
                }
                _loadedParts[4] = Instantiate(_paralaxParts[2]);
                _loadedParts[4].transform.position = transform.position;
                break;
        }
    }

    public void Clean()
    {
        foreach(GameObject part in _loadedParts)
        {
            Destroy(part);
        }
    }
}
