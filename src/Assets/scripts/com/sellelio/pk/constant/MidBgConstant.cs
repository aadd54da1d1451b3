/*
 * Horizontal bounds (-600 to 2500) and the two type codes for mid-background pieces.
 */
namespace Assets.scripts.com.sellelio.pk.constant
{
    class MidBgConstant
    {
        public const float left_Border = -600;
        public const float right_Border = 2500;

        public const int midBg_type_1 = 1;
        public const int midBg_type_2 = 2;
    }
}
