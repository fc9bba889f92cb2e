/*
 * Lists the input kinds an action prompt can be shown for.
 */
namespace AdventureLib
{
    public enum EActionContextDisplayType
    {
        Keyboard,
        GamePad,
        Touch,
    }
}
