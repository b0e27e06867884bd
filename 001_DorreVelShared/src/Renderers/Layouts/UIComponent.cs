/*
 * An abstract base for UI pieces that hold child components, an optional background sprite, a
 * layout and a MultiAnimation. Construction needs a registered theme and subscribes that theme to
 * the component through the Monitor. AddComponent subscribes both this component and the theme to
 * the child, and RemoveComponent undoes both and detaches the child. Draw draws each child in turn
 * and attaches it, between before and after events whose first can veto. Setting Layout places it
 * under the background when one exists, and otherwise directly under this component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CocosSharp;
using DorreVel.Shared.Renderers.Animations;
using DorreVel.Shared.Renderers.Sprites;
using DorreVel.Shared.Renderers.Themes;
using SOLRANEX;
using SOLRANEX.Games;

namespace DorreVel.Shared.Renderers.Layouts
{
    public abstract class UIComponent : ContainerNode, IDrawable
    {
        public MultiAnimation Animations { get; set; }

        /// <summary>
        /// Children managed by AddComponent and RemoveComponent, separate from a layout's
        /// Components list.
        /// </summary>
        public List<UIComponent> UIComponents;

        private Layout layout;

        protected ASprite _Background;
        public ASprite Background
        {
            get { return this._Background; }
            set { this._Background = value; }
        }

        public Layout Layout
        {
            get { return this.layout; }
            set 
            {
                // Assigning null is ignored, and the current layout stays.
                if (value != null)
                {
                    Layout layout = (Layout)value;
                    // The return value is not read, so this event notifies listeners but cannot
                    // cancel.
                    SOLRANEX.Games.Monitor.Monitor<object>.getInstance().dispatch(this, "onBeforeComponentLayout", layout);
                    // A layout set again replaces the old one, which leaves the scene.
                    this.layout?.RemoveFromParent();
                    this.layout = layout;
                    if (this.Background != null)
                    {
                        // With a background, the layout goes inside it at z 0 and the background
                        // becomes the child, once.
                        this.Background.AddChild(this.layout, 0);
                        if (this.Background.Parent != this)
                            this.AddChild(this.Background);
                    }
                    else
                    {
                        this.AddChild(this.layout);
                    }
                    SOLRANEX.Games.Monitor.Monitor<object>.getInstance().dispatch(this, "onAfterComponentLayout", this.layout);
                }
            }
        }

        public UIComponent() : base()
        {
            this.UIComponents = new List<UIComponent>();
            this.Animations = new MultiAnimation();
            // Throws when no theme exists, so a theme must be registered before any component is
            // built.
            if (ThemeManager.getInstance().getTheme() == null) throw new NotImplementedException("No theme has been registered yet, register a theme before handling components.");
            SOLRANEX.Games.Monitor.Monitor<object>.getInstance().Subscribe(ThemeManager.getInstance().getTheme(), this);
        }

        /// <summary>
        /// The finalizer runs on the garbage collector's thread, not the game loop, so it hands its
        /// work to the main thread.
        /// </summary>
        ~UIComponent()
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                SOLRANEX.Games.Monitor.Monitor<object>.getInstance().UnSubscribe(this);
                // The copy is needed because RemoveComponent removes from UIComponents, and
                // changing a list while iterating it would throw InvalidOperationException.
                foreach (UIComponent ui in this.UIComponents.ToArray())
                {
                    this.RemoveComponent(ui);
                }
            });
        }

        public void AddComponent(UIComponent component)
        {
            // The parent observes the child, and so does the current theme.
            SOLRANEX.Games.Monitor.Monitor<object>.getInstance().Subscribe(this, component);
            SOLRANEX.Games.Monitor.Monitor<object>.getInstance().Subscribe(ThemeManager.getInstance().getTheme(), component);
            this.UIComponents.Add(component);
        }

        public void RemoveComponent(UIComponent component)
        {
            SOLRANEX.Games.Monitor.Monitor<object>.getInstance().UnSubscribe(this, component);
            SOLRANEX.Games.Monitor.Monitor<object>.getInstance().UnSubscribe(ThemeManager.getInstance().getTheme(), component);
            // Detaches the child with cleanup before dropping it from the list.
            this.RemoveChild(component, true);
            this.UIComponents.Remove(component);
        }

        public virtual void Draw()
        {
            // A listener returning false skips drawing, and no after event is sent.
            if (SOLRANEX.Games.Monitor.Monitor<object>.getInstance().dispatch(this, "onBeforeComponentDraw"))
            {
                foreach (UIComponent component in this.UIComponents)
                {
                    component.Draw();
                    // Each child is drawn before it is attached to this node.
                    this.AddChild(component);
                }
                SOLRANEX.Games.Monitor.Monitor<object>.getInstance().dispatch(this, "onAfterComponentDraw");
            }
        }
    }
}
