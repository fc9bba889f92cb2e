/*
 * A room object that shows one image as its only animation frame.
 */
using PixelEngine;

namespace AdventureLib
{
    public class SimpleObject : RoomObject
    {
        public SimpleObject(string textureName)
        {
            InitializeFromSimpleImage(textureName);
        }
    }
}
