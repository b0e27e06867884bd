// Missing piece of the app: the game's sound player. App.cs subscribes it to the Monitor; it plays
// the sound and music messages through SoundService, by the names in AudioFileMapping, and keeps
// the app's home track paused while the game's track is wanted.
using SOLRANEX.Core.IOC;
using SOLRANEX.Core.Services.Caching;
using SOLRANEX.Forms.Android.Services.Sound;

namespace DorreVel.Shared.Audio
{
    /// <summary>
    /// A sound effect and the start of the music read their toggle ("SfxToggle", "MusicToggle")
    /// from the cache; the music toggle messages carry the new state.
    /// </summary>
    public class GameAudioService
    {
        public static GameAudioService Instance { get; } = new GameAudioService();

        private SoundService _Music = new SoundService();
        private string _Track;
        private bool _Playing;

        internal static bool IsOn(string toggle)
        {
            return Resolver.Resolve<ICachingService>().Get(toggle, true);
        }

        public void onPlaySoundEffect(string key)
        {
            var file = AudioFileMapping.GetSoundFileName(key);
            if (file != string.Empty && IsOn("SfxToggle"))
                new SoundService().PlayAsync(file + ".mp3", false);
        }

        public void onPlayMusic(string key)
        {
            _Track = AudioFileMapping.GetSoundFileName(key) + ".mp3";
            _Playing = true;
            UpdateMusic(IsOn("MusicToggle"));
        }

        public void onStopMusic()
        {
            _Playing = false;
            UpdateMusic(IsOn("MusicToggle"));
        }

        public void onMusicToggled(bool on)
        {
            UpdateMusic(on);
        }

        public void onMusicToggledFromFormsPage(bool on)
        {
            UpdateMusic(on);
        }

        public void onSoundEffectsToggled(bool on)
        {
            // Each effect reads the toggle when it plays.
        }

        /// <summary>
        /// Plays the game's track while it is wanted and music is on, else pauses it; the home track
        /// plays only when music is on and the game's track is not wanted.
        /// </summary>
        private void UpdateMusic(bool on)
        {
            if (!_Playing || !on)
                _Music.Pause();
            else if (_Music.CurrentFile != _Track)
                _Music.PlayAsync(_Track, true);
            else
                _Music.Play();
            App.Instance?.SetBackgroundMusic(on && !_Playing);
        }
    }
}
