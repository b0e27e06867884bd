/*
 * Keeps a stack of ASprite layers inside a ContainerNode, using the order of the Layers list as
 * the drawing order, with index 0 at the bottom. Add puts a sprite on top, enabled, and disables
 * the one below it. Remove re-enables the next sprite down when the top is removed. Every layer
 * subscribes this container, and iteration walks the list from bottom to top.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using CocosSharp;
using Microsoft.Xna.Framework;
using DorreVel.Shared.Renderers.Layouts;
using DorreVel.Shared.Renderers.Themes;

namespace DorreVel.Shared.Renderers.Sprites
{
	public class SpriteLayer : ContainerNode, IEnumerable<ASprite>, IComparable
	{
		public List<ASprite> Layers { get; set; }

		public SpriteLayer () : base() {
			Layers = new List<ASprite>();
			_AutoPosition = true;
		}

        /// <summary>
        /// Each name is mapped through ThemeManager and added in array order, so the last name ends
        /// up on top.
        /// </summary>
        public SpriteLayer(string[] sprites) : this()
        {
            if (sprites.Length > 0)
                foreach (string aSprite in sprites)
                {
                    Add(new ASprite(ThemeManager.Map(aSprite),true));
                }
        }

        public SpriteLayer(List<string> sprites, Action<ASprite> f) : this(sprites.ToArray()) {

		}

		public IEnumerator<ASprite> GetEnumerator () {
			return Layers.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator () {
			return GetEnumerator();
		}
		
		public ASprite Insert (int index, string sprite, bool texture = false) {
			ASprite _Sprite = new ASprite(sprite, texture);
			return Insert(index, _Sprite);
		}

		/// <summary>
		/// Renumbers every layer's ZOrder to its list index, then adds the sprite through the
		/// two-argument CCNode AddChild, which skips the container's Resize and auto-positioning.
		/// Both the inserted sprite and the layer just below the top are disabled.
		/// </summary>
		public ASprite Insert (int index, ASprite sprite) {
			Layers.Insert(index, sprite);
			int _order = 0;
			for (int i = 0; i < Layers.Count; i++) {
				Layers[i].ZOrder = i;
				if (Layers[i].Equals(sprite)) {
					_order = Layers[i].ZOrder;
				}
			}
			AddChild(sprite, _order);

			sprite.SetEnabled(false);
			sprite.Subscribe(this);
			if (Layers.Count > 1)
				Layers[Layers.Count - 2].SetEnabled(false);
			return sprite;
		}

		public ASprite Bottom {
			get {
				if (Layers.Count > 0)
					return Layers[0];
				return null;
			}
			set {
				Insert(0, value);
			}
		}

		public ASprite Top {
			get {
				if (Layers.Count > 0)
					return Layers[Layers.Count - 1];
				return null;
			}
			set {
				if (value != null)
					Add(value);
			}
		}

		public ASprite Previous {
			get {
				if (Layers.Count == 1)
					return Top;
				return Layers[Layers.Count - 1];
			}
		}

		/// <summary>
		/// Only indices from 1 to Count-1 are accepted; otherwise nothing happens. The two sprites
		/// swap ZOrder values as well as list slots.
		/// </summary>
		public void Swap (int from, int to) {
			if (from > 0 && to > 0 && from < Layers.Count && to < Layers.Count) {
				ASprite _from = Layers[from];
				ASprite _to = Layers[to];
				int tmpZOrder = _from.ZOrder;
				int tmpOrder = _to.ZOrder;
				_from.ZOrder = tmpOrder;
				_to.ZOrder = tmpZOrder;
				Layers[from] = _to;
				Layers[to] = _from;
			}
		}

		/// <summary>
		/// Accepts indices from 1 to Count-1. Any other index, 0 included, returns null.
		/// </summary>
		public ASprite At (int index) {
			if (index > 0 && index < Layers.Count)
				return Layers[index];
			return null;
		}

		public ASprite Add (ASprite sprite) {
			sprite.SetEnabled(true);
			Layers.Add(sprite);
			AddChild(sprite);
			sprite.Subscribe(this);
			if (Layers.Count > 1)
				Layers[Layers.Count - 2].SetEnabled(false);
			return sprite;
		}

		/// <summary>
		/// If the theme maps the name to an empty string, nothing is added and null is returned.
		/// </summary>
		public ASprite Add (string sprite, bool texture = false) {
            if (ThemeManager.Map(sprite) != "")
            {
                ASprite _Sprite = new ASprite(ThemeManager.Map(sprite), texture);
                Add(_Sprite);
                return _Sprite;
            }
            return null;
		}

		public void Remove(ASprite sprite, bool cleanup = true) {
			if (Layers.Contains(sprite)) {
				// The layer below the removed top becomes the enabled one.
				if (Layers.Count > 1 && sprite.Equals(Top)) {
					Layers[Layers.Count - 2].SetEnabled(true);
				}
				Layers.Remove(sprite);
				RemoveChild(sprite, cleanup);
			}
		}

		/// <summary>
		/// On an empty stack Top is null, so Contains fails and nothing is removed.
		/// </summary>
		public void Remove (bool cleanup = true) {
			Remove(Top, cleanup);
		}

		public bool Contains (ASprite sprite) {
			return Layers.Contains(sprite);
		}	

		/// <summary>
		/// Every comparison reports this layer as the greater one, whatever it is compared with.
		/// </summary>
		public int CompareTo(object obj)
		{
			return 1;
		}
	}
}
