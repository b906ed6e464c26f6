using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays _clickSound through the shared AudioHandler on each click of this object's Button.
/// </summary>
public class UIButton : MonoBehaviour
{
    [SerializeField] private AudioClip _clickSound;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(PlayClickSound);

    }

    private void PlayClickSound()
    {
        AudioHandler.Instance.PlaySound(_clickSound);
    }
}
