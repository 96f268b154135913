/*
 * Retargets a LeanTween alpha or scale tween onto a tk2dSprite. The sprite's current value becomes
 * the start. A callback that receives the tween value and the sprite writes that value back into
 * the sprite's color or scale. The descriptor is then turned into a CALLBACK tween. The
 * parameterless overload finds the sprite on the tween's transform and passes it to the first
 * overload.
 */
using UnityEngine;
 
/// <summary>
/// Lean tween extension.
/// </summary>
public static class LeanTweenExtension
{
    /// <summary>
    /// Sets the sprite.
    /// </summary>
    /// <returns>The sprite.</returns>
    /// <param name="ltdescr">Ltdescr.</param>
    /// <param name="sprite">Sprite.</param>
    public static LTDescr setSprite(this LTDescr ltdescr, tk2dSprite sprite){
 
        // This check runs before the switch, so no descriptor field is touched when the sprite is
        // missing. An unsupported type likewise throws from the default case before anything
        // changes.
        if (sprite==null) throw new UnityException("LeanTween.setSprite(): no sprite provided");
 
        switch (ltdescr.type)
        {
            case TweenAction.ALPHA:
                // Only the x component of the from vector carries the start value, here the
                // current alpha. For example, a sprite at alpha 0.8 starts from (0.8, 0, 0).
                ltdescr.setFrom(new Vector3(sprite.color.a, 0, 0));
                ltdescr.setOnUpdate((alpha, objTk2dSprite) => {
                    Color newColor = ((tk2dSprite)objTk2dSprite).color;
                    newColor.a = alpha;
                    ((tk2dSprite)objTk2dSprite).color = newColor;
                }, sprite);
                break;
            case TweenAction.SCALE:
                // The whole scale vector is passed, so x is the start value. The callback writes
                // that one float to both x and y and keeps the current z.
                ltdescr.setFrom(sprite.scale);
                ltdescr.setOnUpdate((scale, objTk2dSprite) => {
                    ((tk2dSprite)objTk2dSprite).scale = new Vector3(scale, scale, sprite.scale.z);
                }, sprite);
                break;
            case TweenAction.SCALE_X:
                ltdescr.setFrom(sprite.scale);
                ltdescr.setOnUpdate((scale, objTk2dSprite) => {
                    ((tk2dSprite)objTk2dSprite).scale = new Vector3(scale, sprite.scale.y, sprite.scale.z);
                }, sprite);
                break;
            case TweenAction.SCALE_Y:
                ltdescr.setFrom(new Vector3(sprite.scale.y, 0, 0));
                ltdescr.setOnUpdate((scale, objTk2dSprite) => {
                    ((tk2dSprite)objTk2dSprite).scale = new Vector3(sprite.scale.x, scale, sprite.scale.z);
                }, sprite);
                break;
            case TweenAction.SCALE_Z:
                ltdescr.setFrom(new Vector3(sprite.scale.z, 0, 0));
                ltdescr.setOnUpdate((scale, objTk2dSprite) => {
                    ((tk2dSprite)objTk2dSprite).scale = new Vector3(sprite.scale.x, sprite.scale.y, scale);
                }, sprite);
                break;
            default:
                throw new UnityException("LeanTween.setSprite(): action not yet supported "+ltdescr.type);
        }
        ltdescr.onUpdateFloat = null;
        // Once the type is CALLBACK, the update callback registered in the switch is what applies
        // the value to the sprite.
        ltdescr.type = TweenAction.CALLBACK;
        return ltdescr;
    }
 
    /// <summary>
    /// Sets the sprite.
    /// </summary>
    /// <returns>The sprite.</returns>
    /// <param name="ltdescr">Ltdescr.</param>
    public static LTDescr setSprite(this LTDescr ltdescr){
 
        if (ltdescr.trans==null) throw new UnityException("LeanTween.setSprite(): no gameobject set");
        tk2dSprite spr = ltdescr.trans.GetComponent<tk2dSprite>();
        if (spr==null) throw new UnityException("LeanTween.setSprite(): no sprite component found");
        return setSprite(ltdescr,spr);
 
    }
}
