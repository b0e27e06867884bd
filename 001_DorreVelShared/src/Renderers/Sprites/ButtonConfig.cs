/*
 * Pairs a button's label text with the action it runs, both set once in the constructor and
 * exposed read-only; ToString formats both on one line.
 */
using System;
using DorreVel.Shared.Renderers.Sprites;

namespace DorreVel.Shared.Renderers.Sprites
{
    public class ButtonConfig
    {
        public Action Action { get { return _Action; } }
        public string Text { get { return _Text; } }

        private Action  _Action;
        private string  _Text;

        public ButtonConfig(string text, Action action)
        {
            _Action = action;

            _Text = text;
        }

        public override string ToString()
        {
            return string.Format("[ButtonConfig: Action={0}, Text={1}]", Action, Text);
        }
    }
}
