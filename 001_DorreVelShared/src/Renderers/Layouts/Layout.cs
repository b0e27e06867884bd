/*
 * Adds children like ContainerNode but also records each UIComponent child in Components, in the
 * order they were added.
 */
using System.Collections.Generic;
using CocosSharp;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Themes;
using SOLRANEX;
using SOLRANEX.Games;

namespace DorreVel.Shared.Renderers.Layouts
{
    public class Layout : ContainerNode
    {
        public List<UIComponent> Components { get; set; }

        public Layout() : base()
        {
            this.Components = new List<UIComponent>();
        }

        public override void AddChild(CCNode node)
        {
            if (node is UIComponent) this.Components.Add(node as UIComponent);
            base.AddChild(node);
        }
    }
}
