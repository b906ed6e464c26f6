/*
 * Manages the start menu's skin picker and high-score label. Unlock state is kept in PlayerPrefs,
 * keyed by each skin asset's name: 0 means unlocked, while 1 or a missing key means locked. The
 * arrow buttons cycle through the list and show a locked skin with its score requirement. Only an
 * unlocked skin becomes the one GetSkin hands to the player.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class MainMenu : MonoBehaviour
{

    [SerializeField] private List<PlayerSkin> _playerSkins = new();
    [SerializeField] private TextMeshProUGUI _highScore;
    [SerializeField] private TextMeshProUGUI _skinRequirement;
    [SerializeField] private GameObject _skinLock;
    [SerializeField] private Button _nextSkin;
    [SerializeField] private Button _prevSkin;
    [SerializeField] private Image _skin;
    [SerializeField] private PlayerSkin _defaultSkin;
    private int _currentSkin;

    private PlayerSkin _selectedSkin;

    public void Initialize()
    {
        // Each call marks the default skin as unlocked, so it can be chosen from the start.
        PlayerPrefs.SetInt(_defaultSkin.name, 0);
        UpdateHighScore();
        _selectedSkin = _defaultSkin;
        _skin.sprite = _defaultSkin.Skin;
        _skinLock.SetActive(false);

        _nextSkin.onClick.AddListener(() => loadSkin(true));
        _prevSkin.onClick.AddListener(() => loadSkin(false));
    }

    public void UpdateLockedSkins()
    {
        // Uses the score of the run that just ended. For example, a skin requiring 30 unlocks
        // after a run of 45.
        int score = GameManager.Instance.GetScore();
        foreach(PlayerSkin skin in _playerSkins)
        {
            if(score >= skin.ScoreRequirement)
            {
                PlayerPrefs.SetInt(skin.name, 0);
            }
        }

        // If the skin currently on display just became unlocked, it is revealed and selected
        // without the player having to scroll again.
        if(PlayerPrefs.GetInt(_playerSkins[_currentSkin].name, 1) == 0)
        {
            _skinLock.SetActive(false);
            _selectedSkin = _playerSkins[_currentSkin];
        }
    }

    public void ResetLockedSkins()
    {
        foreach(PlayerSkin skin in _playerSkins)
        {
            PlayerPrefs.SetInt(skin.name, 1);
        }
        PlayerPrefs.SetInt(_defaultSkin.name, 0);

        if(PlayerPrefs.GetInt(_playerSkins[_currentSkin].name) == 0)
        {
            _skinLock.SetActive(false);
        }
    }

    public void UpdateHighScore()
    {
        _highScore.text = GameManager.Instance.GetHighScoreString();
    }

    public PlayerSkin GetSkin()
    {
        return _selectedSkin;
    }

    private void loadSkin(bool next)
    {
        if (next)
        {
            // The index wraps around. With three skins, "next" from index 2 goes to 0, and
            // "previous" from 0 goes to 2.
            _currentSkin++;
            if (_currentSkin >= _playerSkins.Count)
            {
                _currentSkin = 0;
            }
        }
        else
        {
            _currentSkin--;
            if (_currentSkin < 0)
            {
                _currentSkin = _playerSkins.Count - 1;
            }
        }

        _skin.sprite = _playerSkins[_currentSkin].Skin;

        // A locked skin is shown with its requirement, but _selectedSkin keeps the last unlocked
        // skin viewed.
        if (PlayerPrefs.GetInt(_playerSkins[_currentSkin].name, 1) == 1)
        {
            _skinLock.SetActive(true);
            _skinRequirement.text = _playerSkins[_currentSkin].ScoreRequirement.ToString();
        }
        else
        {
            _skinLock.SetActive(false);
            _selectedSkin = _playerSkins[_currentSkin];
        }
    }
}
