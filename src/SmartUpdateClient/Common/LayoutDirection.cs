/*
 * Names two horizontal directions, with left-to-right as zero and default.
 */
namespace SmartUpdateClient.Common
{
    public enum LayoutDirection
    {
        LeftToRight = 0,
        RightToLeft = 1
    }
}
