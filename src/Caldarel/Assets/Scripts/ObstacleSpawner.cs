/*
 * Spawns obstacles one after another. Initialize places the first one. Each time an object tagged
 * "Obstacle" enters this trigger, another is picked at random from a pool chosen by the current
 * score. The two-slot array keeps the newest and previous obstacles so that ClearObstacles can
 * destroy them at game over.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObstacleSpawner : MonoBehaviour
{
    [SerializeField] private List<GameObject> _easyObstacles = new();
    [SerializeField] private List<GameObject> _mediumObstacles = new();
    [SerializeField] private List<GameObject> _hardObstacles = new();
    [SerializeField] private GameObject _firstObstacle;
    [SerializeField] private Transform _obstacleParent;

    private GameObject[] _loadedObstacles = new GameObject[2]; //0 = first, 1 = last

    public void Initialize()
    {
        _loadedObstacles[0] = Instantiate(_firstObstacle, _obstacleParent);
    }

    public void ClearObstacles()
    {
        Destroy(_loadedObstacles[0]);
        Destroy(_loadedObstacles[1]);
    }

    private void spawn()
    {
        // The newest obstacle moves to slot 1 before slot 0 is overwritten, and whatever slot 1
        // held is dropped from the array.
        if(_loadedObstacles[0] != null)
        {
            _loadedObstacles[1] = _loadedObstacles[0];
        }

        int score = GameManager.Instance.GetScore();

        // Scores from 0 to 60 draw only easy obstacles.
        if(score <= 60)
        {
            int value = Random.Range(0, _easyObstacles.Count);
            _loadedObstacles[0] = Instantiate(_easyObstacles[value], _obstacleParent);
        }
        else if(score <= 120)
        {
            //50% to spawn medium, 50% to spawn easy
            int random = Random.Range(0, 100);
            // Random.Range with ints excludes the maximum, giving 0 to 99. A roll of 0 to 50 picks
            // easy and 51 to 99 picks medium.
            if(random <= 50)
            {
                int valueEasy = Random.Range(0, _easyObstacles.Count);
                _loadedObstacles[0] = Instantiate(_easyObstacles[valueEasy], _obstacleParent);
            }
            else
            {
                int valueMedium = Random.Range(0, _mediumObstacles.Count);
                _loadedObstacles[0] = Instantiate(_mediumObstacles[valueMedium], _obstacleParent);
            }
        }
        else if(score > 120)
        {
            //10% to spawn easy, 20% to spawn medium, 70% to spawn hard
            int random = Random.Range(0, 100);
            // Uses the same 0 to 99 roll: 0 to 10 picks easy, 11 to 30 picks medium, and 31 to 99
            // picks hard.
            if(random <= 10)
            {
                int valueEasy = Random.Range(0, _easyObstacles.Count);
                _loadedObstacles[0] = Instantiate(_easyObstacles[valueEasy], _obstacleParent);
            }
            else if(random <= 30)
            {
                int valueMedium = Random.Range(0, _mediumObstacles.Count);
                _loadedObstacles[0] = Instantiate(_mediumObstacles[valueMedium], _obstacleParent);
            }
            else
            {
                int valueHard = Random.Range(0, _hardObstacles.Count);
                _loadedObstacles[0] = Instantiate(_hardObstacles[valueHard], _obstacleParent);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if(collider.gameObject.CompareTag("Obstacle"))
        {
            spawn();
        }
    }
}
