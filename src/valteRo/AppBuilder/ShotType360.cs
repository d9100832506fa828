/*
 * Two-value shot kind; Photo360 comes first, so it is the default.
 */
namespace valteRo.AppBuilder
{
    public enum ShotType360
    {
        Photo360, Video360
    }
}
