/*
 * Defines a game object that can be picked up, falls, bounces off a floor line and stays inside
 * its room's movement bounds while no ItemContainer holds it. Both constructors set shared
 * defaults, and the image constructor also adds a single-frame animation. Each Update runs the
 * base update first. Only for a free item, it then applies the floor bounce and horizontal
 * clamping. Last, it moves the item to the room it overlaps, unless a clamp happened that frame.
 */
using PixelEngine;

namespace AdventureLib
{
    public class InventoryItem : InteractableEntity
    {
        /// <summary>
        /// Shared across all items and grown by each construction, so every new item gets a
        /// slightly larger depth: the third item built gets 0.302.
        /// </summary>
        private static float depthOffset;
        private float _restitution;
        private float _baseGravity;
        private ItemContainer _container;
        private string _name;
        private string _sound;
        private float _floorLevel;
        private int _size;
        private bool _isInteractable;
        private bool _isNamePlural;
        public float Restitution
        {
            get => _restitution;
            set => _restitution = value;
        }
        public float BaseGravity
        {
            get => _baseGravity;
            set => _baseGravity = value;
        }
        public ItemContainer Container
        {
            get => _container;
            set => _container = value;
        }
        public string Name
        {
            get => _name;
            set => _name = value;
        }
        public string Sound
        {
            get => _sound;
            set => _sound = value;
        }
        public float FloorLevel
        {
            get => _floorLevel;
            set => _floorLevel = value;
        }
        public int Size
        {
            get => _size;
            set => _size = value;
        }
        public bool IsInteractable
        {
            get => _isInteractable;
            protected set => _isInteractable = value;
        }
        public bool IsNamePlural
        {
            get => _isNamePlural;
            set => _isNamePlural = value;
        }
        /// <summary>
        /// Runs the parameterless constructor first, then uses the whole image as one frame, so
        /// frame size equals image size.
        /// </summary>
        public InventoryItem(string imageName) : this()
        {
            var image = PixGame.Instance.GetImage(imageName);
            Animation = new PixAnimation(image, image.Width, image.Height);
            Animation.AddSequence("Default", new int[] { 0 });
            CollisionPriority = 0.1f;
        }
        public InventoryItem()
        {
            Depth = 0.3f + depthOffset;
            depthOffset += 0.001f;
            Restitution = 0.5f;
            // Gravity strength is scaled by the engine's pixel scale.
            BaseGravity = PixGame.PixelScale * 11 * 11;
            Sound = "DefaultItem";
            Size = 1;
            IsInteractable = false;
        }
        public override void AddedToGame()
        {
            base.AddedToGame("InventoryItem");
        }
        public virtual bool CanPickup()
        {
            return true;
        }
        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);
            var room = AdventureGame.Instance.GetContainingRoom(this);
            if (Container == null)
            {
                // The item's bottom edge below FloorLevel means it has reached the floor.
                if (Y + height > FloorLevel)
                {
                    Bounce();
                }
                // With nothing further left in the room, the item is held at StartMoveX and
                // stopped; clearing room keeps Room unchanged this frame.
                if(Room.HasObjectLeft(BoundingBox.Bottom) == false && X < Room.StartMoveX)
                {
                    X = Room.StartMoveX;
                    DX = 0;
                    room = null;
                }
                if (Room.HasObjectRight(BoundingBox.Bottom) == false && X + Width > Room.EndMoveX)
                {
                    X = Room.EndMoveX - Width;
                    DX = 0;
                    room = null;
                }
            }
            if (null != room)
                Room = room;
        }
        /// <summary>
        /// Damps both speeds, reverses vertical motion and snaps the item onto the floor: with
        /// Restitution 0.5, DX 10 and DY 20 become 5 and -10.
        /// </summary>
        public virtual void Bounce()
        {
            DX *= Restitution;
            DY = -DY * Restitution;
            Y = FloorLevel - height;
        }
    }
}
