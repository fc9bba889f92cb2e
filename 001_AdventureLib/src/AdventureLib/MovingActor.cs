/*
 * An actor whose Room follows its position on each update, except on an update where it was
 * stopped at a wall.
 */
using PixelEngine;

namespace AdventureLib
{
    public class MovingActor : Speaker
    {
        public override void Update(float secondsElapsed)
        {
            base.Update(secondsElapsed);

            // The room is looked up after base.Update, so it reflects this update's movement.
            Room newRoom = AdventureGame.Instance.GetContainingRoom(this);

            // While moving, the actor is kept inside the current room's movement range on any side
            // without an exit. A clamp also cancels the room change for this update. Example:
            // StartMoveX=0, X=-3 and no left exit give X=0 and DX=0.
            if (DX != 0)
            {
                if (!Room.HasLeftExit)
                {
                    if (X < Room.StartMoveX)
                    {
                        X = Room.StartMoveX;
                        Stop();
                        newRoom = null;
                    }
                }
                if (!Room.HasRightExit)
                {
                    if (X + Width > Room.EndMoveX)
                    {
                        X = Room.EndMoveX - Width;
                        Stop();
                        newRoom = null;
                    }
                }
            }

            // Outside every room newRoom is null, so the actor keeps its previous Room.
            if (newRoom != null)
                Room = newRoom;
        }

        public virtual void Stop()
        {
            DX = 0;
        }
    }
}
