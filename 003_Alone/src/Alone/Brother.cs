/*
 * Drives the little brother as a self-running character. Each Update first picks up or drops loose
 * items and checks for the bed. It then damps speed and runs the routine for the current
 * EBrotherBehavior; the Acceleration that routine sets is added back to DX. StayPut and Wander
 * share a random run-and-stop loop, and FollowAndTalk keeps him beside a target. FindObject and
 * FindExit walk him room by room toward a target elsewhere, sharing visitedRooms and backStack as
 * search state. Clean, dry pyjamas put on while he reads set readyForBed, after which he walks to
 * his bed and is removed with InBed set.
 */
using AdventureLib;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using PixelEngine;
using System;
using System.Collections.Generic;

namespace Alone
{
    public class Brother : MovingActor
    {
        /// <summary>
        /// Added to DX every Update while he runs; with the 0.8 damping in Update, speed settles at
        /// five times this value (50 * PixelScale).
        /// </summary>
        private float RunSpeed = 10 * PixGame.PixelScale;
		/// <summary>
		/// Set by the behavior routines and added to DX after damping; zero lets him coast to a
		/// stop.
		/// </summary>
		private float Acceleration;

		/// <summary>
		/// General lines for SaySomething; the comic and car buckets replace it when the player
		/// holds a comic or the target is an RCCar.
		/// </summary>
		private RandomBucket<string> sayTextBucket = new RandomBucket<string>();
        private RandomBucket<string> sayComicTextBucket = new RandomBucket<string>();
        private RandomBucket<string> sayCarTextBucket = new RandomBucket<string>();

		/// <summary>
		/// Time since the last decision; a new one is made once it exceeds secondsToAction.
		/// </summary>
		private float secondsSinceAction;
		private float secondsToAction;
        /// <summary>
        /// Time since he last used an object while wandering; it also gates going through doors.
        /// </summary>
        private float interactSeconds;

		public bool InBed { get; private set; }

		public EBrotherBehavior Behavior { get; private set; }

        private InteractableEntity collidingEntity;

        private RoomObject targetObject;

        /// <summary>
        /// Rooms already chosen during the current search, so FindExit never heads back into them;
        /// only StartFindObject clears it.
        /// </summary>
        private Dictionary<Room, bool> visitedRooms = new Dictionary<Room, bool>();
        /// <summary>
        /// X positions that lead back the way he came; FindExit pops one when no unvisited exit is
        /// left.
        /// </summary>
        private Stack<float> backStack = new Stack<float>();

        private InventoryItem item;

        /// <summary>
        /// Together with itemInteractSeconds, this makes him wait longer before taking the same
        /// item again.
        /// </summary>
        private InventoryItem lastHeldItem;
        private float itemInteractSeconds;

        private bool readyForBed;

        /// <summary>
        /// Where the followed target was last seen on his own floor level, so he can head there
        /// after it changes level.
        /// </summary>
        private float lastTargetX;
        private Room lastTargetRoom;

        /// <summary>
        /// X he is walking toward while searching; needExit asks FindExit to choose a new one, and
        /// backtracking marks a popped backStack position so its door is not pushed again.
        /// </summary>
        private float desiredPosition;
        private bool needExit;
        private bool backtracking;

        public Brother()
        {
			Animation = new PixAnimation(AloneGame.Instance.GetImage("Brother"), 6 * PixGame.PixelScale, 9 * PixGame.PixelScale);

			Animation.AddSequence("Stand", new int[] { 0 });
            Animation.AddSequence("WalkLeft", new int[] { 0, 1 }, 0, true, Step);
            Animation.AddSequence("WalkRight", new int[] { 2, 3 }, 0, true, Step);
            Animation.AddSequence("Read", new int[] { 5, 5, 4, 5, 5, 5, 4 }, 0.75f, true);
			Animation.CurrentSequence.AnimationSpeed = Math.Abs(DX) * 0.02f;

            Depth = 0.19f;

            sayTextBucket.Add("Hi Sis!", 1);
            sayTextBucket.Add("What are you doing?", 1);
            sayTextBucket.Add("Wanna play?", 1);
			sayTextBucket.Add("Running is fun!", 1);
			sayTextBucket.Add("Let's race!", 1);
			sayTextBucket.Add("I'm the fastest!", 1);
			// The trailing line break is kept because SaySomething appends the player's item to
			// this line.
			sayTextBucket.Add("Whatcha doing with\n", 1);

            sayComicTextBucket.Add("Can I have that Comic?", 1);
            sayComicTextBucket.Add("I want to read that Comic!", 1);
            sayComicTextBucket.Add("That Comic is my favorite.", 1);

            sayCarTextBucket.Add("Vroom!", 1);
            sayCarTextBucket.Add("Zoom Zoom!", 1);

            Behavior = EBrotherBehavior.StayPut;
            ActionString = "Tickle Brother";
            CollisionPriority = 0.5f;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            // Targets must already hold at least one entry; he goes just before the last one,
            // which keeps its place as the kitten's last choice.
            Kitten.Targets.Insert(Kitten.Targets.Count - 1, this);
        }

        public override void RemovedFromGame()
        {
            base.RemovedFromGame();
            Kitten.Targets.Remove(this);
        }

		/// <summary>
		/// Only pyjamas are accepted, which lets ItemInteract cast without a null check.
		/// </summary>
		public override bool CanItemInteract(InventoryItem item)
		{
            return (item is Pyjamas);
		}

		public override string GetItemInteractText(InventoryItem item)
        {
            return "Put Pyjamas on Brother";
        }

		public override bool ItemInteract(InventoryItem item)
		{
            // The pyjamas must be clean, dry, and put on while he reads; every failure makes the
            // player say why and leaves the item with her.
            var pj = item as Pyjamas;
            
            if (!pj.Clean)
            {
                AloneGame.Instance.Player.SayText("Not while they are dirty!", 2);
                return false;
            }

            if (pj.Wet)
            {
                AloneGame.Instance.Player.SayText("Not while they are wet!", 2);
                return false;
            }
            
            if (Behavior != EBrotherBehavior.Read)
            {
                AloneGame.Instance.Player.SayText("I need to get him to sit still first.", 2);
                // Being disturbed while not reading sends him wandering, which also drops whatever
                // he holds.
                StartWander();
                return false;
            }

            // Success swaps his sprite sheet, takes the pyjamas from the player, and starts a
            // three-second wait that the Read branch of Update checks.
            Animation.SpriteSheetImage = Image = AloneGame.Instance.GetImage("BrotherPyjamas");
            PixGame.Instance.PlaySound("Zipper", Room.Volume);
            AloneGame.Instance.Player.Item = null;
            readyForBed = true;

            secondsToAction = 3;
            secondsSinceAction = 0;

			return true;
		}

		/// <summary>
		/// Tickling sends him wandering unless he is ready for bed; StartWander also drops a held
		/// item, so a comic he is reading is lost this way.
		/// </summary>
		public override void Interact(PixEntity entity)
		{
            SayText("Hee hee!", 2);

            if (!readyForBed)
            {
                StartWander();
            }
		}

		/// <summary>
		/// Starts following the player.
		/// </summary>
		public void Activate()
        {
            Behavior = EBrotherBehavior.FollowAndTalk;
            targetObject = AloneGame.Instance.Player;
        }
           
        /// <summary>
        /// Animation callback for the walk sequences; the step sound plays only when he is in the
        /// room on screen.
        /// </summary>
        private void Step()
        {
            if (Room == AloneGame.Instance.CurrentRoom)
            {
                PixGame.Instance.PlaySound("Step");
            }
        }

		public override void Stop()
		{
            base.Stop();
            // Makes the next Wander decision come after half a second.
            secondsToAction = 0.5f;
		}

		public override void Update(float secondsElapsed)
        {
            // His room is recomputed from his position first, so every later check in this frame
            // uses the room he has just walked into.
            Room = AloneGame.Instance.GetContainingRoom(this);

            base.Update(secondsElapsed);

            itemInteractSeconds += secondsElapsed;
            secondsSinceAction += secondsElapsed;

            // Items are handled only in the player's room or in his target's room.
            if (Room == AloneGame.Instance.Player.Room || (targetObject != null && Room == targetObject.Room))
            {
                if (item == null && !(item is RCCarAsItem) && !readyForBed)
                {
                    InventoryItem collidingItem = PixGame.Instance.CheckCollision(this, "InventoryItem") as InventoryItem;
                    // Takes a size-1 item that is not moving. In the laundry room only detergent
                    // counts, and only a comic may be taken out of a container. The same item can
                    // be taken again only after 10 seconds, another one after 2.
                    if (collidingItem != null && 
                        collidingItem.Size == 1 && 
                        collidingItem.DX == 0 && 
                        (!(Room is LaundryRoom) || (collidingItem is Detergent)) && 
                        (itemInteractSeconds > 10 || (itemInteractSeconds > 2 && collidingItem != lastHeldItem)) &&
                        (collidingItem is ComicBook || collidingItem.Container == null))
                    {
                        item = collidingItem;
                        if (item.Container != null)
                        {
                            item.Container.RemoveItem(true);
                        }
                        PixGame.Instance.RemoveObject(item);
                        SayText("Cool, " + (item.IsNamePlural ? "some " : "a ") + item.Name + "!", 2);
                        lastHeldItem = item;
                        itemInteractSeconds = 0;
                        PixGame.Instance.PlaySound(item.Sound, Room.Volume);

                        // A comic makes him sit and read; returning here skips damping and the
                        // behavior switch for this frame.
                        if (item is ComicBook)
                        {
                            Behavior = EBrotherBehavior.Read;
                            DX = 0;
                            Acceleration = 0;
                            Animation.PlaySequence("Read");
                            return;
                        }
                    }
                }
                else if (item != null && !(item is ComicBook) && itemInteractSeconds > 5 && X > Room.StartX + 50 * PixGame.PixelScale && X < Room.EndX - 50 * PixGame.PixelScale)
                {
                    // A non-comic item becomes boring after 5 seconds and is dropped only when he
                    // is at least 50 scaled pixels from both room edges.
                    SayText((item.IsNamePlural ? "These " : "This ") + item.Name + (item.IsNamePlural ? " are" : " is") + " boring!", 2);
                    DropItem();
                }
            }

            collidingEntity = PixGame.Instance.CheckCollision(this, "Interactable") as InteractableEntity;

            // Reaching his bed while ready ends his part: the bed shows him in it and he leaves
            // the game.
            if (collidingEntity is BrotherBed && readyForBed)
            {
                collidingEntity.Animation.PlaySequence("BrotherInBed");
                PixGame.Instance.RemoveObject(this);
                InBed = true;
                return;
            }

            // The old DX lets the walk animation change only when the direction flips, instead of
            // restarting every frame.
            var oldDX = DX;
            // Damping is applied per call, whatever the elapsed time.
            DX *= 0.8f;

            switch (Behavior)
            {
                case EBrotherBehavior.StayPut:
                case EBrotherBehavior.Wander:
                    Wander(secondsElapsed);
                    break;

                case EBrotherBehavior.FindObject:
                    FindObject(secondsElapsed);
                    break;

				case EBrotherBehavior.FollowAndTalk:
                    FollowAndTalk(secondsElapsed);
					break;

                case EBrotherBehavior.Read:
                    // Three seconds after the pyjamas go on, he heads for his own bed; the comic
                    // is cleared rather than dropped into the room.
                    if (readyForBed && secondsSinceAction > secondsToAction)
                    {
                        SayText("I'm going to bed!", 2);
                        item = null;
                        StartFindObject((AloneGame.Instance.GetRoom("BedroomBrother") as BedroomBrother).BrotherBed);
                    }
                    break;
			}

            // While reading, Acceleration is not applied and the walk animations stay off.
            if (Behavior != EBrotherBehavior.Read)
            {
                DX += Acceleration;

                if (DX > 0 && oldDX <= 0)
                {
                    Animation.PlaySequence("WalkRight");
                }
                if (DX < 0 && oldDX >= 0)
                {
                    Animation.PlaySequence("WalkLeft");
                }

                // Animation speed follows his speed, so at 50 * PixelScale the walk cycle runs at
                // PixelScale.
                Animation.CurrentSequence.AnimationSpeed = Math.Abs(DX) * 0.02f;

                // Closed side doors are opened as he touches them, so they never block him.
                if (collidingEntity is SideDoor && !((collidingEntity as SideDoor).Open))
                {
                    (collidingEntity as SideDoor).Interact(this);
                }
            }
        }

        /// <summary>
        /// Throws the held item up and forward from just beside him, puts it back in his room, and
        /// resets the item timer.
        /// </summary>
        private void DropItem()
        {
            if (item != null)
            {
                item.X = X + 3 * PixGame.PixelScale;
                item.Y = Y + 3 * PixGame.PixelScale;
                item.DX = 15 * PixGame.PixelScale;
                item.DY = -20 * PixGame.PixelScale;
                item.Gravity = item.BaseGravity;
                item.FloorLevel = Y + Height;
                item.Room = Room;
                PixGame.Instance.AddObject(item);

                PixGame.Instance.PlaySound(item.Sound, Room.Volume);

                item = null;
                itemInteractSeconds = 0;
            }
        }

		public void StartWander()
		{
			Animation.PlaySequence("WalkLeft");
			Behavior = EBrotherBehavior.Wander;
			targetObject = null;
            DropItem();
		}

		/// <summary>
		/// Shared by StayPut and Wander; only Wander seeks the player, talks, or uses objects.
		/// </summary>
		private void Wander(float secondsElapsed)
        {
            // A furnace stops him only while he moves left.
            var furnace = PixGame.Instance.CheckCollision(this, "Interactable") as Furnace;
            if (furnace != null && DX < 0)
            {
                DX = 0;
                Acceleration = 0;
                return;
            }

            if (Behavior == EBrotherBehavior.Wander)
            {
                // Seeing the player with a comic, or the random draw falling below 0.001, starts a
                // search for the player.
                if (AloneGame.Instance.Player.Item is ComicBook || PixGameBase.Random.Next() < 0.001f)
                {
                    StartFindObject(AloneGame.Instance.Player);
                    return;
                }
            }

            interactSeconds += secondsElapsed;

            if (secondsSinceAction > secondsToAction)
            {
                secondsSinceAction = 0;
                // The next decision comes after 2 plus three times a random draw.
                secondsToAction = 2 + PixGameBase.Random.Next() * 3;

                // A draw under 0.6 makes him run in a random direction; otherwise he stands for 2
                // seconds and may talk.
                if (PixGameBase.Random.Next() < 0.6f)
                {
                    if (PixGameBase.Random.Next() < 0.5f)
                    {
                        Acceleration = RunSpeed;
                    }
                    else
                    {
                        Acceleration = -RunSpeed;
                    }
                }
                else
                {
                    Acceleration = 0;
                    
                    // Talks only when he is on screen, not already speaking, and within 50 scaled
                    // pixels of the player.
                    if (Behavior == EBrotherBehavior.Wander && !Speaking && 
                        Room == AloneGame.Instance.CurrentRoom && 
                        GetDistance(AloneGame.Instance.Player) < 50 * PixGame.PixelScale)
                    {
                        SaySomething();
                    }
                 
                    secondsToAction = 2;
                }
            }

            if (Behavior == EBrotherBehavior.Wander && collidingEntity != null)
            {
                // Other objects are used only in the player's room, more than a second after the
                // last use, and on a random draw under 0.04.
                if (interactSeconds > 1 && Room == AloneGame.Instance.Player.Room && 
                    !(collidingEntity is Door) && !(collidingEntity is SideDoor) && !(collidingEntity is SideWindow) && 
                    PixGameBase.Random.Next() < 0.04f)
                {
                    collidingEntity.Interact(this);
                    Acceleration = 0;
                    interactSeconds = 0;
                }
                // Doors need more than 3 seconds since his last use and movement; he drops his
                // item, goes through, and pauses for one second.
                if (collidingEntity is Door && interactSeconds > 3 && DX != 0 && PixGameBase.Random.Next() < 0.04f)
                {
                    DropItem();
                    collidingEntity.Interact(this);
                    Acceleration = 0;
                    secondsSinceAction = 0;
                    secondsToAction = 1;
                }
            }
        }
			
        /// <summary>
        /// Picks a spot just behind the target and accelerates toward it, stopping inside a
        /// 5-scaled-pixel band so he does not jitter around it.
        /// </summary>
        private void FollowAndTalk(float secondsElapsed)
        {
            float desiredX = 0;

            var targetBottom = targetObject.BoundingBox.Bottom;

            // A different bottom means the target is on another floor level.
            if (targetBottom != BoundingBox.Bottom)
            {
                // If he already stands in the room where it was last seen, a full search starts;
                // otherwise he walks to its last known X.
                if (Room == lastTargetRoom)
                {
                    StartFindObject(targetObject);
                    return;
                }
                else
                {
                    desiredX = lastTargetX;
                }
            }
            else
            {
                lastTargetX = targetObject.X;
                lastTargetRoom = targetObject.Room;

                // With a target moving right he aims 10 scaled pixels left of it; otherwise 10
                // pixels past its right edge.
                if (targetObject.DX > 0)
                {
                    desiredX = targetObject.X - 10 * PixGame.PixelScale;
                }
                else
                {
                    desiredX = targetObject.BoundingBox.Right + 10 * PixGame.PixelScale;
                }
                if (!Speaking && PixGameBase.Random.Next() < 0.01f)
                {
                    SaySomething();
                }

                // Rarely gives up following, unless the target is an RCCar or the player holds a
                // comic.
                if (!(targetObject is RCCar) && !(AloneGame.Instance.Player.Item is ComicBook) && PixGameBase.Random.Next() < 0.001f)
                {
                    Behavior = EBrotherBehavior.Wander;
                }
            }

            if (Math.Abs(X - desiredX) < 5 * PixGame.PixelScale)
            {
                Acceleration = 0;
            }
            else if (X < desiredX)
            {
                Acceleration = RunSpeed;
            }
            else
            {
                Acceleration = -RunSpeed;
            }
        }

        /// <summary>
        /// Chooses the line by context: RCCar target, then a comic held by the player, then general
        /// chatter.
        /// </summary>
        private void SaySomething()
        {
            string text;

            if (targetObject is RCCar)
            {
                text = sayCarTextBucket.Choose();
            }
            else if (AloneGame.Instance.Player.Item is ComicBook)
            {
                text = sayComicTextBucket.Choose();
            }
            else
            {
                text = sayTextBucket.Choose();
                // This line is finished with the player's item, so an item named Sock gives
                // "Whatcha doing with" followed by a new line and "that Sock?". With empty hands
                // he stays silent this time.
                if (text.StartsWith("Whatcha"))
                {
                    if (AloneGame.Instance.Player.Item == null)
                    {
                        return;
                    }

                    text += (AloneGame.Instance.Player.Item.IsNamePlural ? "those " : "that ") + AloneGame.Instance.Player.Item.Name + "?";
                }
            }


            SayText(text, 2);
        }



        /// <summary>
        /// Resets the search so every room can be chosen again, except the current one, which
        /// counts as visited. needExit makes the next FindObject choose an exit.
        /// </summary>
        public void StartFindObject(RoomObject target)
        {
            targetObject = target;
            Behavior = EBrotherBehavior.FindObject;
            visitedRooms.Clear();
            backStack.Clear();
            needExit = true;
            visitedRooms[Room] = true;

            DropItem();
        }

        /// <summary>
        /// Once he is in the target's room, he walks to the middle of his bed, or switches to
        /// FollowAndTalk for any other target. Otherwise he walks to the chosen exit, and arriving
        /// within 2 scaled pixels triggers the next step.
        /// </summary>
        private void FindObject(float secondsElapsed)
        {
            if (Room == targetObject.Room)
            {
                if (targetObject is BrotherBed)
                {
                    needExit = false;
                    desiredPosition = targetObject.MidX;
                }
                else
                {
                    // Zeroed timers let FollowAndTalk and a later Wander start fresh.
                    secondsSinceAction = 0;
                    secondsToAction = 0;
                    interactSeconds = 0;
                    Behavior = EBrotherBehavior.FollowAndTalk;
                    Acceleration = 0;
                    return;
                }
            }

            if (needExit)
            {
                FindExit();
            }

            if (Math.Abs(X - desiredPosition) < 2 * PixGame.PixelScale)
            {
                // When the stop is a door, he uses it; the centre of its other side is pushed so
                // backtracking returns through the same door.
                if (collidingEntity is Door)
                {
                    var door = (collidingEntity as Door).OtherDoor;
                    collidingEntity.Interact(this);

                    if (!backtracking)
                    {
                        backStack.Push(door.X + door.Width / 2f);
					}
                   
                }
                // Any arrival, backtracked or not, makes the next frame choose a new exit.
                backtracking = false;
                needExit = true;
            }
            else if (desiredPosition < X)
            {
                Acceleration = -RunSpeed;
            }
            else
            {
                Acceleration = RunSpeed;
            }
        }

        /// <summary>
        /// Greedy choice among exits into unvisited rooms: the one whose far side is closest in a
        /// straight line to the target wins. Doors are checked first, then the left and right
        /// edges, and ties keep the earlier one. For example, door exits at 120 and 80 from the
        /// target lead to the 80 door.
        /// </summary>
        private void FindExit()
        {
            needExit = false;
            float bestDistance = float.MaxValue;

            Room bestRoom = null;

            float bestPosition = 0;
            float bestNoBacktrackPosition = 0;
            bool useNoBacktrackPosition = false;

            // The target is measured at its X and its bottom, so floor level counts in the
            // distance.
            var targetVector = new Vector2(targetObject.X, targetObject.BoundingBox.Bottom);

            foreach (var door in Room.Doors)
            {
                if (door.OtherDoor != null && !visitedRooms.ContainsKey(door.OtherDoor.Room))
                {
                    var dist = Vector2.Distance(new Vector2(door.OtherDoor.X, door.OtherDoor.BoundingBox.Bottom), targetVector);
                    if (dist < bestDistance)
                    {
                        bestDistance = dist;
                        // For a door he walks to its centre on this side; its back position is
                        // pushed only after he goes through.
                        bestPosition = door.X + door.Width / 2f;
                        bestRoom = door.OtherDoor.Room;
                        useNoBacktrackPosition = false;
                    }
                }
            }

            if (Room.HasLeftExit && !visitedRooms.ContainsKey(Room.GetRoomToLeft()))
            {
                var dist = Vector2.Distance(new Vector2(Room.StartX, Room.FloorMid), targetVector);
                if (dist < bestDistance)
                {
                    bestDistance = dist;
                    // Edge exits place him fully past the edge. The pushed point lies just inside
                    // this room's edge, so backtracking walks him back in.
                    bestPosition = Room.StartX - Width - 2 * PixGame.PixelScale;
                    bestRoom = Room.GetRoomToLeft();
                    bestNoBacktrackPosition = Room.StartX + 2 * PixGame.PixelScale;
                    useNoBacktrackPosition = true;
                }
            }

            if (Room.HasRightExit && !visitedRooms.ContainsKey(Room.GetRoomToRight()))
            {
                var dist = Vector2.Distance(new Vector2(Room.EndX, Room.FloorMid), targetVector);
                if (dist < bestDistance)
                {
                    bestDistance = dist;
                    bestPosition = Room.EndX + 2 * PixGame.PixelScale;
                    bestRoom = Room.GetRoomToRight();
                    bestNoBacktrackPosition = Room.EndX - Width - 2 * PixGame.PixelScale;
                    useNoBacktrackPosition = true;
                }
            }

            if (bestRoom != null)
            {
                desiredPosition = bestPosition;
                // The chosen room is marked visited at once, so a later search step cannot pick it
                // again.
                visitedRooms[bestRoom] = true;
                if (useNoBacktrackPosition)
                {
                    backStack.Push(bestNoBacktrackPosition);
                }
            }
            else
            {
                // With no unvisited exit he retraces his steps; with nothing left to retrace, the
                // whole search restarts from this room.
                if (backStack.Count > 0)
                {
                    desiredPosition = backStack.Pop();
                    backtracking = true;
                }
                else
                {
                    StartFindObject(targetObject);
                }
            }
        }
    }
}
