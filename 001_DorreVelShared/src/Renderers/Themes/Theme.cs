/*
 * Names a visual theme and wraps an AssetMapper that resolves its asset keys. load subscribes the
 * theme to the shared Monitor, dispatches before and after events around the mapper's load, and
 * marks the theme loaded. unload mirrors this and unsubscribes last. The scene and component
 * handlers are empty, and Equals also matches a string equal to the name, ignoring case.
 */
using System;
using SOLRANEX.Games.Monitor;
using DorreVel.Shared.Renderers.Layouts;
using DorreVel.Shared.Renderers.Games;

namespace DorreVel.Shared.Renderers.Themes
{
    public class Theme : ISceneEvents, IComponentEvents
    {
        public string Name { get; set; }
        public AssetMapper Mapper { get; set; }
        private bool _Loaded;

        public Theme(string name)
        {
            // The name is stored upper-cased, so "ocean" becomes "OCEAN".
            this.Name = name.ToUpper();
            this.Mapper = new AssetMapper();
        }

        /// <summary>
        /// The finalizer unloads only a theme still loaded, so an unloaded or never loaded theme
        /// raises no unload events again.
        /// </summary>
        ~Theme()
        {
            if (_Loaded)
                unload();
        }

        public virtual void load()
        {
            // Subscribing first puts the theme in the monitor before any load event is dispatched.
            Monitor<object>.getInstance().Subscribe(this, this);

            Monitor<object>.getInstance().dispatch(this, "onBeforeThemeLoaded");

            Mapper.load();
            // Set after the mapper loads, so the finalizer knows this theme must be unloaded.
            _Loaded = true;

            Monitor<object>.getInstance().dispatch(this, "onAfterThemeLoaded");
        }

        public virtual void unload()
        {
            Monitor<object>.getInstance().dispatch(this, "onBeforeThemeUnloaded");

            Mapper.unload();
            _Loaded = false;

            Monitor<object>.getInstance().dispatch(this, "onAfterThemeUnloaded");

            // Unsubscribes only after the last unload event has gone out.
            Monitor<object>.getInstance().UnSubscribe(this, this);
        }

        public string Map(string key)
        {
            return Mapper.Map(key);
        }

        public override bool Equals(object obj)
        {
            // Both sides are upper-cased, so a theme named "ocean" equals "Ocean"; any non-string
            // falls back to object equality.
            if (obj is string)
            {
                string comparison = obj as string;
                return this.Name.ToUpper().Equals(comparison.ToUpper());
            }
            else
            {
                return base.Equals(obj);
            }
        }

        public void onBeforeSceneDraw(AGameScene scene)
        {
        }

        public void onAfterSceneDraw(AGameScene scene)
        {
        }

        public void onBeforeSceneGraph(AGameScene scene)
        {
        }

        public void onAfterSceneGraph(AGameScene scene)
        {
        }

        public void onBeforeSceneInitialize(AGameScene scene)
        {
        }

        public void onAfterSceneInitialize(AGameScene scene)
        {
        }

        public void onBeforeComponentLayout(UIComponent component, Layout layout)
        {
        }

        public void onAfterComponentLayout(UIComponent component, Layout layout)
        {
        }

        public void onBeforeComponentDraw(UIComponent component)
        {
        }

        public void onAfterComponentDraw(UIComponent component)
        {
        }
    }
}
