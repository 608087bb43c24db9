/*
 * Wraps the object's AudioSource and registers each instance under its game object name in a
 * static two-level table, first keyed by class name, so any code can fetch a sound by name. Output
 * volume is set to local volume times a global volume kept in PlayerPrefs, and changing either
 * reapplies it. Awake registers the instance and applies the volume, and OnDestroy unregisters it.
 * The fade variants tween volume with LeanTween, ignoring time scale.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Template
{
	[RequireComponent(typeof(AudioSource))]
	public class Sound : MonoBehaviour 
	{
		private static string ClassName = "Sound";

		private AudioSource audioSource;

		[SerializeField]
		private float localVolume = 1f;

		/// <summary>
		/// Outer key is a class name, inner key a game object name.
		/// </summary>
		protected static Dictionary<string, Dictionary<string, Sound>> Sounds;

		static Sound()
		{
			if (Sounds == null) Sounds = new Dictionary<string, Dictionary<string, Sound>>();
			if (!Sounds.ContainsKey(ClassName)) Sounds.Add(ClassName, new Dictionary<string, Sound>());
		}

		public AudioSource AudioSource
		{
			get {
				if (audioSource == null)
				{
					audioSource = GetComponent<AudioSource>();
				}
				return audioSource; 
			}
		}

		public void Stop()
		{
			AudioSource.Stop();
		}

		public void Stop(float fadeTime)
		{
			// Volume is restored after stopping, e.g. 0.8 fades to 0 and is reset to 0.8 for the
			// next play.
			float value = AudioSource.volume;
			LeanTween.value(gameObject, 
				(s) => {
					AudioSource.volume = s;
				}, 
				value, 0f, fadeTime).setIgnoreTimeScale(true).setOnComplete(() => {
					AudioSource.Stop();
					AudioSource.volume = value;
				});
		}

		protected void SetAudioSource(float localValue, float globalValue)
		{
			AudioSource.volume = globalValue * localValue;
		}

		public float LocalVolume {
			get {
				return this.localVolume;
			}
			set {
				localVolume = value;
				SetAudioSource(localVolume, GlobalVolume);
			}
		}

		public static Sound GetSound(string className, string soundName) 
		{
			if (!Sounds[className].ContainsKey(soundName)) 
			{
				Utils.PrintErrorMessage(ClassName + " " + soundName + " not found");
				return null;
			} 
			else return Sounds[className][soundName];
		}

		public static Sound Get(string name)
		{
			if (!Sounds[ClassName].ContainsKey(name)) 
			{
				Utils.PrintErrorMessage(ClassName + " " + name + " not found");
				return null;
			} 
			else return Sounds[ClassName][name];
		}

		/// <summary>
		/// Clamps to 0..1, e.g. 1.4 becomes 1, and writes PlayerPrefs only when a key name is
		/// given.
		/// </summary>
		protected static float SavePlayerPrefs(string prefsName, float value)
		{
			// Если нужно, сохранить значение регулятора в системе.
			float newValue = Mathf.Clamp01(value);
			if (prefsName != string.Empty)
			{
				PlayerPrefs.SetFloat(prefsName, newValue);
				PlayerPrefs.Save();
			}
			return newValue;
		}

		protected static void SaveValue(string prefsName, Dictionary<string, Sound> collection, float value)
		{
			// Сохраняем значение
			float result = SavePlayerPrefs(prefsName, value);
			foreach (KeyValuePair<string, Sound> sound in collection)
			{
				// Only the global factor changes: local 0.5 with global 0.6 gives 0.3.
				sound.Value.SetAudioSource(sound.Value.localVolume, result);
			}
		}

		public static float GlobalVolume {
			get { return PlayerPrefs.GetFloat("sound_volume", 1f); }
			// Unsaved reads default to 1; setting clamps, saves and reapplies the value to every
			// sound in the base table.
			set { SaveValue("sound_volume", Sounds[ClassName], value); }
		}

		protected static void AddNewSound(string className, string soundName, Sound value)
		{
            
			// A duplicate name is ignored, so Get returns the first object registered under it.
			if (!Sounds[className].ContainsKey(soundName))
				Sounds[className].Add(soundName, value);
		}

		private void Awake () 
		{
			AddNewSound(ClassName, this.gameObject.name, this);
			AudioSource.playOnAwake = false;
			AudioSource.spatialBlend = 0f;
			SetAudioSource(LocalVolume, GlobalVolume);
		}

		protected virtual bool CheckSound(string className, string soundName)
		{
			if (Sounds[className].ContainsKey(soundName)) return true;
			else return false;
		}

		public void PlayOneShot()
		{
			AudioSource.loop = false;
			Play();
		}

		public void PlayLooped()
		{
			AudioSource.loop = true;
			Play(true);
		}

		public void PlayOneShot(float fadeTime)
		{
			AudioSource.loop = false;
			// The current volume becomes the fade target, rising from 0 over fadeTime.
			float value = AudioSource.volume;
			AudioSource.volume = 0f;
			Play();
			LeanTween.value(gameObject, 
				(s) => {
					AudioSource.volume = s;
				}, 
				0, value, fadeTime).setIgnoreTimeScale(true);
		}

		public void PlayLooped(float fadeTime)
		{
			AudioSource.loop = true;
			float value = AudioSource.volume;
			AudioSource.volume = 0f;
			Play(true);
			LeanTween.value(gameObject, 
				(s) => {
					AudioSource.volume = s;
				}, 
				0, value, fadeTime).setIgnoreTimeScale(true);
		}

		protected void Play(bool isLooped = false)
		{
			// PlayOneShot ignores loop and can overlap earlier plays, so looping goes through
			// Play.
			if (isLooped) AudioSource.Play();
			else AudioSource.PlayOneShot(AudioSource.clip);
		}

		protected virtual string MyClassName()
		{
			return ClassName;
		}

		protected virtual void OnDestroy()
		{
			// The identity check keeps a destroyed duplicate from removing the instance registered
			// under its name.
			if (Sounds[MyClassName()].ContainsKey(this.gameObject.name) && Sounds[MyClassName()][this.gameObject.name] == this)
				Sounds[MyClassName()].Remove(this.gameObject.name);
		}
	}
}
