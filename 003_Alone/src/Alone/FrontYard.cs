/*
 * Builds the front yard at column -RoomWidth on the ground row, open on both sides.
 * NextYardGroundLevel, four scaled pixels above EndY, is the base line for the fence, neighbor,
 * sprinkler, dog house and dog. The bushes and tree stand on FloorBack. The constructor links the
 * sprinkler with the neighbor and the dog. HasObjectRight depends only on the side door at the
 * right edge.
 */
using Microsoft.Xna.Framework;
using AdventureLib;
using PixelEngine;

namespace Alone
{
    public class FrontYard : Room
    {
        public SideDoor SideDoor { get; private set; }
        public Neighbor Neighbor { get; private set; }
        public float NextYardGroundLevel { get; private set; }

        public FrontYard()
            : base(-RoomWidth, 0, "FrontYard")
        {
            NextYardGroundLevel = EndY - PixGame.PixelScale * 4;
            HasLeftExit = true;
            HasRightExit = true;

            PlayerSayText = "Mr. Peabody is always mowing.\nHe's so annoying!";

            //front fence
            SimpleObject fence = new SimpleObject("FrontFence");
            // The fence, plants and dog house get explicit Depth values of 0.9, 0.94 and 0.95; the
            // other objects keep whatever default the engine gives.
            fence.Depth = 0.9f;
            fence.X = StartX;
            fence.Y = NextYardGroundLevel - fence.Height;
            AddObject(fence);

            //side door
            this.SideDoor = new SideDoor();
            // This side door overhangs EndX by 3 scaled pixels, two more than the side doors in
            // the bedroom, hallway and laundry room.
            this.SideDoor.X = EndX - this.SideDoor.Width + PixGame.PixelScale*3;
            this.SideDoor.Y = FloorFront - this.SideDoor.Height;
            AddObject(this.SideDoor);

            Neighbor = new Neighbor();
            // The neighbor starts 60 scaled pixels left of the room's right edge, on the yard
            // ground line.
            Neighbor.X = EndX - (PixGame.PixelScale * 60);
            Neighbor.Y = NextYardGroundLevel - Neighbor.Height;
            AddObject(Neighbor);

            
            SimpleObject bush = new SimpleObject("FlowerBush");
            bush.X = StartX + (PixGame.PixelScale * 5);
            bush.Y = FloorBack - bush.Height;
            bush.Depth = 0.94f;
            AddObject(bush);

            FloweringTree tree = new FloweringTree();
            tree.X = StartX + (PixGame.PixelScale * 40);
            tree.Y = FloorBack - tree.Height;
            tree.Depth = 0.94f;
            AddObject(tree);

            bush = new SimpleObject("FlowerBush");
            bush.X = StartX + (PixGame.PixelScale * 60);
            bush.Y = FloorBack - bush.Height;
            bush.Depth = 0.94f;
            AddObject(bush);

            Sprinkler sprinkler = new Sprinkler();
            sprinkler.X = StartX + (PixGame.PixelScale * 90);
            sprinkler.Y = NextYardGroundLevel - sprinkler.Height;
            AddObject(sprinkler);
            // The sprinkler and neighbor reference each other. The dog link is set only on the
            // sprinkler, after the dog exists.
            sprinkler.Neighbor = this.Neighbor;
            this.Neighbor.Sprinkler = sprinkler;

            SimpleObject dogHouse = new SimpleObject("DogHouse");
            dogHouse.X = StartX + (PixGame.PixelScale * 95);
            dogHouse.Y = NextYardGroundLevel - dogHouse.Height;
            dogHouse.Depth = 0.95f;
            AddObject(dogHouse);

            Dog dog = new Dog();
            // The dog is placed relative to the dog house, 4 scaled pixels right of its left edge.
            dog.X = dogHouse.X + (PixGame.PixelScale * 4);
            dog.Y = NextYardGroundLevel - dog.Height;
            AddObject(dog);
            sprinkler.Dog = dog;

        }

        public override bool HasObjectRight(float y)
        {
            // Unlike Bedroom and Hallway, the result does not depend on y.
            return SideDoor.Open;
        }
    }
}
