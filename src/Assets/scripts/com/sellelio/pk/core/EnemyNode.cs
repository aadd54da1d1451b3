/*
 * Data for one enemy to spawn. The Enemy constructor uses X and Y as its local position and Type
 * for its name and child lookups.
 */
using System;

namespace Assets.scripts.com.sellelio.pk.core
{
    public class EnemyNode
    {
        private int x;
        private int y;
        private int type;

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

        public int Type
        {
            get { return type; }
            set { type = value; }
        }
    }
}
