/*
 * A door entity that either runs a custom action when the player opens it or teleports the
 * interacting entity to a linked door. A teleport puts the entity at the other door's X and aligns
 * its bottom near that door's bottom. It also zeroes horizontal speed and can ask for an instant
 * camera jump. The door sound plays at the louder of the two rooms' volumes, so it can be heard
 * from either side.
 */
using System;
using System.Linq;
using PixelEngine;

namespace AdventureLib
{
    public class Door : InteractableEntity
    {
        Door otherDoor;
        public Door OtherDoor
        {
            get { return otherDoor; }
            set { otherDoor = value; }
        }

        Action openAction;
        public Action OpenAction
        {
            get { return openAction; }
            set { openAction = value; }
        }

        bool instantTransport;
        public bool InstantTransport
        {
            get { return instantTransport; }
            set { instantTransport = value; }
        }

        string doorSound;
        public string DoorSound
        {
            get { return doorSound; }
            set { doorSound = value; }
        }

        float doorEntityYOffset;
        public float DoorEntityYOffset
        {
            get { return doorEntityYOffset; }
            set { doorEntityYOffset = value; }
        }

        public Door() : this("Door")
        {

        } 

        /// <summary>
        /// Uses the whole image as a single frame in a one-frame "Closed" sequence.
        /// </summary>
        public Door(string doorImage)
        {
            PixImage image = PixGame.Instance.GetImage(doorImage);
            Animation = new PixAnimation(image, image.Width, image.Height);
            Animation.AddSequence("Closed", new int[] { 0 });

            ActionString = "Open Door";
            DoorSound = "OpenDoor";
        }

        public override void Interact(PixEntity entity)
        {
            base.Interact(entity);

            // For the player, a set OpenAction replaces teleporting entirely. Non-player entities
            // teleport whenever OtherDoor is set.
            if ((entity is AdventurePlayer) && (OpenAction != null))
            {
                OpenAction();
            }
            else if (OtherDoor != null)
            {
                entity.X = OtherDoor.X;
                // Example: OtherDoor at Y=200 with Height 64, an entity of Height 48, PixelScale 4
                // and offset 0 gives Y=200+16+4=220, putting the entity's bottom one pixel scale
                // below the door's bottom.
                entity.Y = OtherDoor.Y + (OtherDoor.Height - entity.Height) + PixGame.PixelScale + DoorEntityYOffset;
                entity.DX = 0;

                // Only the camera's focus entity triggers the jump, and only on doors marked
                // InstantTransport.
                if (instantTransport && (entity == AdventureGame.Instance.CameraFocusEntity))
                {
                    AdventureGame.Instance.MoveCameraInstantly = true;
                }

                if (DoorSound != null)
                {
                    // Both this door and OtherDoor need a Room here, because their volumes are
                    // read.
                    PixGame.Instance.PlaySound(DoorSound, Math.Max(this.Room.Volume, OtherDoor.Room.Volume));
                }
            }
        }
    }
}
