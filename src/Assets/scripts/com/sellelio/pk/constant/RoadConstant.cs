/*
 * Road layout numbers: a start point, a segment length of 700, horizontal bounds spanning 4300
 * units, and six road shapes.
 */
namespace Assets.scripts.com.sellelio.pk.constant
{
    class RoadConstant
    {
        //路的前两项坐标
        public const float START_X = -350f;
        public const float START_Y = -100f;

        //每一节路的长度
        public const float length = 700f;

        //每一节路左右边界
        public const float left_Border = -400;
        public const float right_Border = 3900;

        //路形状个数
        public const int Road_Type_Num = 6;
    }
}
