/*
 * Scrolls a background layer to the left at a speed set by its layer: front at 1.5, mid at 1 and
 * back at 0.5 units per second. Farther layers therefore appear to move more slowly.
 */
using UnityEngine;

public class ParalaxPart : MonoBehaviour
{
    public enum Part
    {
        Front,
        Mid,
        Back
    }

    [SerializeField] private Part _part;

    private float _frontSpeed = -1.5f;
    private float _midSpeed = -1f;
    private float _backSpeed = -0.5f;
    private float _speed;


    // Start is called before the first frame update
    void Start()
    {
        switch(_part)
        {
            case Part.Front:
                _speed = _frontSpeed;
                break;

            case Part.Mid:
                _speed = _midSpeed;
                break;

            case Part.Back:
                _speed = _backSpeed;
                break;

            // Reached only by a value outside the three named layers, which then moves at the
            // front speed.
            default:
                _speed = _frontSpeed;
                break;
        }
    }

    // LateUpdate is called once per frame
    void LateUpdate()
    {
        transform.Translate(new Vector2(_speed * Time.deltaTime, 0));
    }
}
