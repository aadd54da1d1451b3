/*
 * Plain data for one building to place: integer x, y and a type code. The Building constructor
 * reads the type to name the object and choose its colliders.
 */
namespace Assets.scripts.com.sellelio.pk.core
{
    public class BuildNode
    {
        private int x;
        private int y;
        private int buildType;

        public int X
        {
            get { return x; }
            set { x = value; }
        }

        public int Y
        {
            get { return y; }
            set { y = value; }
        }

        public int BuildType
        {
            get { return buildType; }
            set { buildType = value; }
        }
    }
}
