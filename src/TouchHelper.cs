public static class TouchHelper
{
    // True while the pointer is over a menu, so clicks there do not reach the map.
    public static bool isOverMenuItem;
}
