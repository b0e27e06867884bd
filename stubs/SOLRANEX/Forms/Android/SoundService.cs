// Replaces the maker's framework (SOLRANEX.Forms.Android): the device's audio player. A plain
// stand-in: it plays nothing and keeps the file, loop, volume and playing state it is given.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SOLRANEX.Forms.Android.Services.Sound
{
	public class SoundService
	{
		/// <summary>
		/// Null until a file is played.
		/// </summary>
		public string CurrentFile { get; private set; }

		public bool IsLooping { get; private set; }

		public bool IsPlaying { get; private set; }

		public float Volume { get; set; } = 1f;

		/// <summary>
		/// Every file a player was told to play, in order (for the host and tests).
		/// </summary>
		public static List<string> Played { get; } = new List<string>();

		public Task PlayAsync(string file, bool loop)
		{
			Played.Add(file);
			CurrentFile = file;
			IsLooping = loop;
			IsPlaying = true;
			return Task.CompletedTask;
		}

		/// <summary>
		/// Resumes the current file, if there is one.
		/// </summary>
		public void Play()
		{
			IsPlaying = CurrentFile != null;
		}

		public void Pause()
		{
			IsPlaying = false;
		}
	}
}
