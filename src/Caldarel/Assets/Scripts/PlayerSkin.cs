/*
 * Holds a skin's sprite and the score needed to unlock it, created as an asset from the editor
 * menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Skin", menuName = "New Skin")]
public class PlayerSkin : ScriptableObject
{
    [SerializeField] private Sprite _skin;
    [SerializeField] private int _scoreRequirement;

    public Sprite Skin 
    {
        get { return _skin; } 
    }

    public int ScoreRequirement
    {
        get { return _scoreRequirement; }
    }

}
