/*
 * Internal enum naming four fade phases: in, show, out and between.
 */
namespace Alone
{
    internal enum EFadeState
    {
        In,
        Show,
        Out,
        Between
    }
}
