/*
 * Type codes, layer heights and horizontal bounds for enemies and buildings. The codes sit in
 * bands: 100–102 for Anor, 110–112 for Aatt and 121–122 for buildings.
 */
namespace Assets.scripts.com.sellelio.pk.constant
{
    class EnemyConstant
    {
        public const int Enemy_AnorA = 100;
        public const int Enemy_AnorB = 101;
        public const int Enemy_AnorC = 102;

        public const int Enemy_AattA = 110;
        public const int Enemy_AattB = 111;
        public const int Enemy_AattC = 112;
        public const float Enemy_AattA_speed = 5;

        public const int Building_Aone = 121;
        public const int Building_Atwo = 122;

        /// <summary>
        /// The three layer heights are 300 apart: -160, 140 and 440.
        /// </summary>
        public const float ENEMY_LAYER_ONE_HEIGHT = -160f;
        public const float ENEMY_LAYER_TWO_HEIGHT = 140f;
        public const float ENEMY_LAYER_THR_HEIGHT = 440f;

        public const float left_Border = -500;
        public const float right_Border = 2800;

        //TAG
        public const string enemy = "enemy";
    }
}
