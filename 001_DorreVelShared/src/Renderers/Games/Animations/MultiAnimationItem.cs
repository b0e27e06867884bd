/*
 * Wraps an animation with a group and an order so items can be sorted: first by Group, then by
 * Order within a group.
 */
using System;
using DorreVel.Shared.Renderers.Animations;

namespace DorreVel.Shared.Renderers.Games.Animations {
	public class MultiAnimationItem : IComparable {
		public IAnimation Animation { get; set; }
		public int Group { get; set; }
		public int Order { get; set; }

		public MultiAnimationItem(IAnimation animation) {
			Animation = animation;
			Group = 1;
			Order = 1;
		}
		/// <summary>
		/// Note the parameter order: order comes before group.
		/// </summary>
		public MultiAnimationItem(IAnimation animation, int order, int group) : this(animation) {
			Order = order;
			Group = group;
		}

		/// <summary>
		/// For example, an item with group 1 and order 3 sorts before an item with group 2 and
		/// order 1. Any object that is not a MultiAnimationItem compares as -1.
		/// </summary>
		public int CompareTo(object obj) {
			MultiAnimationItem item = obj as MultiAnimationItem;
			if (item != null) {
				int _c = Group.CompareTo(item.Group);
				if (_c != 0)
					return _c;

				return Order.CompareTo(item.Order);
			}
			else
				return -1;
		}
	}
}
