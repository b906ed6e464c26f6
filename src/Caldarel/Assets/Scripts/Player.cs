/*
 * Moves the player up or down on each input press. Once it has passed the object tagged "Start",
 * it scores a point per second. On any collision it ends the game by playing the crash sound,
 * destroying itself and calling GameManager.GameOver.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class Player : MonoBehaviour
{
    [SerializeField] private AudioClip _crashSound;
    private bool _up;
    private Rigidbody2D _rb;
    private float _waitTime = 1f;
    private float _currentTime;

    private bool _startLevel;

    private GameManager _manager;
    private AudioHandler _audio;

    // Start is called before the first frame update
    void Start()
    {
        _manager = GameManager.Instance;
        _audio = AudioHandler.Instance;
        _rb = GetComponent<Rigidbody2D>();
    }

    public void SetSkin(PlayerSkin skin)
    {
        GetComponent<SpriteRenderer>().sprite = skin.Skin;
    }

    public void ChangeDirection(InputAction.CallbackContext context)
    {
        if(context.performed)
        {
            // _up starts false, so the first press sends the player upward at 3 units per second,
            // tilted 25 degrees.
            _up = !_up;

            if(_up)
            {
                _rb.linearVelocity = new Vector2(0, 3);
                transform.rotation = Quaternion.Euler(Vector3.forward * 25);
            }
            else
            {
                transform.rotation = Quaternion.Euler(Vector3.forward * -25);
                _rb.linearVelocity = new Vector2(0, -3);
            } 
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        AudioHandler.Instance.PlaySound(_crashSound);
        Destroy(gameObject);
        _manager.GameOver();
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if(collider.tag == "Start")
        {
            _startLevel = true;
            return;
        }
    }

    private void Update()
    {
        if(_startLevel == false) { return; }

        _currentTime += Time.deltaTime;
        if(_currentTime >= _waitTime)
        {
            _manager.AddScore(1);
            // Subtracting instead of zeroing keeps the overshoot. At 1.02 seconds a point is
            // added, and 0.02 carries into the next second.
            _currentTime -= _waitTime;
        }
    }
}
