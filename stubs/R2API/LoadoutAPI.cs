// Stand-in for R2API's LoadoutAPI (skin definitions).
using RoR2;
using UnityEngine;

namespace R2API
{
    public static class LoadoutAPI
    {
        public struct SkinDefInfo
        {
            public SkinDef[] BaseSkins;
            public Sprite Icon;
            public string NameToken;
            public UnlockableDef UnlockableDef;
            public GameObject RootObject;
            public CharacterModel.RendererInfo[] RendererInfos;
            public SkinDef.MeshReplacement[] MeshReplacements;
            public SkinDef.GameObjectActivation[] GameObjectActivations;
            public SkinDef.ProjectileGhostReplacement[] ProjectileGhostReplacements;
            public SkinDef.MinionSkinReplacement[] MinionSkinReplacements;
            public string Name;
        }

        public static SkinDef CreateNewSkinDef(SkinDefInfo skin)
        {
            SkinDef skinDef = ScriptableObject.CreateInstance<SkinDef>();
            skinDef.name = skin.Name;
            skinDef.baseSkins = skin.BaseSkins;
            skinDef.icon = skin.Icon;
            skinDef.nameToken = skin.NameToken;
            skinDef.unlockableDef = skin.UnlockableDef;
            skinDef.rootObject = skin.RootObject;
            skinDef.rendererInfos = skin.RendererInfos;
            skinDef.gameObjectActivations = skin.GameObjectActivations;
            skinDef.meshReplacements = skin.MeshReplacements;
            skinDef.minionSkinReplacements = skin.MinionSkinReplacements;
            skinDef.projectileGhostReplacements = skin.ProjectileGhostReplacements;
            return skinDef;
        }
    }
}
