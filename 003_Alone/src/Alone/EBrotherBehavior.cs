/*
 * Names five behavior modes, from staying put to following and talking or reading.
 */
using PixelEngine;

namespace Alone
{
    public enum EBrotherBehavior
    {
        StayPut,
        Wander,
        FindObject,
        FollowAndTalk,
        Read
    };
}
