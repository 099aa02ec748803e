/*
 * Loads the song catalogue, loads the audio for the current level, and turns the song's tempo into
 * plate timing and run speed. At start, the catalogue comes from a remote parameter or a local
 * JSON file and becomes a list of LevelData. DownloadSong then either takes a preloaded
 * AudioSource or downloads the track through the process popup, resets the timing and runs the
 * caller's action. CreatePlatePosition is called repeatedly to lay plates one beat apart; at the
 * end of the song it wraps to the song start and lengthens the distance. The game-state handlers
 * seek, play, pause and stop the audio to match the current plate time.
 */
using Telretor.Entities;
using Telretor.Platform;
using Telretor.Platform.Tracker;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Telretor.Application
{
	/// <summary>
	/// One catalogue entry as read from JSON; field names must match the JSON keys exactly,
	/// including BMP, which feeds LevelData.bpm.
	/// </summary>
	[Serializable]
	public class SongInfo
	{
		public int ID;
		public string Name;
		public string Path;
		public int BMP;
		public float Starttime;
		public int Duration;
		public int Value;
		public string UnlockType;
	}

	[Serializable]
	public class SongList
	{
		public SongInfo[] data;
	}

	/// <summary>
	/// A playable level built from a SongInfo; the bpm and duration defaults apply only when those
	/// fields are not set.
	/// </summary>
	[Serializable]
	public class LevelData
	{
		public int id;

		public string title;

		public string url;

		public float start;

		public float bpm = 100f;

		public float duration = 97f;
	}

	/// <summary>
	/// One plate: its start time in the song, its length in seconds (one beat) and its type.
	/// </summary>
	[Serializable]
	public class PlatePosition
	{
		public Vector3 position;

		public PlateType type;

		public float time;

		public int index;

		public float duration;

		public int score;
	}

	public class ControllerSongs : Telretor.Application.Entities.Entity
	{
		private int MusicID;

		[Header("Games settings")]
		public float distance;

		public AudioSource audioSource;

		[Header("Audio Pre Load")]
		public AudioSource[] audioSources;

		[HideInInspector]
		public SongList songconfig;

		[HideInInspector]
		public float totalTime;

		[HideInInspector]
		public float timeStep;

		[HideInInspector]
		public float speed;

		[HideInInspector]
		public SongList songlist;

		public PlatePosition currentPosition;

		public float distanceStart = 8f;

		public float distanceInc = 0.5f;

		[HideInInspector]
		public int numberPlate;

		[HideInInspector]
		public GameMode gameMode;

		[HideInInspector]
		public List<LevelData> leves = new List<LevelData>();

		public ControllerSongs.Texts texts;

		private Action action;

		public ControllerSongs()
		{
		}

		public SongList LoadSongFromText(string text)
		{
			// JsonUtility cannot read a bare JSON array, so the text is wrapped as an object with
			// a "data" field: "[...]" becomes {"data": [...]}.
			return JsonUtility.FromJson<SongList>(string.Format("{{ \"{0}\": {1}}}", "data", text));
		}

		private void LoadListSong()
		{
			string config = Telretor.Platform.Firebase.Parameters.GetString("songconfig");
			// A remote value of 100 characters or fewer is treated as absent, and the bundled
			// "structure.songs" JSON is used instead.
			if (config.Length <= 100)
			{
				this.songconfig = Json.Get<SongList>("structure.songs");
			}
			else
			{
				this.songconfig = this.controller.controllers.songs.LoadSongFromText(config);
			}
			this.leves.Clear();
			foreach (SongInfo songInfo in this.songconfig.data)
			{
				// Each entry's download URL is a fixed base plus its Path.
				LevelData level = new LevelData()
				{
					id = songInfo.ID,
					title = songInfo.Name,
					url = string.Concat("https://songs.cdn.example/Songs/", songInfo.Path),
					duration = songInfo.Duration,
					bpm = songInfo.BMP,
					start = songInfo.Starttime
				};
				this.leves.Add(level);
			}
		}

		protected override void OnStart()
		{
			this.LoadListSong();
		}

		public LevelData GetCurrentLevel()
		{
			// Indexed by the environment's current song index, so UpdateIndexes must run first
			// whenever the song changes.
			return this.leves[this.controller.environment.index.song];
		}

		public virtual void OnMenu()
		{
			this.Release();
			this.MusicID = 0;
		}

		private IEnumerator LoadEditorMode(string path)
		{
			Debug.Log(path);
			WWW request = new WWW(string.Concat("file:///", path));
			// Waits for the file read to finish before taking the clip.
			yield return request;
			// Downloaded tracks play through this object's own AudioSource, which replaces any
			// preloaded one.
			this.audioSource = this.GetComponent<AudioSource>();
			this.audioSource.clip = request.GetAudioClip();
			request.Dispose();
			this.OnLoadSongFinish();
		}

		private void OnLoadSongFinish()
		{
			// Reset recomputes the timing for the new level before the caller's action runs; if
			// the process popup is showing, the action runs only after it has hidden.
			this.Reset();
			if (this.controller.popups.process.states.create)
			{
				this.controller.popups.process.Hide(() => {
					if (this.action != null)
					{
						this.action();
					}
				});
				return;
			}
			if (this.action != null)
			{
				this.action();
			}
		}

		private void LoadSong()
		{
			// Indexes are refreshed first so that GetCurrentLevel returns the newly selected song.
			this.controller.environment.UpdateIndexes();
			int songId = this.GetCurrentLevel().id;
			// IDs above 5 are downloaded. On success the callback receives a local path; a null
			// path only records a tracking event, so the stored action is not run.
			if (songId > 5)
			{
				string url = this.GetCurrentLevel().url;
				this.controller.popups.process.Show(Popups.Process.Type.DOWNLOAD, (bool state, string path) => {
					if (path != null)
					{
						Debug.Log(string.Concat("LoadSong -----------------------", path));
						this.StartCoroutine(this.LoadEditorMode(path));
						return;
					}
					Telretor.Platform.Tracker.Events.Send(TrackType.FIREBASE, "LoadSong", "url_error", url);
				}, this.GetCurrentLevel().id, url);
				return;
			}
			// IDs 1 to 5 map to preloaded sources, so ID 3 uses audioSources[2].
			this.audioSource = this.audioSources[songId - 1];
			this.OnLoadSongFinish();
		}

		private void loaded(int musicId)
		{
			this.OnLoadSongFinish();
		}

		public void DownloadSong(Action action = null)
		{
			// The action is held until loading finishes and is then run by OnLoadSongFinish.
			this.action = action;
			this.LoadSong();
		}

		public PlatePosition CreatePlatePosition()
		{
			PlatePosition platePosition = new PlatePosition();
			// At or past the song length, the plate ends the lap and time wraps to the level
			// start. With start 0, bpm 120 and duration 97, plates run 0, 0.5 up to 96.5, followed
			// by an END_GAME plate at 0.
			if (this.totalTime >= this.GetCurrentLevel().duration)
			{
				platePosition.type = PlateType.END_GAME;
				this.totalTime = this.GetCurrentLevel().start;
			}
			else
			{
				platePosition.type = PlateType.TRACK;
			}
			platePosition.time = this.totalTime;
			this.totalTime += this.timeStep;
			platePosition.duration = this.timeStep;
			if (platePosition.type == PlateType.END_GAME)
			{
				// Each completed lap lengthens the per-beat distance, which SwichEndlessMode turns
				// into a higher speed.
				this.distance += this.distanceInc;
			}
			return platePosition;
		}

		public void SwichEndlessMode()
		{
			this.gameMode = GameMode.ENDLESS;
			this.controller.counter.values.loopCount++;
			// Same formula as in Reset but with the grown distance: 8.5 at 120 bpm gives 17 per
			// second.
			this.speed = this.distance * this.GetCurrentLevel().bpm / 60f;
			this.controller.environment.OnEndLess();
			try
			{
				// Endless laps restart the music at the level start, matching the wrapped plate
				// time.
				this.audioSource.time = this.GetCurrentLevel().start;
				Telretor.Audio.Music.Play(this.audioSource, 1, 1);
			}
			catch (Exception exception)
			{
				Debug.LogException(exception, this);
			}
		}

		public virtual void OnGame()
		{
			try
			{
				Debug.Log(string.Concat("OnGame at ", this.currentPosition.time, " MusicID ", this.MusicID));
				// The music is moved to the current plate time so that audio and plates line up;
				// failures are logged rather than thrown.
				this.audioSource.time = this.currentPosition.time;
				Telretor.Audio.Music.Play(this.audioSource, 1, 1);
			}
			catch (Exception exception)
			{
				Debug.LogException(exception, this);
			}
		}

		public void Release()
		{
			Telretor.Audio.Music.Stop(this.audioSource);
		}

		public virtual void OnFinish()
		{
			try
			{
				Telretor.Audio.Music.Stop(this.audioSource);
			}
			catch (Exception exception)
			{
				Debug.LogException(exception, this);
			}
		}

		public virtual void OnPause()
		{
			try
			{
				Debug.Log(string.Concat("MusicID", this.MusicID));
				this.audioSource.Pause();
			}
			catch (Exception exception)
			{
				Debug.LogException(exception, this);
			}
		}

		public void UpdateSeek()
		{
			this.audioSource.time = this.currentPosition.time;
		}

		public virtual void Resume()
		{
			try
			{
				this.audioSource.time = this.currentPosition.time;
				Telretor.Audio.Music.Play(this.audioSource, 1, 1);
			}
			catch (Exception exception)
			{
				Debug.LogException(exception, this);
			}
		}

		public virtual void OnRevive()
		{
			this.OnPause();
		}

		public virtual void Reset()
		{
			this.distance = this.distanceStart;
			LevelData currentLevel = this.GetCurrentLevel();
			this.currentPosition.position = Vector3.zero;
			this.currentPosition.time = currentLevel.start;
			this.totalTime = currentLevel.start;
			// timeStep is seconds per beat and speed is distance per second. With bpm 120 and
			// distance 8 this gives 0.5 s, 16 per second and 97 / 0.5 = 194 plates.
			this.timeStep = 60f / currentLevel.bpm;
			this.speed = currentLevel.bpm * (this.distance / 60f);
			this.currentPosition.index = 1;
			this.numberPlate = (int)(currentLevel.duration / this.timeStep);
		}

		public virtual void OnLose()
		{
			this.OnPause();
		}

		public void PrintInfo()
		{
			// Shows how far the plate time is ahead of the audio playback time.
			this.texts.time.SetData(new string[] { string.Concat(this.currentPosition.time - this.audioSource.time, string.Empty) });
		}

		[Serializable]
		public struct Texts
		{
			public Text time;
		}
	}
}
