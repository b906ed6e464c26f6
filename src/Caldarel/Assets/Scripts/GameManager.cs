/*
 * Runs the round lifecycle and the score. StartGame spawns the player with the menu's skin and
 * starts both spawners and the game music. The player's collision calls GameOver, which records a
 * new high score, unlocks skins, shows the end screen, clears the spawners and resets the score.
 * RestartGame and QuitToMenu lead back from the end screen, and the high score lives in
 * PlayerPrefs under "HighScore".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class GameManager : MonoBehaviour
{
   public static GameManager Instance;

   private int _score;
   private int _highScore;
   private int _currentSkin;

   [SerializeField] private GameObject _playerPrefab;
   [SerializeField] private GameObject _newScoreAlert;
   [SerializeField] private GameObject _clearScorePopup;
   [SerializeField] private GameObject _settings;
   [SerializeField] private GameObject _skinLockScreen;
   [SerializeField] private EndGameScreen _gameOverMenu;
   [SerializeField] private MainMenu _startMenu;
   [SerializeField] private ObstacleSpawner _spawner;
   [SerializeField] private ParalaxSpawner _paralaxSpawner;

   [SerializeField] private TextMeshProUGUI _scoreText;
   private GameObject _player;
   private void Awake() 
   {
      if(Instance == null)
      {
         Instance = this;
      }
      else
      {
         Destroy(this);
      }
   }

   private void Start() 
   {

      _highScore = PlayerPrefs.GetInt("HighScore", 0);
      _startMenu.Initialize();
   }

   public void StartGame()
   {
      _player = Instantiate(_playerPrefab);
      
      _player.GetComponent<Player>().SetSkin(_startMenu.GetSkin());

      _spawner.Initialize();
      _paralaxSpawner.Initialize();

      AudioHandler.Instance.PlayGameMusic();
      _newScoreAlert.SetActive(false);
      _scoreText.gameObject.SetActive(true);
      _startMenu.gameObject.SetActive(false);
   }

   public void RestartGame()
   {
      // A destroyed player compares equal to null in Unity, so a restart only goes ahead once the
      // last run's player is gone.
      if (_player != null) { return; }
      _gameOverMenu.Close();
      StartGame();
   }

   public void QuitToMenu()
   {
      AudioHandler.Instance.PlayMenuMusic();
      _startMenu.gameObject.SetActive(true);
      _gameOverMenu.Close();
   }

   public void GameOver()
   {
      if(_highScore < _score)
      {
         _highScore = _score;
         PlayerPrefs.SetInt("HighScore", _score);
         _startMenu.UpdateHighScore();
         _newScoreAlert.SetActive(true);
      }

      // UpdateLockedSkins and the end screen both read the current score, so they run before the
      // score is zeroed below.
      _startMenu.UpdateLockedSkins();
      _gameOverMenu.Initialize();
      _spawner.ClearObstacles();
      _paralaxSpawner.Clean();

      _score = 0;
      _scoreText.text = "00";
      _scoreText.gameObject.SetActive(false);
   }

   public void Quit()
   {
      Application.Quit();
   }

   public void AddScore(int score)
   {
      _score += score;
      _scoreText.text = GetScoreString();
   }

   public void ClearHighScore(bool reallyClear = false)
   {
      // A call without the flag only opens the confirmation popup. Calling again with true wipes
      // the stored value and refreshes both score displays.
      if(!reallyClear)
      {
         _clearScorePopup.SetActive(true);
      }

      if(reallyClear)
      {
         _highScore = 0;
         _startMenu.UpdateHighScore();
         _gameOverMenu.UpdateScores();
         PlayerPrefs.DeleteKey("HighScore");
         _clearScorePopup.SetActive(false);
      }
   }

   public int GetScore()
   {
      return _score;
   }

   public string GetScoreString()
   {
      // Pads the score to two digits: 7 becomes "07", while 12 stays "12".
      if(_score <= 9)
      {
         return $"0{_score}";
      }
      return _score.ToString();
   }

   public string GetHighScoreString()
   {
      if(_highScore <= 9)
      {
         return $"0{_highScore}";
      }
      return _highScore.ToString();
   }
}
