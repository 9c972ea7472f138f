/*
 * Holds one player avatar's look as plain integer indices and builds a single skinned GameObject
 * from them. The indices cover player type, texture design and color per body part, head, nose and
 * hair meshes, face-part textures and uniform number. Values come in through CopyFrom or the
 * SetInfomation overloads, which unpack person and uniform records, and go back out through the
 * Get...AvatarInfomation methods. IsValid rejects out-of-range values, Correct clamps them and
 * SetRandom draws new ones, all against limits in AvatarDefine. Generate needs IsValid to pass,
 * loads models and textures from asset bundles, rebinds every part to the shared player prefab's
 * skeleton and merges the parts into one renderer. The loaded player prefab is cached in a static
 * field shared by all instances.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Object = UnityEngine.Object;

namespace PlayerAvatar
{
    /// <summary>
    /// アバター情報（塊のインスタンス変数を保持。変形させない為、こう呼称）
    /// </summary>
    [Serializable]
    public class AvatarInfomation
    {
        /// <summary>名前頭</summary>
        public static readonly string NAME_PACK = "pack";
        /// <summary>
        /// Name of a hair texture inside its bundle: hair texture index, then hair color. The d3
        /// format pads each to at least three digits, so indices 5 and 2 give hair_005_002.
        /// </summary>
        public static readonly string HAIR_TEXTURE_NAME = "hair_{0:d3}_{1:d3}";
		public static readonly string HAIR_FBX_NAME = "Character/Model/hair_{0:d4}";
		public static readonly string HEAD_FBX_NAME = "Character/Model/head_{0:d4}";
		public static readonly string BODY_FBX_NAME = "Character/Model/body_{0:d4}";
        #region Parameter
        /// <summary>
        /// Row index into the per-type tables in AvatarDefine. As a number it also picks the body
        /// model bundle and, when body_id is -1, the body model itself.
        /// </summary>
        public PlayerType playerType;
        /// <summary>
        /// Indexed by (int)BodyPart. IsValidStruct requires this array and the two below to keep
        /// exactly BodyPart.NUM or FacePart.NUM entries. CopyFrom writes into the existing arrays
        /// rather than replacing them.
        /// </summary>
        public int[] bodyPartTextureDesign = new int[(int)BodyPart.NUM];
        /// <summary>
        /// Color index per body part, parallel to the design array. Its valid range per player type
        /// comes from BODY_MATERIAL_TEXTURE_COLOR_KIND, and it is forced to 0 where that count is
        /// 0.
        /// </summary>
        public int[] bodyPartTextureColor = new int[(int)BodyPart.NUM];
        /// <summary>
        /// Head model index, valid from 0 to HEAD_MESH_KIND-1. Generate resets it to 0 when no
        /// asset can be found for it.
        /// </summary>
        public int headMesh;
        public int noseMesh;
        /// <summary>
        /// Face-part texture indices, indexed by (int)FacePart. The FacePart.Skin entry must equal
        /// the body Skin design index: IsValid checks this, and Correct and SetRandom enforce it.
        /// </summary>
        public int[] facePartTexture = new int[(int)FacePart.NUM];
        /// <summary>
        /// Hair model index, valid from 0 to HAIR_MESH_KIND-1. Like headMesh, Generate falls back
        /// to 0 when its asset is missing.
        /// </summary>
        public int hairMesh;
        /// <summary>
        /// Selects the hair texture bundle and supplies the first number in the hair texture name.
        /// </summary>
        public int hairTexture;
        /// <summary>
        /// Starts at 1. It is passed as the third argument to every body-part texture name format,
        /// after the design and color indices.
        /// </summary>
        public int uniformNumber = 1;
        /// <summary>
        /// Second number in the hair texture name; it does not affect which bundle is opened.
        /// </summary>
        public int hairColor;
        /// <summary>
        /// -1 makes Generate pick the body model named after the player type and apply the
        /// body-part textures. Any other value picks the body model by this id and leaves that
        /// model's own textures in place.
        /// </summary>
        public int body_id = -1;
        /// <summary>
        /// Only carried through CopyFrom and SetInfomation(PlayerAvatarInfomation); nothing else in
        /// this class reads it.
        /// </summary>
        public int footballer_id;
        /// <summary>
        /// 0 makes Generate compose the face from the face-part textures. Any other value loads one
        /// ready-made face texture named after this id.
        /// </summary>
        public int face_all_id;

        /// <summary>
        /// Player prefab shared by every instance. It is loaded from the body bundle on the first
        /// Generate call and reused afterwards.
        /// </summary>
        public static GameObject _playerPrefab;

        #endregion Parameter

        #region CONST

        /// <summary>
        /// Model names inside the bundles, padded to four digits. Hair and head use their mesh
        /// index, so hairMesh 12 gives hair_0012. Body uses body_id or the player type number.
        /// </summary>
        public static readonly string BUNDLE_HAIR_FBX_NAME = "hair_{0:d4}";
        public static readonly string BUNDLE_HEAD_FBX_NAME = "head_{0:d4}";
        public static readonly string BUNDLE_BODY_FBX_NAME = "body_{0:d4}";

        #endregion CONST

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public AvatarInfomation()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public AvatarInfomation(AvatarInfomation src)
        {
            // CopyFrom returns without copying if either side has a wrong array layout. This
            // object's arrays were just created at full size, so only a malformed src leaves the
            // copy at its default values.
            CopyFrom(src);
        }
        #endregion Constructor

        #region API
        /// <summary>
        /// 文字描画
        /// </summary>
        public override string ToString()
        {
            // Field dump that Generate uses in its error logs. Each array entry is labelled by
            // casting its index to the matching enum.
            var info = new System.Text.StringBuilder();
            info.Append(base.ToString() + "\n"); //[PlayerAvatar.AvatarInfomation]
            info.Append("playerType=" + playerType + "\n");
            for (var i = 0; i < bodyPartTextureDesign.Length; i++)
            {
                info.Append("bodyPartTextureDesign[" + ((BodyPart)i) + "]=" + bodyPartTextureDesign[i] + "\n");
            }
            for (var i = 0; i < bodyPartTextureColor.Length; i++)
            {
                info.Append("bodyPartTextureColor[" + ((BodyPart)i) + "]=" + bodyPartTextureColor[i] + "\n");
            }
            info.Append("headMesh=" + headMesh + "\n");
            info.Append("noseMesh=" + noseMesh + "\n");
            for (var i = 0; i < facePartTexture.Length; i++)
            {
                info.Append("facePartTexture[" + ((FacePart)i) + "]=" + facePartTexture[i] + "\n");
            }
            info.Append("bodyId=" + body_id + "\n");
            info.Append("hairMesh=" + hairMesh + "\n");
            info.Append("hairTexture=" + hairTexture + "\n");
            info.Append("uniformNumber=" + uniformNumber + "\n");
            return info.ToString();
        }

        /// <summary>
        /// Runs its checks in a fixed order, logs the first failure and returns false there.
        /// IsValidStruct must run first because every later check indexes the arrays. Indices are
        /// zero-based and must stay below the count from AvatarDefine, so a head count of 10 allows
        /// 0 to 9. hairTexture and hairColor are not checked.
        /// </summary>
        public bool IsValid()
        {
            // 構造体チェック
            if (!IsValidStruct()) return false;
            // 種類
            if (!Enum.IsDefined(typeof(PlayerType), playerType) || playerType == PlayerType.Kind)
            {
                // The player type must be defined and must not be PlayerType.Kind. This also keeps
                // the two-dimensional table lookups below, which use playerType as row index,
                // inside the tables.
                Debug.LogError("AvatarInfomation#IsValid wrong playerType=" + (int)playerType);
                return false;
            }
            // マテリアルテクスチャデザインインデックスチェック
            for (var i = 0; i < bodyPartTextureDesign.Length; i++)
            {
                // A count of 0 means the part has no choices for this player type, so only index 0
                // passes. Otherwise the valid range is 0 to count-1: with a count of 4, index 3
                // passes and 4 fails. The log prints count-1 as the maximum.
                var index = bodyPartTextureDesign[i];
                var kind = AvatarDefine.BODY_MATERIAL_TEXTURE_DESIGN_KIND[(int) playerType, i];
                if (kind == 0)
                {
                    if (index != 0)
                    {
                        Debug.LogError("AvatarInfomation#IsValid wrong bodyPartTextureDesign=" + index + "/" + (kind - 1) + " part=" + (BodyPart)i);
                        return false;
                    }
                }
                else
                {
                    if (index < 0 || kind <= index)
                    {
                        Debug.LogError("AvatarInfomation#IsValid wrong bodyPartTextureDesign=" + index + "/" + (kind - 1) + " part=" + (BodyPart)i);
                        return false;
                    }
                }
            }
            // マテリアルテクスチャカラーインデックスチェック
            for (var i = 0; i < bodyPartTextureColor.Length; i++)
            {
                // Same rule as the design loop, using the per-type color count table.
                var index = bodyPartTextureColor[i];
                var kind = AvatarDefine.BODY_MATERIAL_TEXTURE_COLOR_KIND[(int) playerType, i];
                if (kind == 0)
                {
                    if (index != 0)
                    {
                        Debug.LogError("AvatarInfomation#IsValid wrong bodyPartTextureColor=" + index + "/" + (kind - 1) + " part=" + (BodyPart)i);
                        return false;
                    }
                }
                else
                {
                    if (index < 0 || kind <= index)
                    {
                        Debug.LogError("AvatarInfomation#IsValid wrong bodyPartTextureColor=" + index + "/" + (kind - 1) + " part=" + (BodyPart)i);
                        return false;
                    }
                }
            }
            // 頭メッシュチェック
            if (headMesh < 0 || AvatarDefine.HEAD_MESH_KIND <= headMesh)
            {
                Debug.LogError("AvatarInfomation#IsValid wrong headMesh=" + headMesh + "/" + (AvatarDefine.HEAD_MESH_KIND - 1));
                return false;
            }
            // 鼻メッシュチェック
            if (noseMesh < 0 || AvatarDefine.NOSE_MESH_KIND <= noseMesh)
            {
                Debug.LogError("AvatarInfomation#IsValid wrong noseMesh=" + noseMesh + "/" + (AvatarDefine.NOSE_MESH_KIND - 1));
                return false;
            }
            // 顔パーツテクスチャインデックスチェック
            for (var i = 0; i < facePartTexture.Length; i++)
            {
                // Face parts use one table for all player types and have no zero-count special
                // case, so a count of 0 would reject every index, including 0.
                var index = facePartTexture[i];
                var kind = AvatarDefine.FACE_PART_TEXTURE_KIND[i];
                if (index < 0 || kind <= index)
                {
                    Debug.LogError("AvatarInfomation#IsValid wrong facePartTexture=" + index + "/" + (kind - 1) + " part=" + (FacePart)i);
                    return false;
                }
            }
            // 髪の毛モデルチェック
            if (hairMesh < 0 || AvatarDefine.HAIR_MESH_KIND <= hairMesh)
            {
                Debug.LogError("AvatarInfomation#IsValid wrong hairMesh=" + hairMesh + "/" + (AvatarDefine.HAIR_MESH_KIND - 1));
                return false;
            }
            // ユニフォーム背番号チェック
            if (uniformNumber < AvatarDefine.UNIFORM_NUMBER_MIN || AvatarDefine.UNIFORM_NUMBER_MAX < uniformNumber)
            {
                // Unlike the indices, the uniform number range includes both ends, MIN and MAX.
                Debug.LogError("AvatarInfomation#IsValid wrong uniformNumber=" + uniformNumber + "/" + AvatarDefine.UNIFORM_NUMBER_MIN + "-" + AvatarDefine.UNIFORM_NUMBER_MAX);
                return false;
            }
            // 顔パーツに身体のスキン情報が反映されているか？
            if (facePartTexture[(int)FacePart.Skin] != bodyPartTextureDesign[(int)BodyPart.Skin])
            {
                // SetInfomation(PersonAvatarInfomation) fills both skin entries from the same
                // skin_id, so a mismatch means the fields were changed separately.
                Debug.LogError("AvatarInfomation#IsValid not match skin face=" + facePartTexture[(int)FacePart.Skin] + " body=" + bodyPartTextureDesign[(int)BodyPart.Skin]);
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Checks only that the three arrays exist and have the enum-defined lengths, not their
        /// contents. Each method that reads or writes the arrays calls this first and returns
        /// early, or returns null, when it fails. The arrays are public fields, so they can be
        /// replaced with null or with arrays of other sizes.
        /// </summary>
        public bool IsValidStruct()
        {
            // テクスチャ情報配列
            if (bodyPartTextureDesign == null)
            {
                Debug.LogError("AvatarInfomation#IsValidStruct nothing bodyPartTextureDesign");
                return false;
            }
            if (bodyPartTextureDesign.Length != (int)BodyPart.NUM)
            {
                Debug.LogError("AvatarInfomation#IsValidStruct wrong bodyPartTextureDesign length=" + bodyPartTextureDesign.Length);
                return false;
            }
            // テクスチャカラー情報配列
            if (bodyPartTextureColor == null)
            {
                Debug.LogError("AvatarInfomation#IsValidStruct nothing bodyPartTextureColor");
                return false;
            }
            if (bodyPartTextureColor.Length != (int)BodyPart.NUM)
            {
                Debug.LogError("AvatarInfomation#IsValidStruct wrong bodyPartTextureColor length=" + bodyPartTextureColor.Length);
                return false;
            }
            if (facePartTexture == null)
            {
                Debug.LogError("AvatarInfomation#IsValidStruct nothing facePartTexture");
                return false;
            }
            if (facePartTexture.Length != (int)FacePart.NUM)
            {
                Debug.LogError("AvatarInfomation#IsValidStruct wrong facePartTexture length=" + facePartTexture.Length);
                return false;
            }
            return true;
        }

        /// <summary>
        /// アバター情報のコピー
        /// </summary>
        /// <param name="src">コピー元</param>
        public void CopyFrom(AvatarInfomation src)
        {
            // Both sides must pass so that CopyTo can neither overrun a short target nor read a
            // missing source. On failure this object is left unchanged. A null src throws here.
            if (!src.IsValidStruct())
            {
                return;
            }
            if (!IsValidStruct())
            {
                return;
            }
            playerType = src.playerType;
            // Copies the array contents into this object's own arrays, so later changes to src's
            // arrays do not reach this instance.
            src.bodyPartTextureDesign.CopyTo(bodyPartTextureDesign, 0);
            src.bodyPartTextureColor.CopyTo(bodyPartTextureColor, 0);
            headMesh = src.headMesh;
            noseMesh = src.noseMesh;
            src.facePartTexture.CopyTo(facePartTexture, 0);
            body_id = src.body_id;
            hairMesh = src.hairMesh;
            hairTexture = src.hairTexture;
            hairColor = src.hairColor;
            uniformNumber = src.uniformNumber;
            footballer_id = src.footballer_id;
            face_all_id = src.face_all_id;
        }

        /// <summary>
        /// Applies the person half, then the uniform half. The two write disjoint fields and array
        /// slots, so their order does not change the result.
        /// </summary>
        public void SetInfomation(PlayerAvatarInfomation src)
        {
            if (!IsValidStruct())
            {
                return;
            }
            SetInfomation(src.person);
            SetInfomation(src.uniform);
            // The uniform number and footballer id come only from the combined record.
            uniformNumber = src.number;
            footballer_id = src.footballer_id;
        }

        public void SetInfomation(UniformAvatarInfomation src)
        {
            if (!IsValidStruct())
            {
                return;
            }
            // The stored number is cast straight to PlayerType with no range check. IsValid or
            // Correct deal with an undefined value later.
            playerType = (PlayerType)src.player_type;
            bodyPartTextureDesign[(int)BodyPart.Shirt] = src.shirt_id;
            bodyPartTextureColor[(int)BodyPart.Shirt] = src.shirt_color_id;
            bodyPartTextureDesign[(int)BodyPart.Pants] = src.pants_id;
            bodyPartTextureColor[(int)BodyPart.Pants] = src.pants_color_id;
            bodyPartTextureDesign[(int)BodyPart.Socks] = src.socks_id;
            bodyPartTextureColor[(int)BodyPart.Socks] = src.socks_color_id;
            bodyPartTextureDesign[(int)BodyPart.Shoes] = src.shoes_id;
            bodyPartTextureColor[(int)BodyPart.Shoes] = src.shoes_color_id;
            bodyPartTextureDesign[(int)BodyPart.Gloves] = src.gloves_id;
            bodyPartTextureColor[(int)BodyPart.Gloves] = src.gloves_color_id;
            bodyPartTextureDesign[(int)BodyPart.Number] = src.number_id;
            // This record has no color for the number, so the number's color index is forced to 0;
            // only its design comes from number_id.
            bodyPartTextureColor[(int)BodyPart.Number] = 0;
        }

        public void SetInfomation(PersonAvatarInfomation src)
        {
            if (!IsValidStruct())
            {
                return;
            }
            // One skin_id fills the body skin design and the face skin texture, and body skin
            // color is fixed at 0. This keeps IsValid's skin-match check satisfied.
            bodyPartTextureDesign[(int)BodyPart.Skin] = src.skin_id;
            bodyPartTextureColor[(int)BodyPart.Skin] = 0;
            headMesh = src.face_shape_id;
            noseMesh = src.nose_shape_id;
            facePartTexture[(int)FacePart.Skin] = src.skin_id;
            facePartTexture[(int)FacePart.Wrinkle] = src.wrinkle_id;
            facePartTexture[(int)FacePart.Eye] = src.eye_id;
            facePartTexture[(int)FacePart.Eyebrow] = src.eyebrow_id;
            facePartTexture[(int)FacePart.Mouth] = src.mouth_id;
            facePartTexture[(int)FacePart.Beard] = src.beard_id;
            body_id = src.body_id;
            hairMesh = src.hair_shape_id;
            hairTexture = src.hair_texture_id;
            hairColor = src.hair_color_id;
            face_all_id = src.face_all_id;
        }

        /// <summary>
        /// Builds a new combined record from the uniform and person halves. Returns null when the
        /// array layout is wrong.
        /// </summary>
        public PlayerAvatarInfomation GetPlayerAvatarInfomation()
        {
            if (!IsValidStruct())
            {
                return null;
            }
            var info = new PlayerAvatarInfomation();
            info.uniform = GetUniformAvatarInfomation();
            info.person = GetPersonAvatarInfomation();
            info.number = uniformNumber;
            return info;
        }

        public UniformAvatarInfomation GetUniformAvatarInfomation()
        {
            if (!IsValidStruct())
            {
                return null;
            }
            var info = new UniformAvatarInfomation();
            // The conversion goes through the numeric value, so PlayerType and PlayerAvatarType
            // must keep matching numbers.
            info.player_type = (PlayerAvatarType)playerType;
            info.shirt_id = bodyPartTextureDesign[(int)BodyPart.Shirt];
            info.shirt_color_id = bodyPartTextureColor[(int)BodyPart.Shirt];
            info.pants_id = bodyPartTextureDesign[(int)BodyPart.Pants];
            info.pants_color_id = bodyPartTextureColor[(int)BodyPart.Pants];
            info.socks_id = bodyPartTextureDesign[(int)BodyPart.Socks];
            info.socks_color_id = bodyPartTextureColor[(int)BodyPart.Socks];
            info.shoes_id = bodyPartTextureDesign[(int)BodyPart.Shoes];
            info.shoes_color_id = bodyPartTextureColor[(int)BodyPart.Shoes];
            info.gloves_id = bodyPartTextureDesign[(int)BodyPart.Gloves];
            info.gloves_color_id = bodyPartTextureColor[(int)BodyPart.Gloves];
            // The number's color is not exported; it matches
            // SetInfomation(UniformAvatarInfomation), which forces it to 0.
            info.number_id = bodyPartTextureDesign[(int)BodyPart.Number];
            return info;
        }

        public PersonAvatarInfomation GetPersonAvatarInfomation()
        {
            if (!IsValidStruct())
            {
                return null;
            }
            var info = new PersonAvatarInfomation();
            info.skin_id = bodyPartTextureDesign[(int)BodyPart.Skin];
            info.face_shape_id = headMesh;
            info.nose_shape_id = noseMesh;
            info.skin_id = facePartTexture[(int)FacePart.Skin];
            info.wrinkle_id = facePartTexture[(int)FacePart.Wrinkle];
            info.eye_id = facePartTexture[(int)FacePart.Eye];
            info.eyebrow_id = facePartTexture[(int)FacePart.Eyebrow];
            info.mouth_id = facePartTexture[(int)FacePart.Mouth];
            info.beard_id = facePartTexture[(int)FacePart.Beard];
            info.body_id = body_id;
            info.hair_shape_id = hairMesh;
            info.hair_color_id = hairColor;
            info.hair_texture_id = hairTexture;
            info.face_all_id = face_all_id;
            return info;
        }

        /// <summary>
        /// Clamps out-of-range values instead of rejecting them, and logs nothing. It covers every
        /// field IsValid checks, plus hairColor; hairTexture is left unchanged. Negatives become 0
        /// and values at or above the count become count-1, so with a head count of 8, headMesh 11
        /// becomes 7. Finally it copies the body skin design into the face skin slot so the two
        /// match.
        /// </summary>
        public void Correct()
        {
            if (!IsValidStruct())
            {
                return;
            }
            // 種類
            if (!Enum.IsDefined(typeof(PlayerType), playerType) || playerType == PlayerType.Kind)
            {
                // The player type must be fixed first, because the table lookups below use it as a
                // row index.
                playerType = PlayerType.FieldPlayer;
            }
            // マテリアルテクスチャデザインインデックスチェック
            for (var i = 0; i < bodyPartTextureDesign.Length; i++)
            {
                var index = bodyPartTextureDesign[i];
                var kind = AvatarDefine.BODY_MATERIAL_TEXTURE_DESIGN_KIND[(int)playerType, i];
                if (kind == 0)
                {
                    // Parts with no choices for this player type reset to 0, the only value
                    // IsValid accepts for them.
                    index = 0;
                }
                else
                {
                    if (index < 0)
                    {
                        index = 0;
                    }
                    else if (kind <= index)
                    {
                        // With a count of 3, index 5 becomes 2.
                        index = kind - 1;
                    }
                }
                bodyPartTextureDesign[i] = index;
            }
            // マテリアルテクスチャカラーインデックスチェック
            for (var i = 0; i < bodyPartTextureColor.Length; i++)
            {
                var index = bodyPartTextureColor[i];
                var kind = AvatarDefine.BODY_MATERIAL_TEXTURE_COLOR_KIND[(int)playerType, i];
                if (kind == 0)
                {
                    index = 0;
                }
                else
                {
                    if (index < 0)
                    {
                        index = 0;
                    }
                    else if (kind <= index)
                    {
                        index = kind - 1;
                    }
                }
                bodyPartTextureColor[i] = index;
            }
            // 頭メッシュチェック
            if (headMesh < 0)
            {
                headMesh = 0;
            }
            else if (AvatarDefine.HEAD_MESH_KIND <= headMesh)
            {
                headMesh = AvatarDefine.HEAD_MESH_KIND - 1;
            }
            // 鼻メッシュチェック
            if (noseMesh < 0)
            {
                noseMesh = 0;
            }
            else if (AvatarDefine.NOSE_MESH_KIND <= noseMesh)
            {
                noseMesh = AvatarDefine.NOSE_MESH_KIND - 1;
            }
            // 顔パーツテクスチャインデックスチェック
            for (var i = 0; i < facePartTexture.Length; i++)
            {
                var index = facePartTexture[i];
                // Negative indices become 0 without reading the table; only indices at or above
                // the count are capped at count-1.
                if (index < 0)
                {
                    index = 0;
                }
                else
                {
                    var kind = AvatarDefine.FACE_PART_TEXTURE_KIND[i];
                    if (kind <= index)
                    {
                        index = kind - 1;
                    }
                }
                facePartTexture[i] = index;
            }
            // 髪の毛モデルチェック
            if (hairMesh < 0)
            {
                hairMesh = 0;
            }
            else if (AvatarDefine.HAIR_MESH_KIND <= hairMesh)
            {
                hairMesh = AvatarDefine.HAIR_MESH_KIND - 1;
            }
            // 髪色
            if (hairColor < 0)
            {
                hairColor = 0;
            }
            else if (AvatarDefine.HAIR_TEXTURE_KIND <= hairColor)
            {
                hairColor = AvatarDefine.HAIR_TEXTURE_KIND - 1;
            }
            // ユニフォーム背番号チェック
            if (uniformNumber < AvatarDefine.UNIFORM_NUMBER_MIN)
            {
                // Clamped into the inclusive range: a number below MIN becomes MIN, and one above
                // MAX becomes MAX.
                uniformNumber = AvatarDefine.UNIFORM_NUMBER_MIN;
            }
            else if (AvatarDefine.UNIFORM_NUMBER_MAX < uniformNumber)
            {
                uniformNumber = AvatarDefine.UNIFORM_NUMBER_MAX;
            }
            // 顔パーツ同一スキンチェック
            facePartTexture[(int)FacePart.Skin] = bodyPartTextureDesign[(int)BodyPart.Skin];
        }

        /// <summary>
        /// Draws each index with UnityEngine.Random.Range(int, int), which excludes its upper
        /// bound, so each lands in 0 to count-1. It does not check the array layout first.
        /// hairColor, body_id, face_all_id and footballer_id keep their current values.
        /// </summary>
        public void SetRandom(PlayerType? playerType = null)
        {
            if (playerType == null)
            {
                // With no argument, the type is drawn from the numeric values 0 and 1 only.
                this.playerType = (PlayerType)UnityEngine.Random.Range(0, 2);
            }
            else
            {
                this.playerType = (PlayerType)playerType;
            }
            
            for (var i = 0; i < bodyPartTextureDesign.Length; i++)
            {
                // Parts with no choices for this type are set to 0 so they pass IsValid.
                var kind = AvatarDefine.BODY_MATERIAL_TEXTURE_DESIGN_KIND[(int)this.playerType, i];
                if (kind == 0)
                {
                    bodyPartTextureDesign[i] = 0;
                }
                else
                {
                    bodyPartTextureDesign[i] = UnityEngine.Random.Range(0, kind);
                }
            }
            for (var i = 0; i < bodyPartTextureColor.Length; i++)
            {
                var kind = AvatarDefine.BODY_MATERIAL_TEXTURE_COLOR_KIND[(int)this.playerType, i];
                if (kind == 0)
                {
                    bodyPartTextureColor[i] = 0;
                }
                else
                {
                    bodyPartTextureColor[i] = UnityEngine.Random.Range(0, kind);
                }
            }
            headMesh = UnityEngine.Random.Range(0, AvatarDefine.HEAD_MESH_KIND);
            noseMesh = UnityEngine.Random.Range(0, AvatarDefine.NOSE_MESH_KIND);
            for (var i = 0; i < facePartTexture.Length; i++)
            {
                // Each face part draws against its own count from FACE_PART_TEXTURE_KIND.
                facePartTexture[i] = UnityEngine.Random.Range(0, AvatarDefine.FACE_PART_TEXTURE_KIND[i]);
            }
            hairMesh = UnityEngine.Random.Range(0, AvatarDefine.HAIR_MESH_KIND);
            hairTexture = UnityEngine.Random.Range(0, AvatarDefine.HAIR_TEXTURE_KIND);
            // MAX+1 is needed because the integer Range excludes its upper bound, so MAX itself
            // can be drawn.
            uniformNumber = UnityEngine.Random.Range(AvatarDefine.UNIFORM_NUMBER_MIN, AvatarDefine.UNIFORM_NUMBER_MAX + 1);
            // Overwrites the random face skin with the body skin so the two match, as IsValid
            // requires.
            facePartTexture[(int)FacePart.Skin] = bodyPartTextureDesign[(int)BodyPart.Skin];
        }

        /// <summary>
        /// Returns the first entry whose name covers id. Each entry is split on '_', and fields 2
        /// and 3 are read as an inclusive range. For model_hair_0000_0199, id 150 matches (0 ≤ 150
        /// ≤ 199) and 200 does not. Returns null for an empty list or no match. An entry with fewer
        /// than four fields, or non-numeric range fields, throws.
        /// </summary>
        public string GetAssetFileName(List<string> List, int id)
        {
            if (List.Count == 0)
            {
                return null;
            }
            var i = 0;
            for (i = 0; i < List.Count; i++ )
            {
            
                var String = List[i];
                string[] header = String.Split('_');
                if (id >= int.Parse(header[2]) && id <= int.Parse(header[3]))
                {
                    return String;
                }
                continue;
            }
            return null;  
        }

        /// <summary>
        /// Returns the built avatar, or null if IsValid fails or any step throws. Flow: open the
        /// hair, head and body model bundles and instantiate the three parts and the shared player
        /// prefab, then unload those bundles. Next it textures the body, face and hair renderers,
        /// binds all four renderers to the prefab's skeleton, merges them and destroys the
        /// temporary part objects. It may overwrite hairMesh and headMesh with 0.
        /// </summary>
        public GameObject Generate(GameObject[] prefabList)
        {
            if(!IsValid())
            {
                Debug.LogError("AvatarInfomation#Generate wrong info\n" + this);
                return null;
            }

            AssetBundle bundle = null;
            GameObject model = null;
            var hairAssetData = new List<string>();
            var headAssetData = new List<string>();
            hairAssetData.Add("model_hair_0000_0199");
            headAssetData.Add("model_head_0000_0199");
			try
			{

                #region Parts 

                var hair = default(SkinnedMeshRenderer);
                var body = default(SkinnedMeshRenderer);
                var player = default(SkinnedMeshRenderer);
                var face = default(SkinnedMeshRenderer);
            
                // 装着中(関数スコープで)
                var hair_obj = default(GameObject);
            
                // 装着中(関数スコープで)
                var head_obj = default(GameObject);
            
                // 装着中(関数スコープで)
                var body_obj = default(GameObject);
                #endregion Parts

                bundle = null;
                var assetfileName = default(string);
                // Fixed slots: 0 hair, 1 head, 2 body. The fallbacks below replace their own slot,
                // and all three are unloaded together after instantiation.
                AssetBundle[] bundles = new AssetBundle[3];

                #region Model

                AssetBundleLoader assetBundleLoader = AssetBundleLoader.Instance;
                
                Debug.Log("Model Setup");
                    
                // hair part
                    assetfileName = AssetBundleDataManager.GetAssetModelName(AssetBundleData.ModelType.HAIR_MODEL.GetLabel(), hairMesh);
                    // If no bundle name exists for this hair index, hair 0 is used instead. The
                    // field itself changes, so the error dump and later calls see 0.
                    if(assetfileName == null)
                    {
                        Debug.LogError("hairAssetData_Empty=" + hairMesh);
                        hairMesh = 0;
                        assetfileName = AssetBundleDataManager.GetAssetModelName(AssetBundleData.ModelType.HAIR_MODEL.GetLabel(), hairMesh);
                    }
                    Debug.Log("assetfileName=" + assetfileName);

                    bundles[0] = assetBundleLoader.LoadAssetBundleFromLocal(assetfileName);
                    
                    // head part
                    assetfileName = AssetBundleDataManager.GetAssetModelName(AssetBundleData.ModelType.HEAD_MODEL.GetLabel(), headMesh);
                    // Same fallback for the head: a missing bundle name switches headMesh to 0 for
                    // good.
                    if (assetfileName == null)
                    {
                        Debug.LogError("headAssetData_Empty=" + headMesh);
                        headMesh = 0;
                        assetfileName = AssetBundleDataManager.GetAssetModelName(AssetBundleData.ModelType.HEAD_MODEL.GetLabel(), headMesh);

                    }
                    Debug.Log("assetfileName=" + assetfileName);
                    bundles[1] = assetBundleLoader.LoadAssetBundleFromLocal(assetfileName);

                    
                    // body part
                    bundles[2] = assetBundleLoader.LoadAssetBundleFromLocal(AssetBundleDataManager.GetAssetModelName(AssetBundleData.ModelType.BODY_MODEL.GetLabel(), (int)playerType));

                    Object hair_fbx = null;
                    hair_fbx = bundles[0].Load(string.Format(BUNDLE_HAIR_FBX_NAME, hairMesh));
                    // If the bundle opens but lacks the named model, it is unloaded and replaced
                    // by the bundle for hair 0, and the model is looked up again under the new
                    // index.
                    if (hair_fbx == null)
                    {
                        Debug.LogError("hair_Empty=" + string.Format(BUNDLE_HAIR_FBX_NAME, hairMesh));
                        if (bundles[0] != null)
                        {
                            bundles[0].Unload(false);
                            bundles[0] = null;
                        }
                        hairMesh = 0;
                        assetfileName = AssetBundleDataManager.GetAssetModelName(AssetBundleData.ModelType.HAIR_MODEL.GetLabel(), hairMesh);
                        bundles[0] = assetBundleLoader.LoadAssetBundleFromLocal(assetfileName);
                        hair_fbx = bundles[0].Load(string.Format(BUNDLE_HAIR_FBX_NAME, hairMesh));
                    }
                    Object head_fbx = null;
                    head_fbx = bundles[1].Load(string.Format(BUNDLE_HEAD_FBX_NAME, headMesh));
                    // Same fallback for the head model.
                    if (head_fbx == null)
                    {
                        Debug.LogError("head_Empty=" + string.Format(BUNDLE_HEAD_FBX_NAME, headMesh));
                        if (bundles[1] != null)
                        {
                            bundles[1].Unload(false);
                            bundles[1] = null;
                        }
                        headMesh = 0;
                        assetfileName = AssetBundleDataManager.GetAssetModelName(AssetBundleData.ModelType.HEAD_MODEL.GetLabel(), headMesh);
                        bundles[1] = assetBundleLoader.LoadAssetBundleFromLocal(assetfileName);
                        head_fbx = bundles[1].Load(string.Format(BUNDLE_HEAD_FBX_NAME, headMesh));
                    }
                    hair_obj = Object.Instantiate(hair_fbx) as GameObject;
                    head_obj = Object.Instantiate(head_fbx) as GameObject;
                    // -1 names the body model after the player type number. Any other body_id
                    // names it directly, so 3 gives body_0003.
                    if (body_id == -1)
                    {
                        body_obj = Object.Instantiate(bundles[2].Load(string.Format(AvatarInfomation.BUNDLE_BODY_FBX_NAME, (int)playerType))) as GameObject;
                    }
                    else
                    {
                        body_obj = Object.Instantiate(bundles[2].Load(string.Format(AvatarInfomation.BUNDLE_BODY_FBX_NAME, body_id))) as GameObject;
                    }

                    // Loaded only while the static field is null, so later calls reuse the prefab
                    // instead of loading it again.
                    if (_playerPrefab == null)
                        _playerPrefab = (GameObject)bundles[2].Load("player");

                    model = Object.Instantiate(_playerPrefab) as GameObject; //slow
                    // Unload(false) frees the bundles but keeps the objects already loaded from
                    // them, so the clones and the cached prefab stay usable.
                    foreach (var bundle2 in bundles)
                    {
                        if (bundle2 != null) bundle2.Unload(false);
                    }
                    bundles = null;
                    // Each piece uses its first SkinnedMeshRenderer. A piece with none throws an
                    // index exception, which the catch below turns into a null result.
                    player = model.GetComponentsInChildren<SkinnedMeshRenderer>()[0];
                    body = body_obj.GetComponentsInChildren<SkinnedMeshRenderer>()[0];
                    face = head_obj.GetComponentsInChildren<SkinnedMeshRenderer>()[0];
                    hair = hair_obj.GetComponentsInChildren<SkinnedMeshRenderer>()[0];

                #endregion Model

                #region Material

                    Debug.LogWarning("body_id: " + body_id);

                    Texture texture = null;
                // For each body part, finds its material slot on the body renderer for this player
                // type and skips parts whose slot is negative or beyond the material count. The
                // texture name is the part's format filled with the design index, color index and
                // uniform number.
                for (var i = 0; i < (int)BodyPart.NUM; ++i)
					{
                            // player body
                            var materialIndex = ((BodyPart)i).GetMaterialIndex(playerType);
                            if(materialIndex < 0 || materialIndex >= body.materials.Length)
                            {
                                continue;
                            }
                            var textureName = string.Format(((BodyPart)i).GetNameFormat(playerType), bodyPartTextureDesign[i], bodyPartTextureColor[i], uniformNumber);

                            // Skin comes from its own bundle, held in the shared bundle variable
                            // and unloaded after the loop. Other parts load from the cached cloth
                            // bundle, which is released right after each lookup.
                            if (i == (int)BodyPart.Skin)
                                {
                                    string skinAssetName = AssetBundleDataManager.GetAssetModelName(AssetBundleData.ModelType.SKIN_TEXTURE.GetLabel(), bodyPartTextureDesign[i]);
                                    if(skinAssetName != null)
                                    {
                                        bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(skinAssetName);
                                        texture = (Texture2D)bundle.Load(textureName);
                                        if(texture == null)
                                        {
                                            Debug.LogWarning("skinAssetName=" + textureName);
                                        }

                                    }
                                    else
                                    {
                                        Debug.LogWarning("skinAssetName=" + bodyPartTextureDesign[i]);
                                    }
                                }
                            else
                            {
                                var bundle_ = ResourceLoaderCache.Instance.getCacheData(AssetBundleData.Type.CLOTH.GetLabel()).bundle;
                                if (bundle_ != null)
                                {
                                    texture = (Texture2D)bundle_.Load(textureName);
                                    if (texture == null)
                                    {
                                        Debug.LogError("[AvatarInformation] texture for " + textureName + " is missed.");
                                    }
                                    ResourceLoaderCache.Instance.releaseCacheData(AssetBundleData.Type.CLOTH.GetLabel());
                                }
                            }

                            // The number part uses Unlit/Transparent, which honours the texture's
                            // alpha; every other part uses the opaque Unlit/Texture.
                            if (i == (int) BodyPart.Number)
                            {
                                body.materials[materialIndex].shader = Shader.Find("Unlit/Transparent");
                            }
                            else
                            {
                                body.materials[materialIndex].shader = Shader.Find("Unlit/Texture");
                            }
                            // Textures are assigned only for the default body. With a specific
                            // body_id the shader still changes, but the model keeps its own
                            // textures.
                            if (body_id == -1)
                            {
                                body.materials[materialIndex].mainTexture = texture;
                            }

					}   // for BodyPart

                    // Releases the skin bundle once the loop has finished with it.
                    if (bundle != null)
                    {
                        bundle.Unload(false);
                        bundle = null;
                    }   

                        // face
                        {
                            // With face_all_id 0, the face-part textures are loaded from Resources
                            // and stacked by MergeTexture. Otherwise one face texture is loaded
                            // from a bundle and named by the id padded to four digits, so 7 gives
                            // face_all_0007.
                            if (face_all_id == 0)
                            {
                                var table = new Texture[facePartTexture.Length];
                                for (var i = 0; i < facePartTexture.Length; ++i)
                                {
                                    var textureName = string.Format(((FacePart)i).GetNameFormat(), facePartTexture[i]);
                                    table[i] = LoadTexture(textureName);
                                }
                                if (bundle != null)
                                {
                                    bundle.Unload(false);
                                    bundle = null;
                                }
                                texture = MergeTexture(table);
                            }
                                else
                                {
                                    var spriteKey = string.Format("face_all_{0:d4}", face_all_id);

                                    string faceAssetName = AssetBundleDataManager.GetAssetModelName(AssetBundleData.ModelType.FACEALL_TEXTURE.GetLabel(), face_all_id);
                                    if (faceAssetName != null)
                                    {
                                        bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(faceAssetName);
                                        texture = (Texture2D)bundle.Load(spriteKey);
                                        if (texture == null)
                                        {
                                            Debug.LogWarning("faceAssetName=" + spriteKey);
                                        }

                                    }
                                    else
                                    {
                                        Debug.LogWarning("faceAssetName=" + face_all_id);
                                    }


                                    if (texture == null)
                                    {
                                        Debug.LogWarning("_fileName=" + spriteKey);
                                    }
                                }
                            // The face always gets Unlit/Texture, whichever way its texture was
                            // produced.
                            face.material.shader = Shader.Find("Unlit/Texture");
                            face.material.mainTexture = texture;
                        }

                        // Unloads the face bundle, if one was opened, before the hair bundle
                        // reuses the variable.
                        if (bundle != null)
                        {
                            bundle.Unload(false);
                            bundle = null;
                        }
                        // hair
                        {
                            // The texture name uses both hairTexture and hairColor, but the bundle
                            // is chosen by hairTexture alone.
                            var textureName = string.Format(HAIR_TEXTURE_NAME, hairTexture, hairColor);
                            
                            string hairAssetName = AssetBundleDataManager.GetAssetModelName(AssetBundleData.ModelType.HAIR_TEXTURE.GetLabel(), hairTexture);
                            if (hairAssetName != null)
                            {
                                bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(hairAssetName);
                                texture = (Texture2D)bundle.Load(textureName);

                            }
                            else
                            {
                                Debug.LogWarning("hairAssetName=" + hairTexture);
                            }

                            hair.material.shader = Shader.Find("Unlit/Texture");
                                hair.material.mainTexture = texture;
                            }
                    // Unload(false) keeps the hair texture that has just been assigned.
                    if (bundle != null)
                    {
                        bundle.Unload(false);
                        bundle = null;
                    }

                #endregion Material

                #region Connect to existing rigs

                    // Every part, including the prefab's own renderer, has its bones swapped for
                    // the same-named joints in the model's skeleton and is then parented under the
                    // model, so all four follow one rig. This must happen before MergeMesh, which
                    // copies each renderer's bones into the combined list.
                    foreach (var part in new[] { player, body, face, hair })
                    {
                        // 結合
                        ResetPartModel(model, part);
                        Utility.SetParent(model, part.gameObject);
                    }

                    // The prefab's renderer comes first, so it keeps the merged mesh; the other
                    // three renderer objects are destroyed.
                    MergeMesh(new[] { player, body, face, hair });

                #endregion Connect to existing rigs

                // The instantiated part roots are destroyed now that their renderers have been
                // merged into the model.
                Object.Destroy(body_obj);
                Object.Destroy(head_obj);
                Object.Destroy(hair_obj);
                body_obj = null;
                head_obj = null;
                hair_obj = null;
            }
			catch (System.Exception e)
			{
                // Logs the exception with the full field dump and destroys the partly built model,
                // so the caller receives null instead of a half-built avatar.
                Debug.LogError("AvatarInfomation#Generate fail e=" + e + "\n" + this);
                // パーツ取得失敗したらゲームオブジェクトを削除
                if (model != null)
                {
                    Object.Destroy(model.transform.gameObject);
                    model = null;
                }
			}
			finally
			{
			}
			return model;

		}

        #endregion API

        #region internal
        /// <summary>
        /// Combines the given skinned renderers into the first one, using one CombineInstance per
        /// submesh. With mergeSubMeshes false each submesh stays separate and lines up with the
        /// combined material list; with useMatrices false, vertices are taken without transforms.
        /// Bones are added once per submesh, renderer by renderer. Every renderer after the first
        /// is destroyed, and the first is renamed NAME_PACK.
        /// </summary>
        private static void MergeMesh(SkinnedMeshRenderer[] renderers)
        {
            var ci = new List<CombineInstance>();
            var materials = new List<Material>();
            var bones = new List<Transform>();

            foreach (var renderer in renderers)
            {
                // マテリアルを格納
                materials.AddRange(renderer.materials);

                // 結合メッシュ生成に必要な情報を格納
                for (var subMeshIndex = 0; subMeshIndex < renderer.sharedMesh.subMeshCount; subMeshIndex++)
                {
                    var c = new CombineInstance();
                    c.mesh = renderer.sharedMesh;
                    c.subMeshIndex = subMeshIndex;
                    ci.Add(c);

                    bones.AddRange(renderer.bones);
                }

                // 先頭以外は削除
                if (renderer != renderers[0])
                {
                    // Object.Destroy takes effect at the end of the frame, so meshes already
                    // gathered from this renderer can still be combined below.
                    Object.Destroy(renderer.transform.gameObject);
                }
            }

            // 先頭のレンダをベースに使用する
            var smr = renderers[0];

            // A new Mesh is assigned so the combine does not write into a mesh the base renderer
            // shared with its source.
            smr.sharedMesh = new Mesh();
            smr.sharedMesh.CombineMeshes(ci.ToArray(), false, false);
            smr.bones = bones.ToArray();
            // Materials line up with submeshes because both lists were filled renderer by renderer
            // in the same order.
            smr.materials = materials.ToArray();
            smr.gameObject.name = NAME_PACK;
        }

        /// <summary>
        /// Among renderers whose names start with idntName, keeps the one named useName and falls
        /// back to defaultName when useName is missing. It destroys and deactivates every other
        /// match, including an unused default. Renderers with other prefixes are not touched. If
        /// several share useName, the last one is returned. Returns null, after logging, when
        /// neither name is found.
        /// </summary>
        private static SkinnedMeshRenderer SearchAndSetPart(SkinnedMeshRenderer[] renderers, string idntName, string useName, string defaultName)
        {
            var default_ = default(SkinnedMeshRenderer);
            var use = default(SkinnedMeshRenderer);
            foreach (var part in renderers)
            {
                var name = part.name;
                if (name.StartsWith(idntName, StringComparison.Ordinal))
                {
                    // オブジェクト名比較
                    if (name == useName)
                    {
                        use = part;
                    }
                    else if (name == defaultName)
                    {
                        default_ = part;
                    }
                    else
                    {
                        Object.Destroy(part.transform.gameObject);
                        part.gameObject.active = false;
                    }
                }
            }
            if (use == null)
            {
                Debug.LogError("AvatarInfomation#SearchAndSetPart not found name=" + useName);
                if (default_ == null)
                {
                    Debug.LogError("AvatarInfomation#SearchAndSetPart not found defaultName=" + defaultName);
                    // データの不備はデバッグ出力に留める
                }
                else
                {
                    // デフォルトオブジェクトを採用する
                    use = default_;
                    default_ = null;
                }
            }
            if (default_ != null)
            {
                Object.Destroy(default_.transform.gameObject);
                default_.gameObject.active = false;
            }
            return use;
        }

        /// <summary>
        /// Stacks the textures in array order onto the first one. Each pixel moves toward the upper
        /// layer by that layer's alpha, and the base alpha is kept. Base (1,0,0,1) under
        /// (0,0,1,0.25) gives (0.75,0,0.25,1). Returns null if any texture is missing. All textures
        /// must be readable and the same size as the first, because their pixel arrays are indexed
        /// together.
        /// </summary>
        private static Texture MergeTexture(Texture[] table)
        {
            if (table[0] == null)
            {
                return null;
            }
            var colors = ((Texture2D)table[0]).GetPixels();
            for (var i = 1; i < table.Length; ++i)
            {
                var texture = (Texture2D)table[i];
                if (texture == null)
                {
                    return null;
                }
                var otherColors = texture.GetPixels();
                for (var j = 0; j < colors.Length; ++j)
                {
                    // 合成
                    var color = Color.Lerp(colors[j], otherColors[j], otherColors[j].a);
                    color.a = colors[j].a;
                    colors[j] = color;
                }
            }
            var width = table[0].width;
            var height = table[0].height;
            // The result is a new runtime texture sized like the first layer.
            var merged = new Texture2D(width, height);
            merged.SetPixels(colors);
            // Apply uploads the pixels set above; without it the texture would not show them.
            merged.Apply();
            return merged;
        }

        /// <summary>
        /// Loads from Resources under RESOURCE_TEXTURE_PATH plus the name, and logs when nothing is
        /// found. A null result makes MergeTexture return null.
        /// </summary>
        private static Texture LoadTexture(string name)
        {
            var path = AvatarDefine.RESOURCE_TEXTURE_PATH + name;
            var tex = Resources.Load(path) as Texture;
            if (tex == null)
            {
                Debug.LogError("AvatarInfomation#LoadTexture not found path=" + path);
            }
            return tex;
        }

        /// <summary>
        /// Rebinds a part to the avatar's skeleton by name. Each bone is replaced by the same-named
        /// joint under the skeleton root, in the same array order, so the mesh's bone weights still
        /// point at matching indices. A missing joint is stored as null with a warning. The root
        /// bone is remapped the same way.
        /// </summary>
        private static void ResetPartModel(GameObject avatar, SkinnedMeshRenderer part)
        {
            var bones = new Transform[part.bones.Length];
            for (var i = 0; i < part.bones.Length; ++i)
            {

                var name = part.bones[i].name;
                var bone = GetJoint(avatar, name, false);
                if (bone == null)
                {
                    Debug.LogWarning("in " + part.name);
                }
                bones[i] = bone;

            }
            part.bones = bones;

            var rootName = part.rootBone.name;
            var root = GetJoint(avatar, rootName, false);
            if (root == null)
            {
                Debug.LogWarning("in " + part.name);
            }
            part.rootBone = root;

        }

        /// <summary>
        /// Finds the skeleton root named SKELETON_ROOT below obj, then the named transform below
        /// that root; a null name returns the root itself. Returns null when obj, the root or the
        /// joint is missing. isCheck set to true skips the error logs, so callers can probe without
        /// logging.
        /// </summary>
        internal static Transform GetJoint(GameObject obj, string name, bool isCheck)
        {
            if (obj == null)
            {
                return null;
            }
            var skeleton = Utility.SearchGameObjectInChildren(obj, AvatarDefine.SKELETON_ROOT, 1);
            if (skeleton == null)
            {
                if (!isCheck)
                {
                    Debug.LogError("骨格ルートの[" + AvatarDefine.SKELETON_ROOT + "]が見つかりません."
                        + " obj=" + obj.transform.parent.gameObject);
                }
                return null;
            }
            if (name == null)
            {
                // nullは骨格ルートを取得
                return skeleton.transform;
            }
            var joint = Utility.SearchComponentInChildren<Transform>(skeleton, name);
            if (joint == null)
            {
                if (!isCheck)
                {
                    // The message names the parent object when there is one, otherwise the object
                    // itself.
                    if (obj.transform.parent != null)
                    {
                        Debug.LogError("間接が見つかりません."
                        + " obj=" + obj.transform.parent.gameObject + " joint=" + name);
                    }
                    else
                    {
                        Debug.LogError("間接が見つかりません. obj=" + obj.gameObject + " joint=" + name);
                    }
                }
                return null;
            }
            return joint;
        }
        #endregion internal
    }
}
