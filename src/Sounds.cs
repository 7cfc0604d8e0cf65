/*
 * Holds fixed sound event IDs as static readonly uint fields. AkaliBaseState copies them into its
 * cast-ID fields, and the states pass them to AkSoundEngine.PostEvent. There are four sets of
 * twelve, named base, Skin12, Skin15 and Skin16, and each set names the same twelve events. One
 * intro ID sits outside the sets. Within a set the fields are in ascending numeric order, not
 * grouped by ability, so look entries up by name.
 */
namespace Akali
{
    class Sounds
    {
        /// <summary>
        /// Belongs to no skin set, so AkaliBaseState's skin switch never picks it.
        /// </summary>
        public static readonly uint Play_Akali_Intro = 1085722857u;
        /// <summary>
        /// AkaliBaseState maps each set's Q_Cast to primaryCastID, E_Mis to secondaryCastID, E_Cast
        /// to jumpCastID, W_Cast to utilityCastID, R1_Cast to specialCastID and R2_Cast to
        /// special2CastID. A new skin set needs all six names to fit its switch.
        /// </summary>
        public static readonly uint Play_Akali_Base_Passive_Proc = 144236299u;
        public static readonly uint Play_Akali_Base_Execute = 607617726u;
        public static readonly uint Play_Akali_Base_Passive_Cast = 910004234u;
        public static readonly uint Play_Akali_Base_R_Hit = 939789095u;
        /// <summary>
        /// Values above 2147483647, such as this one, do not fit in an int. That is why every field
        /// is a uint with the u suffix.
        /// </summary>
        public static readonly uint Play_Akali_Base_W_Cast = 2233524514u;
        public static readonly uint Play_Akali_Base_E_Hit = 2607957012u;
        public static readonly uint Play_Akali_Base_E_Mis = 2675611906u;
        public static readonly uint Play_Akali_Base_Q_Hit = 3068333224u;
        public static readonly uint Play_Akali_Base_R2_Cast = 3086345005u;
        public static readonly uint Play_Akali_Base_R1_Cast = 3320154144u;
        public static readonly uint Play_Akali_Base_Q_Cast = 3654942616u;
        public static readonly uint Play_Akali_Base_E_Cast = 4179231548u;
        /// <summary>
        /// Skin12 set, chosen for skin index 12.
        /// </summary>
        public static readonly uint Play_Akali_Skin12_E_Cast = 1238261587u;
        public static readonly uint Play_Akali_Skin12_Passive_Proc = 1488897492u;
        public static readonly uint Play_Akali_Skin12_R2_Cast = 1557554840u;
        public static readonly uint Play_Akali_Skin12_Passive_Cast = 2051883233u;
        public static readonly uint Play_Akali_Skin12_E_Mis = 2348381447u;
        public static readonly uint Play_Akali_Skin12_E_Hit = 2414653369u;
        public static readonly uint Play_Akali_Skin12_W_Cast = 2894130209u;
        public static readonly uint Play_Akali_Skin12_R1_Cast = 3225965221u;
        public static readonly uint Play_Akali_Skin12_Execute = 3288705599u;
        public static readonly uint Play_Akali_Skin12_Q_Cast = 3494497567u;
        public static readonly uint Play_Akali_Skin12_Q_Hit = 3683309837u;
        public static readonly uint Play_Akali_Skin12_R_Hit = 4061444466u;
        /// <summary>
        /// Skin15 set, chosen for skin indices 9, 10 and 15.
        /// </summary>
        public static readonly uint Play_Akali_Skin15_E_Cast = 118809418u;
        public static readonly uint Play_Akali_Skin15_E_Mis = 701403648u;
        public static readonly uint Play_Akali_Skin15_W_Cast = 748364836u;
        public static readonly uint Play_Akali_Skin15_Passive_Cast = 770320300u;
        public static readonly uint Play_Akali_Skin15_Passive_Proc = 791890865u;
        public static readonly uint Play_Akali_Skin15_R1_Cast = 869652374u;
        public static readonly uint Play_Akali_Skin15_E_Hit = 903573822u;
        public static readonly uint Play_Akali_Skin15_Execute = 1128881008u;
        public static readonly uint Play_Akali_Skin15_R_Hit = 1381426157u;
        public static readonly uint Play_Akali_Skin15_R2_Cast = 1924491615u;
        public static readonly uint Play_Akali_Skin15_Q_Cast = 2327662646u;
        public static readonly uint Play_Akali_Skin15_Q_Hit = 3694815442u;
        /// <summary>
        /// Skin16 set, chosen for skin index 16.
        /// </summary>
        public static readonly uint Play_Akali_Skin16_Q_Cast = 376596011u;
        public static readonly uint Play_Akali_Skin16_Q_Hit = 393156353u;
        public static readonly uint Play_Akali_Skin16_R2_Cast = 700892732u;
        public static readonly uint Play_Akali_Skin16_R1_Cast = 998161177u;
        public static readonly uint Play_Akali_Skin16_Passive_Cast = 1014747677u;
        public static readonly uint Play_Akali_Skin16_Passive_Proc = 1128089600u;
        public static readonly uint Play_Akali_Skin16_R_Hit = 1655114694u;
        public static readonly uint Play_Akali_Skin16_W_Cast = 2579002021u;
        public static readonly uint Play_Akali_Skin16_E_Mis = 3124629091u;
        public static readonly uint Play_Akali_Skin16_E_Hit = 3192283989u;
        public static readonly uint Play_Akali_Skin16_Execute = 3502926203u;
        public static readonly uint Play_Akali_Skin16_E_Cast = 3573813591u;
    }
}
