/*
 * Process-wide holder of IAnimation objects that also connects observers to the shared Monitor,
 * with itself as the subject.
 */
using System.Collections.Generic;
using SOLRANEX.Games.Monitor;
using Xamarin.Forms;
using DorreVel.Shared.Renderers.Animations;

namespace DorreVel.Shared.Renderers.Games.Animations {
	public class AnimationManager : IMonitor {
		private static AnimationManager _Self;

		List<IAnimation> Animations { get; set; }

		#region constructors
		protected AnimationManager() {
			Animations = new List<IAnimation>();
		}

		/// <summary>
		/// Creates the single instance on first call and returns the same one afterwards.
		/// </summary>
		public static AnimationManager getInstance() {
			if (_Self == null) _Self = new AnimationManager();
			return _Self;
		}
		#endregion constructors

		public void Add(IAnimation animation) {
			Animations.Add(animation);
		}

		public static void factory() {

		}

		public System.IDisposable Subscribe(object observer) {
			return Monitor<object>.getInstance().Subscribe(observer, this);
		}

		public void UnSubscribe(object observer) {
			Monitor<object>.getInstance().UnSubscribe(observer, this);
		}

		public void Dispatch(string function, object[] parameters) {
			Monitor<object>.getInstance().dispatch(this, function, parameters);
		}

		public void Dispatch(string function) {
			// Passes an empty parameter array, never null, to the Monitor dispatch.
			Dispatch(function, new object[] { });
		}
	}
}
