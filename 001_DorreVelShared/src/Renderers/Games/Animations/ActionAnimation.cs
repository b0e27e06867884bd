/*
 * Wraps a single delegate as an animation by adding a CCCallFunc action that invokes it on the
 * target.
 */
using DorreVel.Shared.Renderers.Animations;
using CocosSharp;
using System;


namespace DorreVel.Shared.Renderers.Games.Animations {
	public class ActionAnimation : AAnimation {
		public ActionAnimation(CCNode target, Action action) : base(target) {
			Actions.Add(new CCCallFunc(action));
		}
	}
}
