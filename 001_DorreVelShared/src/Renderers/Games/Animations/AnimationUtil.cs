/*
 * Helpers for pausing, resuming or stopping CocosSharp nodes, for fixing sprite blending, and for
 * building frame animations from the current theme's sprite frames.
 */
using CocosSharp;
using System.Collections.Generic;


namespace DorreVel.Shared.Renderers.Games.Animations
{
	public static class AnimationUtil
	{
		/// <summary>
		/// Recurses through all descendants, pausing actions and event listeners at every level;
		/// pauseNode affects only the node itself.
		/// </summary>
		public static void pauseAllActions(CCNode node)
		{
			node.Pause();
			node.PauseListeners();
			if (node.Children != null)
				foreach(CCNode child in node.Children)
				{
					AnimationUtil.pauseAllActions(child);
				}
		}

		public static void resumeAllActions(CCNode node)
		{
			node.Resume();
			node.ResumeListeners();
			if (node.Children != null)
				foreach (CCNode child in node.Children) {
					AnimationUtil.resumeAllActions(child);
				}
		}

		/// <summary>
		/// Stops actions and removes listeners on the node and all descendants. Unlike pause,
		/// removed listeners cannot be resumed.
		/// </summary>
		public static void stopAllActions(CCNode node)
		{
			node.StopAllActions();
			node.RemoveAllListeners();
			if (node.Children != null)
				foreach (CCNode child in node.Children)
				{
					AnimationUtil.stopAllActions(child);
				}
		}

		public static void pauseNode(CCNode node)
		{
			node.Pause();
			node.PauseListeners();
		}

		public static void resumeNode(CCNode node)
		{
			node.Resume();
			node.ResumeListeners();
		}

		/// <summary>
		/// Extension method that switches the sprite to non-premultiplied alpha blending.
		/// </summary>
		public static void fixSpriteTransparencyIssue(this CCSprite sprite)
		{
			sprite.BlendFunc = CCBlendFunc.NonPremultiplied;
		}

		/// <summary>
		/// Looks up frames named prefix plus index, from 0 to frames minus 1, through the active
		/// theme's Map. For example, prefix "coin" with 3 frames maps "coin0", "coin1" and "coin2".
		/// Zero frames gives an animation with no frames.
		/// </summary>
		public static CCAnimation BuildFrameAnimation(string prefix, int frames, float duration)
		{
			var spr = new List<CCSpriteFrame>();

			for(var x = 0; x < frames; x++)
			{
				var spriteFrame = new CCSpriteFrame();

				spriteFrame = CCSpriteFrameCache.SharedSpriteFrameCache[Themes.ThemeManager.getInstance().getTheme().Map(prefix + x)];

				spr.Add(spriteFrame);
			}

			return new CCAnimation(spr, duration);
		}
	}
}
