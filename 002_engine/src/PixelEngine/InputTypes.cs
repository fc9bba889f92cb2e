/*
 * Input vocabulary for the engine: gesture kinds, touch-point states, a mapping that answers held
 * and just-pressed queries against the input manager, a gesture record, and handler delegate
 * types.
 */
using Microsoft.Xna.Framework;

namespace PixelEngine
{
    public enum EPixGestureType
    {
        Tap = 0,
        Hold = 1,
        Drag = 2,
        Flick = 3,
    }

    public enum EPixTouchState
    {
        Pressed = 0,
        Moved = 1,
        Held = 2,
        Released = 3,
        Invalid = 4,
    }

    public interface IInputMapping
    {
        bool IsDown(PixInputManager inputManager);
        bool WasPressed(PixInputManager inputManager);
    }

    public struct PixGesture
    {
        public Vector2 Position;
        public Vector2 Delta;
        public EPixGestureType GestureType;
    }

    /// <summary>
    /// Per-touch tracking record: start and last positions, per-frame delta and timing, sample
    /// count, and the data for measuring velocity between samples.
    /// </summary>
    internal struct PixTouchStatus
    {
        public int TouchID;
        public Vector2 StartPosition;
        public Vector2 LastPosition;
        public Vector2 LastDelta;
        public float LastSecondsElapsed;
        public float TotalSecondsElapsed;
        public int NumSamples;
        public Vector2 PositionOfLastVelocitySample;
        public float SecondsSinceLastVelocitySample;
        public Vector2 Velocity;
    }

    public delegate void MouseClickHandler(object o, MouseClickEventArgs e);

    public delegate void WheelScrolledHandler(object o, WheelScrolledEventArgs e);

    /// <summary>
    /// Unlike the other handlers this returns a bool result to the caller.
    /// </summary>
    public delegate bool UIGestureEventHandler(object sender, UIGestureEventArgs e);
}
