/*
 * Pairs a neighbouring room with the volume it gets while the owning room is active. Room.Start
 * applies the amount and Room.Stop resets that neighbour to 0.
 */
using PixelEngine;

namespace AdventureLib
{
    public class RoomSoundPropagation
    {
        Room fromRoom;
        public Room FromRoom
        {
            get { return fromRoom; }
            set { fromRoom = value; }
        }

        float amount;
        public float Amount
        {
            get { return amount; }
            set { amount = value; }
        }
    }
}
