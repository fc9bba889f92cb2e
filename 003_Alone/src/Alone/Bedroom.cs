/*
 * Builds the attic bedroom on the upper row at X 0. It has two levels. The attic shelf rests on
 * AtticFloor, with a chair given a Yarn item and a stack of crates. The lower floor holds a bed, a
 * painting, a dresser, a side door at the right edge and three kittens. HasObjectRight answers
 * from the player's height and that door. Start runs whenever the room starts and, if the player
 * is here, either lowers the volume on the attic level or speaks a line once.
 */
using AdventureLib;
using PixelEngine;

namespace Alone
{
    public class Bedroom : Room
    {
        /// <summary>
        /// Set once the kitten line has been spoken, so later Starts on the lower floor stay
        /// silent.
        /// </summary>
        private bool saidText;

        public SideDoor SideDoor { get; private set; }
        public float AtticFloor { get; private set; }

        public Bedroom()
            : base(0, -RoomHeight, "Bedroom")
        {
            HasLeftExit = false;
            HasRightExit = true;

            // AtticFloor sits 18 scaled pixels below StartY, and y grows downward. Attic objects
            // are placed at AtticFloor minus their height so their bottom edge rests on it.
            AtticFloor = StartY + (PixGame.PixelScale * 18);
                     
            Chair chair = new Chair();
            chair.X = StartX + (PixGame.PixelScale * 30);
            chair.Y = AtticFloor - chair.Height;
            AddObject(chair);
            // The Yarn is handed to the chair after it is added to the room; what ItemInteract
            // does with it is up to Chair.
            chair.ItemInteract(new Yarn());

            SimpleObject crates = new SimpleObject("Crates");
            crates.X = StartX + (PixGame.PixelScale * 60);
            crates.Y = AtticFloor - crates.Height;
            AddObject(crates);

            Bed bed = new Bed();
            bed.X = StartX + (PixGame.PixelScale * 10);
            bed.Y = FloorMid - bed.Height;
            AddObject(bed);

            
            SimpleObject picture = new SimpleObject("PaintingGirlBedroom");
            picture.X = StartX + (PixGame.PixelScale * 45);
            picture.Y = FloorBack - (PixGame.PixelScale * 20);
            AddObject(picture);

            SimpleObject dresser = new SimpleObject("Dresser");
            dresser.X = StartX + (PixGame.PixelScale * 75);
            dresser.Y = FloorBack - dresser.Height;
            AddObject(dresser);

            this.SideDoor = new SideDoor();
            this.SideDoor.X = EndX - this.SideDoor.Width + PixGame.PixelScale;
            this.SideDoor.Y = FloorFront - this.SideDoor.Height;
            AddObject(this.SideDoor);

            //add some kitties to the bedroom
            for (int i = 0; i < 3; i++)
            {
                // All three kittens start at the same X on the middle floor band. Each is also
                // added to the game-wide Kittens list so code outside this room can reach them.
                Kitten kitten = new Kitten();
                kitten.X = StartX + (PixGame.PixelScale * 20);
                kitten.Y = FloorMid - kitten.Height;
                AddObject(kitten);
                AloneGame.Instance.Kittens.Add(kitten);
            }
        }

        
        public override bool HasObjectRight(float y)
        {
            // Any y smaller than AtticFloor, so higher on screen, returns true. Below the attic
            // floor the result follows whether the side door is open.
            return y < AtticFloor || SideDoor.Open;
        }

        public override void Start()
        {
            base.Start();

            //say the text about not wanting any kittens if the player just arrived
            if (AdventureGame.Instance.Player.Room == this)
            {
                // A player whose bounding box ends above FloorBack counts as being on the attic
                // level. There the room volume drops to 0.2 and firstStart is set true. Otherwise
                // the kitten line shows for 4 seconds, at most once.
                if (AloneGame.Instance.Player.BoundingBox.Bottom < FloorBack)
                {
                    Volume = .2f;
                    firstStart = true;
                }
                else if (!saidText)
                {
                    AloneGame.Instance.Player.SayText("I don't want kittens right now.\nI just want peace and quiet...",4);
                    saidText = true;
                }
            }
        }

        public override void Stop()
        {
            base.Stop();
        }
    }
}
