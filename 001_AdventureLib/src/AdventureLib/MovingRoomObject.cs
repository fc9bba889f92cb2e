/*
 * A room object whose Room is recomputed from its position before each update. It is then held
 * within the room's movement range on sides where HasObjectLeft or HasObjectRight reports false at
 * its bottom edge.
 */
namespace AdventureLib
{
    public class MovingRoomObject : RoomObject
    {
        public override void Update(float secondsElapsed)
        {
            // The room is assigned before base.Update runs. The checks below dereference it, so
            // the object must lie inside some room at that moment.
            Room = AdventureGame.Instance.GetContainingRoom(this);

            base.Update(secondsElapsed);

            if (!Room.HasObjectLeft(BoundingBox.Bottom))
            {
                if(X < Room.StartMoveX)
                {
                    X = Room.StartMoveX;
                    // Hitting a wall zeroes horizontal speed, so the object does not keep pressing
                    // past the edge on later updates.
                    DX = 0;
                }
            }

            if (!Room.HasObjectRight(BoundingBox.Bottom))
            {
                if (X + Width > Room.EndMoveX)
                {
                    X = Room.EndMoveX - Width;
                    DX = 0;
                }
            }
        }
    }
}
