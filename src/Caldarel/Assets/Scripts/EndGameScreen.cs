/*
 * Shows the game-over panel with the current and best scores, then reveals its buttons after a
 * two-second delay counted in Update. Close hides both, so the next showing starts with the
 * buttons hidden.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class EndGameScreen : MonoBehaviour
{
    [SerializeField] private GameObject _buttons;
    [SerializeField] private TextMeshProUGUI _finalScore;
    [SerializeField] private TextMeshProUGUI _highScore;


    private float _endGameTimer = 2f;
    private float _endGameCurrent;

    private bool _gameOver;

    private GameManager _manager;

    private void Start() 
    {
        _manager = GameManager.Instance;
    }

    public void Initialize()
    {
        UpdateScores();

        gameObject.SetActive(true);
        _gameOver = true;
    }

    public void Close()
    {
        _buttons.SetActive(false);
        gameObject.SetActive(false);
    }

    public void UpdateScores()
    {
        // The manager is fetched here too because Initialize or ClearHighScore can call this
        // before Start has run, since Start only runs once the panel is active.
        if(_manager == null) 
        {
            _manager = GameManager.Instance;
        }
        _finalScore.text = _manager.GetScoreString();
        _highScore.text = _manager.GetHighScoreString();
    }

    private void Update()
    {
        if(_gameOver)
        {
            _endGameCurrent += Time.deltaTime;

            if(_endGameCurrent >= _endGameTimer)
            {
                _gameOver = false;
                // Resetting the timer makes the next game over count from zero.
                _endGameCurrent = 0;
                _buttons.SetActive(true);
            }
        }
    }
}
