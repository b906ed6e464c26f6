/*
 * Plays looping background music and one-shot sound effects through two AudioSources. One source
 * sits on this object and the other on its first child. Start loads the stored volumes from
 * PlayerPrefs, using 0.5 when none are stored, and applies them to the sources and sliders. It
 * then wires the sliders so that later changes go through UpdateVolume and are saved. Other
 * scripts reach it through the static Instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem.UI;
using UnityEngine.Audio;

public class AudioHandler : MonoBehaviour
{
   public static AudioHandler Instance;

   [SerializeField] private Slider _bgmVolumeSlider;
   [SerializeField] private Slider _sfxVolumeSlider;
   [SerializeField] private AudioClip _menuMusic;
   [SerializeField] private AudioClip _backgroundMusic;
   private AudioSource _bgmSource;
   private AudioSource _sfxSource;

   private float _bgmVolume;
   private float _sfxVolume;

   private void Start()
   {
      if(Instance == null)
      {
         Instance = this;
      }
      else
      {
         Destroy(this);
      }

      _bgmSource = GetComponent<AudioSource>();
      _sfxSource = transform.GetChild(0).GetComponent<AudioSource>();

      _bgmVolume = PlayerPrefs.GetFloat("BGMVolume", 0.5f);
      _sfxVolume = PlayerPrefs.GetFloat("SFXVolume", 0.5f);

      _bgmSource.volume = _bgmVolume;
      _sfxSource.volume = _sfxVolume;

      _bgmVolumeSlider.value = _bgmVolume;
      _sfxVolumeSlider.value = _sfxVolume;

      // The slider values are set above, before these listeners are added, so loading does not
      // trigger a save. The lambdas ignore the passed value, and UpdateVolume reads the slider
      // itself.
      _bgmVolumeSlider.onValueChanged.AddListener(i => UpdateVolume(true));
      _sfxVolumeSlider.onValueChanged.AddListener(i => UpdateVolume(false));

      _bgmSource.loop = true;
      _sfxSource.loop = false;

      PlayMenuMusic();
   }

   /// <summary>
   /// One source carries every effect, so a new clip replaces and cuts off any clip still playing.
   /// </summary>
   public void PlaySound(AudioClip clip)
   {
      _sfxSource.clip = clip;
      _sfxSource.Play();
   }

   public void PlayMenuMusic()
   {
      // Returning early keeps the track from restarting when it is already loaded.
      if(_bgmSource.clip == _menuMusic) { return; }

      _bgmSource.clip = _menuMusic;
      _bgmSource.Play();
   }

   public void PlayGameMusic()
   {
      if(_bgmSource.clip == _backgroundMusic) { return; }

      _bgmSource.clip = _backgroundMusic;
      _bgmSource.Play();
   }

   public void UpdateVolume(bool musicVolume)
   {
      if(musicVolume)
      {
         _bgmVolume = _bgmVolumeSlider.value;
         _bgmSource.volume = _bgmVolume;
         PlayerPrefs.SetFloat("BGMVolume", _bgmVolume);
      }
      else
      {
         _sfxVolume = _sfxVolumeSlider.value;
         _sfxSource.volume = _sfxVolume;
         PlayerPrefs.SetFloat("SFXVolume", _sfxVolume);
      }
   }

   
}
