/*
 * Named integer depth levels from -6 to 6. The DEC entries mirror the positive ones below zero,
 * and each name's number matches its value.
 */
namespace Assets.scripts.com.sellelio.pk.constant
{
    public class DepthConstant
    {
        public const int DEPTH_0 = 0;
        public const int DEPTH_1 = 1;
        public const int DEPTH_2 = 2;
        public const int DEPTH_3 = 3;
        public const int DEPTH_4 = 4;
        public const int DEPTH_5 = 5;
        public const int DEPTH_6 = 6;

        public const int DEPTH_DEC_1 = -1;
        public const int DEPTH_DEC_2 = -2;
        public const int DEPTH_DEC_3 = -3;
        public const int DEPTH_DEC_4 = -4;
        public const int DEPTH_DEC_5 = -5;
        public const int DEPTH_DEC_6 = -6;
    }
}
