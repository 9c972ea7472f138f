// Stand-in for SpriteManager 2's PackedSprite (a sprite from a packed atlas); everything it is used for sits in
// AutoSpriteBase.
public class PackedSprite : AutoSpriteBase
{
}
