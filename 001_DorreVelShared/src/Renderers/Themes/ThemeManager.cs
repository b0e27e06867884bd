// Missing piece of the app: the registry of the scenes' themes and the one in use.
using System.Collections.Generic;
using DorreVel.Shared.Renderers.Games;

namespace DorreVel.Shared.Renderers.Themes
{
    /// <summary>
    /// Each scene registers its themes and picks one by name. The picked theme stays current until
    /// another is picked, since the scene left calls unregister after the next one has picked.
    /// </summary>
    public class ThemeManager
    {
        private static ThemeManager _Self;
        private Dictionary<AGameScene, List<Theme>> _Themes = new Dictionary<AGameScene, List<Theme>>();
        private Theme _Current;

        public static ThemeManager getInstance()
        {
            if (_Self == null) _Self = new ThemeManager();
            return _Self;
        }

        /// <summary>
        /// The current theme's name for an asset key.
        /// </summary>
        public static string Map(string key)
        {
            return getInstance().getTheme().Map(key);
        }

        public void register(AGameScene scene, Theme theme)
        {
            if (!_Themes.ContainsKey(scene)) _Themes.Add(scene, new List<Theme>());
            _Themes[scene].Add(theme);
        }

        public Theme SetTheme(AGameScene scene, string name)
        {
            _Current = _Themes[scene].Find(theme => theme.Equals(name));
            return _Current;
        }

        public Theme getTheme()
        {
            return _Current;
        }

        public void unregister(AGameScene scene)
        {
            _Themes.Remove(scene);
        }
    }
}
