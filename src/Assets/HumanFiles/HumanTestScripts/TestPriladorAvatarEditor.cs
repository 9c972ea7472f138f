/*
 * Editor demo that builds avatars from an editable AvatarInfomation. With ExecuteInEditMode,
 * Update runs in the editor too and keeps that info valid. OnButton0 spawns an avatar from the
 * info as it stands, OnButton1 randomizes it first, and OnButton2 steps through animations on the
 * most recent spawn.
 */
using UnityEngine;
using PlayerAvatar;

/// <summary>
/// avatar控色器のデモ
/// </summary>
[ExecuteInEditMode]
public class TestPriladorAvatarEditor : MonoBehaviour
{
    private int createCount;
    public float nextX;
    public float nextY;
    public float nextZ;

    public PlayerAvatar.BodyPart checkBodyPartForEdit;
    public PlayerAvatar.FacePart checkFacePartForEdit;
    public PlayerAvatar.AvatarController lastCreate;
    public PlayerAvatar.AnimationId animeId;

    public PlayerAvatar.AvatarInfomation avatarInfo = new PlayerAvatar.AvatarInfomation();

    public void Update()
    {
        // An invalid info is swapped for a fresh default before Correct runs, so Correct is never
        // handed a struct that failed the check.
        if (avatarInfo.IsValidStruct() == false)
        {
            avatarInfo = new AvatarInfomation();
        }
        avatarInfo.Correct();
    }

    public void OnButton0()
    {
        Debug.Log("PUSH BUTTON");
        CreatePlayer ();
    }

    public void OnButton1()
    {
        Debug.Log("PUSH BUTTON");
        avatarInfo.SetRandom ();
        CreatePlayer ();
    }
    
    public void OnButton2()
    {
        Debug.Log("PUSH BUTTON");
        // Needs lastCreate, which only CreatePlayer sets, so a spawn button must be pressed first.
        lastCreate.PlayAnimation (animeId);
        animeId = (PlayerAvatar.AnimationId)((int)animeId + 1);
        // Ids are stepped by raw integer value, and reaching 60 wraps back to F_Stand.
        if ( (int)animeId >= 60)
        {
            animeId = PlayerAvatar.AnimationId.F_Stand;
        }
    }

    private void CreatePlayer()
    {
        AvatarController target = AvatarController.Create(avatarInfo);

        lastCreate = target;
        target.name = "Sample" + createCount;
        target.transform.position = new Vector3 (nextX, nextY, nextZ);
        target.transform.rotation = new Quaternion (0.0f, 180.0f, 0.0f, 1.0f);

        Debug.Log ("CreatePlayer name=" + target.name);

        // The counter and the x offset advance after each spawn: the first avatar is Sample0 at
        // nextX, and the next is Sample1 one unit further along x.
        createCount += 1;
        nextX += 1.0f;
    }
}
