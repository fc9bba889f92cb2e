/*
 * One fixed-size area of the world, anchored at StartX/StartY. It has a backdrop, floor lines at
 * three depths, a horizontal movement range, exit flags, its doors and a volume. Start sets its
 * volume to 1 and gives each listed neighbour its propagated volume, and Stop sets them all back
 * to 0. Objects are bound to the room through AddObject, which also records doors. Subclasses set
 * exits, movement range and floor through protected setters.
 */
using System.Collections.Generic;
using PixelEngine;

namespace AdventureLib
{
    public class Room
    {
        /// <summary>
        /// Stays true until the first Stop, so it is still true during the first Start.
        /// </summary>
        protected bool firstStart = true;
        protected List<RoomSoundPropagation> soundPropagation = new List<RoomSoundPropagation>();

        /// <summary>
        /// Every room has the same size: 128 by 48 units scaled by PixelScale, so PixelScale 4
        /// gives 512 by 192. These static values are computed from PixelScale when the class is
        /// initialized.
        /// </summary>
        public static int RoomWidth = 128 * PixGame.PixelScale;
        public static int RoomHeight = 48 * PixGame.PixelScale;
        /// <summary>
        /// Floor lines sit 2, 3 and 4 pixel-scale units above the room's bottom edge for front, mid
        /// and back respectively.
        /// </summary>
        public static int FloorFrontOffset = (PixGame.PixelScale * 2);
        public static int FloorMidOffset = (PixGame.PixelScale * 3);
        public static int FloorBackOffset = (PixGame.PixelScale * 4);

        PixDrawable backdrop;

        float startX;
        public float StartX
        {
            get { return startX; }
            protected set { startX = value; }
        }

        float startY;
        public float StartY
        {
            get { return startY; }
            protected set { startY = value; }
        }

        /// <summary>
        /// The movement range defaults to the full room width in the constructor and can be
        /// narrowed by subclasses.
        /// </summary>
        float startMoveX;
        public float StartMoveX
        {
            get { return startMoveX; }
            protected set { startMoveX = value; }
        }

        float endMoveX;
        public float EndMoveX
        {
            get { return endMoveX; }
            protected set { endMoveX = value; }
        }

        bool hasLeftExit;
        public virtual bool HasLeftExit
        {
            get { return hasLeftExit; }
            protected set { hasLeftExit = value; }
        }

        bool hasRightExit;
        public virtual bool HasRightExit
        {
            get { return hasRightExit; }
            protected set { hasRightExit = value; }
        }

        string playerSayText;
        public string PlayerSayText
        {
            get { return playerSayText; }
            set { playerSayText = value; }
        }

        List<Door> doors;
        public List<Door> Doors
        {
            get { return doors; }
            private set { doors = value; }
        }

        float floor;
        public float Floor
        {
            get { return floor; }
            protected set { floor = value; }
        }

        float volume;
        public float Volume
        {
            get { return volume; }
            protected set { volume = value; }
        }

        public float EndX
        {
            get { return StartX + RoomWidth; }
        }

        public float EndY
        {
            get { return StartY + RoomHeight; }
        }

        /// <summary>
        /// Example with Floor=0 and PixelScale 4: FloorFront=192-8=184, FloorMid=180,
        /// FloorBack=176.
        /// </summary>
        public float FloorFront
        {
            get { return Floor + RoomHeight - FloorFrontOffset; }
        }

        public float FloorMid
        {
            get { return Floor + RoomHeight - FloorMidOffset; }
        }

        public float FloorBack
        {
            get { return Floor + RoomHeight - FloorBackOffset; }
        }

        public Room(float startX, float startY, string backdropName)
        {
            this.StartX = startX;
            this.StartY = startY;
            // Floor starts at the room's top edge, so the floor lines measure down from StartY.
            floor = this.StartY;

            //Load background
            backdrop = new PixDrawable()
            {
                Image = PixGame.Instance.GetImage(backdropName),
                X = StartX,
                Y = StartY,
                Scale = PixGame.PixelScale,
                Depth = 0.98f
            };
            // The backdrop joins the scene at once, whether or not the room is active.
            PixGame.Instance.AddObject(backdrop);

            this.StartMoveX = StartX;
            this.EndMoveX = EndX;

            // A room starts silent; Start raises its volume.
            this.Volume = 0;

            Doors = new List<Door>();
        }

        /// <summary>
        /// The default ignores y and reports the exit flag; overrides can vary the answer with
        /// height.
        /// </summary>
        public virtual bool HasObjectLeft(float y)
        {
            return this.HasLeftExit;
        }

        public virtual bool HasObjectRight(float y)
        {
            return this.HasRightExit;
        }

        /// <summary>
        /// Probes one unit past the edge and one unit below the top, so a neighbour is found only
        /// if its rectangle covers that point. Returns null if no room does.
        /// </summary>
        public Room GetRoomToLeft()
        {
            return AdventureGame.Instance.GetContainingRoom(StartX - 1, StartY + 1);
        }

        public Room GetRoomToRight()
        {
            return AdventureGame.Instance.GetContainingRoom(EndX + 1, StartY + 1);
        }

        /// <summary>
        /// Registers Door objects in Doors. Objects added through the two-argument overload are
        /// never recorded there, even if they are doors.
        /// </summary>
        public void AddObject(RoomObject roomObject)
        {
            roomObject.Room = this;
            AddObject(roomObject, true);

            if (roomObject is Door)
            {
                this.Doors.Add(roomObject as Door);
            }
        }

        public void AddObject(RoomObject roomObject, bool addToScene)
        {
            roomObject.Room = this;
            if (addToScene)
            {
                PixGame.Instance.AddObject(roomObject);
            }
        }

        /// <summary>
        /// While this room is active, fromRoom's volume is set to amount. Duplicates are kept, and
        /// in Start the later entry for the same room wins.
        /// </summary>
        public void PropagateSoundFrom(Room fromRoom, float amount)
        {
            soundPropagation.Add(new RoomSoundPropagation()
            {
                FromRoom = fromRoom,
                Amount = amount
            });
        }

        public virtual void Update(float secondsElapsed)
        {

        }

        public virtual void Start()
        {
            // The neighbours are set after this room's own volume. A neighbour listing this room
            // would only matter when that neighbour starts.
            this.Volume = 1;
            foreach (RoomSoundPropagation p in soundPropagation)
            {
                p.FromRoom.Volume = p.Amount;
            }

            // The line is spoken only if the player is already assigned to this room. It is
            // cleared afterwards, so later visits stay silent.
            if ((AdventureGame.Instance.Player.Room == this) && (PlayerSayText != null))
            {
                AdventureGame.Instance.Player.SayText(PlayerSayText, 4.0f);
                PlayerSayText = null; //Don't let change it to say the same thing again
            }
        }

        /// <summary>
        /// Every listed neighbour goes back to 0. Because SetRoom stops the old room before
        /// starting the new one, a neighbour shared by both rooms ends up with the new room's
        /// amount.
        /// </summary>
        public virtual void Stop()
        {
            this.Volume = 0;
            foreach (RoomSoundPropagation p in soundPropagation)
            {
                p.FromRoom.Volume = 0;
            }
            firstStart = false;
        }
    }
}
