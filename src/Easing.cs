public static class Easing
{
    /// <summary>
    /// Quadratic ease in and out from b to b + c over the duration d, at time t.
    /// </summary>
    public static float QuadEaseInOut(float t, float b, float c, float d)
    {
        if ((t /= d / 2) < 1) return c / 2 * t * t + b;
        return -c / 2 * ((--t) * (t - 2) - 1) + b;
    }
}
