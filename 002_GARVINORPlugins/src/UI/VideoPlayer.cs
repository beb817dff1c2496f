/*
 * Plays a MovieTexture on this object's RawImage, with its audio through this object's
 * AudioSource. The texture and clip are assigned lazily on Play and cleared by Stop. Update spots
 * the end of the movie when it is still flagged as playing but the movie has stopped. It then
 * raises OnMovieEnd, stops, and optionally hides.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GARVINOR.Plugins.UI
{
	public class VideoPlayer : AdvancedUIMonoBehaviour
	{
		public delegate void MovieEndHandler();
		public event MovieEndHandler OnMovieEnd;

		[SerializeField]
		private MovieTexture movie;
		[SerializeField]
		private bool playOnStart;
		[SerializeField]
		private bool hideOnEnd;
		[HeavyDutyInspector.Button("Play", "Play", true)]
		public bool _PlayButton;
		[HeavyDutyInspector.Button("Pause", "Pause", true)]
		public bool _PauseButton;
		[HeavyDutyInspector.Button("TogglePlay", "TogglePlay", true)]
		public bool _TogglePlayButton;
		[HeavyDutyInspector.Button("Stop", "Stop", true)]
		public bool _StopButton;

		private RawImage rawImage;
		private AudioSource audioSrc;
		private bool isLoaded;
		/// <summary>
		/// This is the requested state. Update compares it with movie.isPlaying to spot the end of
		/// the movie.
		/// </summary>
		private bool isPlaying;

		protected override void Awake()
		{
			base.Awake();

			// The RawImage and AudioSource are expected on this same GameObject.
			audioSrc = GetComponent<AudioSource>();
			rawImage = GetComponent<RawImage>();
		}

		protected override void Start()
		{
			base.Start();

			if (playOnStart)
			{
				Play();
			}
		}

		private void Load()
		{
			rawImage.texture = movie;
			audioSrc.clip = movie.audioClip;
			isLoaded = true;
		}

		private void UnLoad()
		{
			rawImage.texture = null;
			audioSrc.clip = null;
			isLoaded = false;
		}

		/// <summary>
		/// Loads when needed rather than failing.
		/// </summary>
		private void AssertIsLoaded()
		{
			if (!isLoaded)
			{
				Load();
			}
		}

		[ContextMenu("Play")]
		public void Play()
		{
			AssertIsLoaded();
			Show();
			movie.Play();
			audioSrc.Play();
			isPlaying = true;
		}

		[ContextMenu("Pause")]
		public void Pause()
		{
			movie.Pause();
			audioSrc.Pause();
			isPlaying = false;
		}

		[ContextMenu("TogglePlay")]
		public void TogglePlay()
		{
			// Pause keeps the movie loaded, so Play after a pause does not reload it.
			if (!isLoaded
			||  !isPlaying)
			{
				Play();
				return;
			}

			Pause();
		}

		[ContextMenu("Stop")]
		public void Stop()
		{
			movie.Stop();
			audioSrc.Stop();
			isPlaying = false;
			// Unloading means the next Play assigns the texture and clip again.
			UnLoad();
		}

		private void Update()
		{
			// Pause clears isPlaying, so a paused movie is not taken as finished.
			if (isLoaded
			&& isPlaying
			&& !movie.isPlaying)
			{
				Debug.Log("OnMovieEnd");
				
				if (OnMovieEnd != null)
				{
					// The event is raised before Stop, so handlers still see the movie loaded.
					OnMovieEnd();
				}
				
				Stop();
				
				if (hideOnEnd)
				{
					Hide();
				}
			}
		}
	}
}
