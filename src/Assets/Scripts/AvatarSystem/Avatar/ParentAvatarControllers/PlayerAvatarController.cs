/*
 * Adds no members of its own, so all behaviour comes from AvatarController.
 */
using PlayerAvatar;

public class PlayerAvatarController : AvatarController
{
}
