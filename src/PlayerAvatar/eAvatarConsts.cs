/*
 * Lists avatar face parts, main and body parts, player types, colours and animation clips.
 * Attributes on the members carry resource-name format strings, identifiers, material-slot indices
 * and clip labels. The formats use .NET composite placeholders such as {0:d3}, so each part and
 * colour number fills a zero-padded name. Members named Kind follow the last ordinary entry, so
 * their value counts the entries before them.
 */
using UnityEngine;

namespace PlayerAvatar
{
    public enum FacePart
    {
        /// <summary>
        /// {0:d3} zero-pads to three digits; for example, face base 7 becomes
        /// "FaceBase/face_base_007".
        /// </summary>
        [NameFormat("FaceBase/face_base_{0:d3}")]
        Base,

        [NameFormat("FaceWrinkle/face_wrinkle_{0:d3}")]
        Wrinkle,

        [NameFormat("FaceEye/face_eye_{0:d3}")]
        Eye,

        [NameFormat("FaceEyebrow/face_eyebrow_{0:d3}")]
        Eyebrow,

        [NameFormat("FaceMouth/face_mouth_{0:d3}")]
        Mouth,

        [NameFormat("FaceBeard/face_beard_{0:d3}")]
        Beard,

        Kind,

        // 顔ベースは肌の色 (BodyPart.Skin) と揃える
        [NameFormat("FaceBase/face_base_{0:d3}")]
        Skin = Base,
        NUM = Kind
    }

    public enum MainPart
    {

        /// <summary>
        /// Idnt gives the part's identifier, and NameFormat pads the number to two digits for
        /// bodies ("body03") but to three for heads and hair.
        /// </summary>
        [Idnt("body"),
        NameFormat("body{0:d2}")]
        Body,
        [NameFormat("head{0:d3}"), Idnt("head")]
        Head,
        [Idnt("hair"), NameFormat("hair{0:d3}")]
        Hair,

        Kind
    }


    /// <summary>
    /// Each array in the attributes is indexed by PlayerType: entry 0 is for field players and
    /// entry 1 is for keepers. PlayerMaterialIndex gives the material slot for that player type.
    /// </summary>
    public enum BodyPart
    {
        // インデックス番号
        // 0 フィールドプレイヤー
        // 1 キーパー
        // プレイヤータイプ

        [PlayerNameFormat(
            new[] {
            "skin_{0:d2}",
            "skin_{0:d2}"
        }),
        PlayerMaterialIndex(new[] { 0, 2 })
        ]
        Skin,

        /// <summary>
        /// Two numbers fill the name; for example, a field shirt with arguments 3 and 12 becomes
        /// "field_shirt_03_12".
        /// </summary>
        [PlayerNameFormat(
            new[] {
            "field_shirt_{0:d2}_{1:d2}",
            "keeper_shirt_{0:d2}_{1:d2}"
            }),
        PlayerMaterialIndex(new[] { 4, 0 })
        ]
        Shirt,

        [PlayerNameFormat(
            new[] {
            "pants_{0:d2}_{1:d2}",
            "pants_{0:d2}_{1:d2}"
            }),
        PlayerMaterialIndex(new[] { 3, 4 })
        ]
        Pants,

        [PlayerNameFormat(
            new[] {
            "socks_{0:d2}_{1:d2}",
            "socks_{0:d2}_{1:d2}"
            }),
        PlayerMaterialIndex(new[] { 2, 3 })
        ]
        Socks,

        [PlayerNameFormat(
            new[] {
            "shoes_{0:d2}_{1:d2}",
            "shoes_{0:d2}_{1:d2}"
        }),
        PlayerMaterialIndex(new[] { 1, 1 })
        ]
        Shoes,

        /// <summary>
        /// The field-player entry is -1 with the name "dummy", while a keeper uses slot 5.
        /// </summary>
        [PlayerNameFormat(
            new[] {
            "dummy",
            "keeper_glove_{0:d2}_{1:d2}"
            }),
        PlayerMaterialIndex(new[] { -1, 5 })
        ]
        Gloves,

        /// <summary>
        /// Uses arguments 2 and 0 and skips argument 1. For example, with arguments 7, 4, 1 the
        /// name is "number_01_07".
        /// </summary>
        [PlayerNameFormat(
            new[] {
            "number_{2:d2}_{0:d2}",
            "number_{2:d2}_{0:d2}"
            }),
        PlayerMaterialIndex(new[] { 5, 6 })
        ]
        Number,

        Kind,
        NUM = Kind

    }


    public enum PlayerType
    {
        FieldPlayer,
        GoalKeeper,
        /// <summary>
        /// Kind is 2, the length of each per-player array in the BodyPart attributes.
        /// </summary>
        Kind
    }

    /// <summary>
    ///  モデル色参照。
    ///  色の種類だけ
    /// </summary>
    public enum ColorType
    {
        Red,
        Blue,
        Green,
        Yellow,
        White,
        Black,
        Purple,
        Orange,
        Aquamarine,
        Pink,
        NavyBlue,
        Gray,
        /// <summary>
        /// Gold is 12. Values 13 to 29 have no name before EtcStart (30), and Kind is set to 40
        /// rather than counting the members.
        /// </summary>
        Gold,
        EtcStart = 30,
        Kind = 40
    }

    // アニメーションid
    public enum AnimationId
    {
        // field
        [Label("stand")]
        F_Stand,
        [Label("walk")]
        F_Walk,
        [Label("halfspeed")]
        F_Halfspeed,
        [Label("fullspeed")]
        F_Fullspeed,
        [Label("slidingRight")]
        F_SlidingRight,
        [Label("slidingLeft")]
        F_SlidingLeft,
        [Label("jumpA")]
        F_JumpA,
        [Label("jumpB")]
        F_JumpB,
        [Label("trapARight")]
        F_TrapARight,
        [Label("trapALeft")]
        F_TrapALeft,
        [Label("trapBRight")]
        F_TrapBRight,
        [Label("trapBLeft")]
        F_TrapBLeft,
        [Label("directshotRight")]
        F_DirectshotRight,
        [Label("directshotLeft")]
        F_DirectshotLeft,
        [Label("VolleyshotRight")]
        F_VolleyshotRight,
        [Label("VolleyshotLeft")]
        F_VolleyshotLeft,
        [Label("heading")]
        F_Heading,
        [Label("divinghead")]
        F_Divinghead,
        [Label("dribbleA")]
        F_DribbleA,
        [Label("dribbleB")]
        F_DribbleB,
        [Label("dribbleshotRight")]
        F_DribbleshotRight,
        [Label("dribbleshotLeft")]
        F_DribbleshotLeft,
        [Label("turnRight")]
        F_TurnRight,
        [Label("turnLeft")]
        F_TurnLeft,
        [Label("pathRight")]
        F_PathRight,
        [Label("pathLeft")]
        F_PathLeft,
        [Label("crossshotRight")]
        F_CrossshotRight,
        [Label("crossshotLeft")]
        F_CrossshotLeft,
        [Label("trip")]
        F_Trip,
        [Label("playsetRight")]
        F_PlaysetRight,
        [Label("playsetLeft")]
        F_PlaysetLeft,
        [Label("standB")]
        F_StandB,
        [Label("joy")]
        F_Joy,
        [Label("decline")]
        F_Decline,
        [Label("applause")]
        F_Applause,
        //GK
        [Label("jumpRightGK")]
        G_JumpRight,
        [Label("jumpLeftGK")]
        G_JumpLeft,
        [Label("highjumpRightGK")]
        G_HighjumpRight,
        [Label("highjumpLeftGK")]
        G_HighjumpLeft,
        [Label("verticaljumpGK")]
        G_Verticaljump,
        [Label("catchFrontGK")]
        G_CatchFront,
        [Label("catchRightGK")]
        G_CatchRight,
        [Label("catchLeftGK")]
        G_CatchLeft,
        [Label("pratfallGK")]
        G_Pratfall,
        [Label("frustratedGK")]
        G_Frustrated,
        [Label("applauseGK")]
        G_Applause,
        /// <summary>
        /// Reuses the "walk" label that F_Walk has, and C_Walk below does too, so three ids map to
        /// the same clip label.
        /// </summary>
        [Label("walk")]
        G_Walk,
        [Label("ready")]
        G_Ready,
        [Label("lieGK")]
        G_Lie,
        [Label("jumpout")]
        G_Jumpout,
        [Label("standupGK")]
        G_Standup,

        // CutScene
        [Label("walk")]
        C_Walk,
        [Label("select")]
        C_Select,
        [Label("trophy_A")]
        C_TrophyA,
        [Label("trophy_B")]
        C_TrophyB,
        [Label("trophy_hurrayA")]
        C_TrophyHurrayA,
        [Label("trophy_hurrayB")]
        C_TrophyHurrayB,
        [Label("trophy_jumpA")]
        C_TrophyJumpA,
        [Label("trophy_jumpB")]
        C_TrophyJumpB,
        [Label("trophy_onehand")]
        C_TrophyOnehand,


        Kind,
        /// <summary>
        /// MAX is an alias of Kind, which counts every clip id declared above it.
        /// </summary>
        MAX = Kind
    }
}
