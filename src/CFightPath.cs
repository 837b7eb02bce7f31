/// <summary>
/// Where the fight stage's art lies. Bundles are read through WWW from the resource folder, an
/// updated copy winning over the shipped one (CVersionManager.GetWWWFilePath); the fish collider is
/// a Resources prefab.
/// </summary>
public class CFightPath
{
    /// <summary>
    /// Each {0} takes the numeric id through string.Format, so fish model 12 becomes
    /// Model/Fish/12.assetbundle before GetWWWFilePath turns it into a loadable location.
    /// </summary>
    private const string STR_FISH_MODEL_PATH = "Model/Fish/{0}.assetbundle";
    private const string STR_FISH_TEXTURE_PATH = "Model/FishTexture/{0}.assetbundle";
    /// <summary>
    /// The flow-light and seabed paths have no {0} slot, so each names a single bundle whatever the
    /// caller is drawing.
    /// </summary>
    private const string STR_FISH_FLOW_LIGHT_TEXTURE_PATH = "Model/FishTexture/FlowLight.assetbundle";
    private const string STR_CANNON_MODEL_PATH = "Model/Cannon/{0}.assetbundle";
    private const string STR_CANNON_BARBETTE_MODEL_PATH = "Model/CannonBarbette/{0}.assetbundle";
    private const string STR_BULLET_MODEL_PATH = "Model/Bullet/{0}.assetbundle";
    private const string STR_MATERIAL_PATH = "Model/Material/{0}.assetbundle";
    /// <summary>
    /// Lighting effects sit under Effect/ rather than Model/, so an effect id and a model id never
    /// share a folder.
    /// </summary>
    private const string STR_LIGHTING_EFFECT_PATH = "Effect/{0}.assetbundle";
    private const string STR_SEABED_TEXTURE_PATH = "Model/Seabed.assetbundle";
    /// <summary>
    /// This path has no .assetbundle ending because it is a Resources.Load path, which Unity takes
    /// relative to a Resources folder and without an extension.
    /// </summary>
    private const string STR_RESOURCES_FISH_COLLIDER_PATH = "Model/FishCollider";

    /// <summary>
    /// No range check is made here; whatever int is passed, negative or unknown, ends up in the
    /// file name as string.Format prints it.
    /// </summary>
    public static string GetAssetsFishModelPath(int modelID)
    {
        return CVersionManager.singleton.GetWWWFilePath(string.Format(STR_FISH_MODEL_PATH, modelID));
    }

    public static string GetAssetsFishTexturePath(int textureID)
    {
        return CVersionManager.singleton.GetWWWFilePath(string.Format(STR_FISH_TEXTURE_PATH, textureID));
    }

    public static string GetAssetsFishFlowLightTexturePath()
    {
        return CVersionManager.singleton.GetWWWFilePath(STR_FISH_FLOW_LIGHT_TEXTURE_PATH);
    }

    public static string GetAssetsCannonModelPath(int modelID)
    {
        return CVersionManager.singleton.GetWWWFilePath(string.Format(STR_CANNON_MODEL_PATH, modelID));
    }

    public static string GetAssetsCannonBarbetteModelPath(int modelID)
    {
        return CVersionManager.singleton.GetWWWFilePath(string.Format(STR_CANNON_BARBETTE_MODEL_PATH, modelID));
    }

    public static string GetAssetsBulletModelPath(int modelID)
    {
        return CVersionManager.singleton.GetWWWFilePath(string.Format(STR_BULLET_MODEL_PATH, modelID));
    }

    public static string GetAssetsMaterialPath(int materialID)
    {
        return CVersionManager.singleton.GetWWWFilePath(string.Format(STR_MATERIAL_PATH, materialID));
    }

    public static string GetAssetsLightingEffectPath(int lightingEffectID)
    {
        return CVersionManager.singleton.GetWWWFilePath(string.Format(STR_LIGHTING_EFFECT_PATH, lightingEffectID));
    }

    public static string GetAssetsSeabedTexturePath()
    {
        return CVersionManager.singleton.GetWWWFilePath(STR_SEABED_TEXTURE_PATH);
    }

    public static string GetAssetsResourcesFishColliderPath()
    {
        return STR_RESOURCES_FISH_COLLIDER_PATH;
    }
}
