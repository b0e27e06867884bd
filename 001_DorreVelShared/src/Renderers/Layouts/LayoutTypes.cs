// Missing pieces of the app: the alignment of a FlowLayout and the interfaces that scenes,
// components and themes declare.
namespace DorreVel.Shared.Renderers.Layouts
{
    public enum FlowLayoutAlignment
    {
        Left,
        Center,
        Right,
        Top,
        Bottom
    }

    public interface IDrawable
    {
    }

    public interface ISceneEvents
    {
    }

    public interface IComponentEvents
    {
    }
}
