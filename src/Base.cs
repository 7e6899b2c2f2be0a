/*
 * Stores a base's integer map position, set by the constructor.
 */
namespace GravityFighters
{
    public class Base
    {
        public int x;
        public int y;
        public Base(int lx, int ly)
        {
            x = lx;
            y = ly;
        }
    }
}
