/*
 * Holds the constants used when building avatars. These cover resource folder paths, per-sex
 * design and color tables for body material textures, mesh and texture kind numbers, the uniform
 * number range, and uniform color ids. In both body tables row 0 is male and row 1 is female, and
 * the columns follow the order given in the comment above each table.
 */
using System;

namespace PlayerAvatar
{
	
    /// <summary>
    /// Every field is static readonly, which fixes the references only, so elements of the array
    /// fields can still be changed at run time.
    /// </summary>
    public static class AvatarDefine
    {
        // スケルトンのルート
        public static readonly String SKELETON_ROOT = "root";

        // リソースパス
        public static readonly String RESOURCE_PREFAB_PATH = "Character/Prefab/";
        /// <summary>
        /// Both paths end in a slash so that a file name can be appended directly, as
        /// AvatarController does with "Player".
        /// </summary>
        public static readonly String RESOURCE_TEXTURE_PATH = "Character/Textures/";

        // 体マテリアルのテクスチャ(デザイン用) ただの配列
        public static readonly int[,] BODY_MATERIAL_TEXTURE_DESIGN_KIND = 
        {
            // UnderWear, Shirt, Shirt_Sleeve, Pants, Skin, Race, Lang
            { 1000000, 1000000, 1000000, 1000000, 1, 0, 4},  // 男
            { 1000000, 1000000, 1000000, 1000000, 1, 1, 4}   // 女
        };
        // 体マテリアルのテクスチャ(カラー用) ただの配列
        public static readonly int[,] BODY_MATERIAL_TEXTURE_COLOR_KIND = 
        {
            // UnderWear, Shirt, Shirt_Sleeve, Pants, Skin, Race, Lang
            { 0, 40, 40, 40, 40,  0, 0},  // 男
            { 0, 40, 40, 40, 40, 40, 0}   // 女
        };
		

        // ダミーで使う数字
        public static readonly int DUMMY_MAX = 10000000;
        //  髪の種類： ダミー
        public static readonly int HAIR_MESH_KIND = AvatarDefine.DUMMY_MAX;
        //  髪のテクスチャ種類： ビン底眼鏡くん(10)、少年グラサン(20)、、変身(30)、イエ(40)、バック(50)
        public static readonly int HAIR_TEXTURE_KIND = 3;
        //  頭の種類： ダミー
        public static readonly int HEAD_MESH_KIND = AvatarDefine.DUMMY_MAX;
        //  鼻の種類： デフォルトのみ
        public static readonly int NOSE_MESH_KIND = 1;
        //  目、眉、口のテクスチャ種類： ビン底眼鏡くん(10)、少年グラサン(20)、、変身(30)、イエ(40)、バック(50)
        public static readonly int[] FACE_PART_TEXTURE_KIND = { 100 , AvatarDefine.DUMMY_MAX, AvatarDefine.DUMMY_MAX, AvatarDefine.DUMMY_MAX, AvatarDefine.DUMMY_MAX, AvatarDefine.DUMMY_MAX }; //  枠グラ想定
        
        
        //  背番号の種類数 AvatarController で生成される時にプレイヤー以外は数字を見えなくする為、しきい値として使う
        public static readonly int UNIFORM_NUMBER_KIND = 11;
        public static readonly int UNIFORM_NUMBER_MIN = 1;
        /// <summary>
        /// The range is inclusive: with MIN 1 and KIND 11, MAX is 1 + 11 - 1 = 11, giving numbers 1
        /// through 11.
        /// </summary>
        public static readonly int UNIFORM_NUMBER_MAX = AvatarDefine.UNIFORM_NUMBER_MIN + AvatarDefine.UNIFORM_NUMBER_KIND - 1 ;
        

        // バーコード戦の髪の種類： ビン底眼鏡くん(10)、少年グラサン(20)、リセット(30)、イエ(40)、バック(50)
        public static readonly int BARCODE_HAIR_MESH_KIND = 10;
        //  バーコードバトルの頭の種類
        public static readonly int BARCODE_HEAD_MESH_KIND = 2;
        //  バーコード戦の目、眉、口の種類： ビン底眼鏡くん(10)、少年グラサン(20)、リセット(30)、イエ(40)、バック(50)
        public static readonly int[] BARCODE_FACE_PART_TEXTURE_KIND = { 9 , 7 , 10 , 11 , 10 , 7 }; 

        
        // プレイヤー生成時に使われるユニフォームの色ID
        public static readonly int AWAY_UNIFORM_FIELD_SHIRT = 15;
        /// <summary>
        /// The keeper shirt and the pants share color id 0, while field player shirts use 15.
        /// </summary>
        public static readonly int AWAY_UNIFORM_KEEPER_SHIRT = 0;
        public static readonly int AWAY_UNIFORM_PANTS = 0;

    };
}
