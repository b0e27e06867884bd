/*
 * Base theme tied to one scene. load subscribes the theme to that scene's Monitor events before
 * the base load, and unload unsubscribes before the base unload.
 */
using System;
using CocosSharp;
using DorreVel.Shared.Renderers.Animations;
using DorreVel.Shared.Renderers.Themes;
using DorreVel.Shared.Renderers.Sprites;
using SOLRANEX.Games.Monitor;

namespace DorreVel.Shared.Renderers.Games
{
	public abstract class GameTheme : Theme
	{
		public AGameScene Scene { get; set; }

		public GameTheme(AGameScene scene, string name) : base(name) {
			Scene = scene;
		}

		public override void load()
		{
			Monitor<object>.getInstance().Subscribe(this, Scene);
			base.load();
		}
		public override void unload()
		{
			Monitor<object>.getInstance().UnSubscribe(this, Scene);
			base.unload();
		}

		public IAnimation AnimateNegativeFeedback(CCNode node)
		{
			return null;
		}
		public IAnimation AnimateReveal(CCNode node)
		{
			return null;
		}
		public IAnimation AnimateStart(CCNode node)
		{
			return null;
		}
		public IAnimation AnimateEnd(CCNode node)
		{
			return null;
		}
		public IAnimation AnimateHint(CCNode node)
		{
			return null;
		}
	}
}
