/*
 * Swaps skill icons on every physics tick. While the body has the passiveEmpower buff, the
 * primary, secondary, special and special second-cast skill defs get their empowered sprites, and
 * otherwise the normal ones. All eight sprites load from the asset bundle when a state instance's
 * fields initialise. Only the copy with effective authority writes the icons.
 */
using UnityEngine;
using EntityStates;

namespace Akali
{
    class CharacterMain : GenericCharacterMain
    {
        Sprite primary = Assets.MainAssetBundle.LoadAsset<Sprite>("primary");
        Sprite primary2 = Assets.MainAssetBundle.LoadAsset<Sprite>("primary2");
        Sprite secondary = Assets.MainAssetBundle.LoadAsset<Sprite>("secondary");
        Sprite secondary2 = Assets.MainAssetBundle.LoadAsset<Sprite>("secondary2");
        Sprite special = Assets.MainAssetBundle.LoadAsset<Sprite>("special");
        /// <summary>
        /// Field names and asset names cross over: specialCast loads "special2" and special2 loads
        /// "specialEx". Each empowered sprite is its normal asset name plus "Ex".
        /// </summary>
        Sprite specialCast = Assets.MainAssetBundle.LoadAsset<Sprite>("special2");
        Sprite special2 = Assets.MainAssetBundle.LoadAsset<Sprite>("specialEx");
        Sprite specialCast2 = Assets.MainAssetBundle.LoadAsset<Sprite>("special2Ex");

        private bool hasBuff => characterBody.HasBuff(Prefabs.passiveEmpower);

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (characterBody.hasEffectiveAuthority)
            {
                if (hasBuff)
                {
                    // MainPlugin's skill defs are reached through the class name, so they are
                    // static, shared objects and the icon change is not stored per body.
                    MainPlugin.primary.icon = primary2;
                    MainPlugin.secondary.icon = secondary2;
                    MainPlugin.special.icon = special2;
                    MainPlugin.specialCast.icon = specialCast2;
                }
                else
                {
                    MainPlugin.primary.icon = primary;
                    MainPlugin.secondary.icon = secondary;
                    MainPlugin.special.icon = special;
                    MainPlugin.specialCast.icon = specialCast;
                }
            }
        }
    }
}
