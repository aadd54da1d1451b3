/*
 * Integer x, y and type for one road piece. It holds data only and places no checks on the values,
 * so any range rules come from the code that fills it.
 */
using System;

namespace Assets.scripts.com.sellelio.pk.core
{
    /// <summary>
    /// 地图结构
    /// </summary>
    class RoadNode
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
