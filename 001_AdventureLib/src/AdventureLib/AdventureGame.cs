/*
 * Hosts the adventure game. It keeps a name-keyed table of rooms, tracks the active room and the
 * player, and steers the camera toward one focus entity. Entities and the camera find their room
 * by testing a point against each room's rectangle. SetRoom stops the old room before starting the
 * new one, so volumes the old room set are cleared before the new room raises its own. LoadContent
 * must run before PixelParticleSystem is used, because the particle system is created there.
 */
using System;
using System.Collections.Generic;
using PixelEngine;

namespace AdventureLib
{
    public class AdventureGame : PixGame
    {
        Room currentRoom;
        AdventurePlayer player;
        public AdventurePlayer Player
        {
            get { return player; }
            protected set { player = value; }
        }

        bool moveCameraInstantly;
        public bool MoveCameraInstantly
        {
            get { return moveCameraInstantly; }
            set { moveCameraInstantly = value; }
        }

        RoomObject cameraFocusEntity;
        public RoomObject CameraFocusEntity
        {
            get { return cameraFocusEntity; }
            set { cameraFocusEntity = value; }
        }

        PixelParticleSystem pixelParticleSystem;
        public PixelParticleSystem PixelParticleSystem
        {
            get { return pixelParticleSystem; }
            private set { pixelParticleSystem = value; }
        }
        
        /// <summary>
        /// Returns null if the running PixGame is not an AdventureGame.
        /// </summary>
        public static AdventureGame Instance
        {
            get { return PixGame.Instance as AdventureGame; }
        }

        public Room CurrentRoom
        {
            get { return currentRoom; }
        }

        Dictionary<string, Room> rooms = new Dictionary<string, Room>();
        public IEnumerable<Room> AllRooms
        {
            get { return rooms.Values; }
        }

        /// <summary>
        /// UpdateCamera subtracts BottomLetterbox, which raises where the focus entity sits on
        /// screen.
        /// </summary>
        public float TopLetterbox = 0;
        public float BottomLetterbox = 0;

        public AdventureGame(int screenWidth, int screenHeight) : base(screenWidth, screenHeight)
        {
        }

        public override void LoadContent()
        {
            base.LoadContent();
            PixelParticleSystem = new PixelParticleSystem(PixelScale, 256);
        }

        /// <summary>
        /// Adding under an existing name replaces the earlier room in the table.
        /// </summary>
        protected void AddRoom(string name, Room room)
        {
            rooms[name] = room;
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a name that was never added.
        /// </summary>
        public Room GetRoom(string name)
        {
            return rooms[name];
        }

        /// <summary>
        /// Tests the entity's horizontal midpoint at its Y. For example, an entity at X=100 with
        /// Width 40 is tested at x=120.
        /// </summary>
        public Room GetContainingRoom(PixEntity entity)
        {
            return GetContainingRoom(entity.X + entity.Width / 2, entity.Y);
        }

        /// <summary>
        /// Bounds are half-open, so a point exactly on EndX belongs to the room to the right. The
        /// first match in dictionary enumeration order is returned, and null is returned if no room
        /// contains the point.
        /// </summary>
        public Room GetContainingRoom(float x, float y)
        {
            foreach (Room room in AllRooms)
            {
                if ((x >= room.StartX) && (x < room.EndX) && (y >= room.StartY) && (y < room.EndY))
                {
                    return room;
                }
            }
            return null;
        }

        /// <summary>
        /// A null room is ignored. Passing the current room stops it and then starts it again.
        /// </summary>
        protected void SetRoom(Room room)
        {
            if (room != null)
            {
                if (currentRoom != null)
                {
                    currentRoom.Stop();
                }
                currentRoom = room;
                currentRoom.Start();
            }
        }

        public void UpdateCamera()
        {
            // After a teleport, the focus entity's Room still names the old room, so it is
            // recomputed from position before the camera target is derived from it.
            if (MoveCameraInstantly && CameraFocusEntity != null)
            {
                CameraFocusEntity.Room = GetContainingRoom(CameraFocusEntity);
            }

            if (CameraFocusEntity != null && CameraFocusEntity.Room != null)
            {
                float newCameraX = CameraFocusEntity.X - (ScreenWidth / 2);
                // Places the camera so the focus entity's bottom edge lands at ScreenHeight minus
                // BottomLetterbox minus FloorMidOffset from the top of the screen.
                float newCameraY = CameraFocusEntity.Y - ((ScreenHeight - CameraFocusEntity.Height - BottomLetterbox - Room.FloorMidOffset));

                // The camera may show at most 20 pixel-scale units past either room edge; with
                // PixelScale 4 that is 80. The right edge is checked first and the left check is
                // skipped when it fires, so in a room narrower than the screen the right clamp
                // wins.
                float padding = PixGame.PixelScale * 20;
                if (newCameraX + ScreenWidth > CameraFocusEntity.Room.EndX + padding)
                {
                    newCameraX = CameraFocusEntity.Room.EndX + padding - ScreenWidth;
                }
                else if (newCameraX < CameraFocusEntity.Room.StartX - padding)
                {
                    newCameraX = CameraFocusEntity.Room.StartX - padding;
                }

                // The flag is cleared so that only this one update jumps; later updates ease
                // again.
                if (MoveCameraInstantly)
                {
                    MoveCameraInstantly = false;

                    CameraX = newCameraX;
                    CameraY = newCameraY;
                    return;
                }

                // Otherwise each axis eases toward its target, with a Lerp factor of .05 for X and
                // .1 for Y, so Y closes its gap faster. Once within 1 unit the axis snaps to the
                // target so the easing settles exactly.
                if (Math.Abs(CameraX - newCameraX) < 1)
                {
                    CameraX = newCameraX;
                }
                else
                {
                    CameraX = PixUtil.Lerp(CameraX, newCameraX, .05f);
                }
                if (Math.Abs(CameraY  - newCameraY) < 1)
                {
                    CameraY = newCameraY;
                }
                else
                {
                    CameraY = PixUtil.Lerp(CameraY, newCameraY, .1f);
                }
            }
        }
    }
}
