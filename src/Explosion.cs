/*
 * Records an explosion's centre and radius through setXYR, plus a deletion flag and an 80 by 80
 * boolean grid that each instance allocates with all cells false.
 */
namespace GravityFighters
{
    class Explosion
    {
        public Explosion() { }
        public bool IsDeleted = false;
        public int x;
        public int y;
        public int radius;
        public int size;
        public void setXYR(int lx, int ly, int lradius)
        {
            x = lx;
            y = ly;
            radius = lradius;


        }
        public int getX()
        {
            return x;
        }
        public int getY()
        {
            return y;
        }
        public bool[,] ExplosionMatrix = new bool[80, 80];
    }
}
