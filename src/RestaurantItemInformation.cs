using UnityEngine;

public class RestaurantItemInformation : MonoBehaviour
{
    public string[] textureName;
    public string[] lightmapName;
    public Renderer meshRenderer;
    public string[] globalMaterials;

    // Use this for initialization
    void Start ()
    {
        BuildItem(this);
    }

    
    /// <summary>
    /// Assumes textureName and lightmapName have an entry for each material slot, or indexing
    /// throws. globalMaterials may be shorter.
    /// </summary>
    public void BuildItem(RestaurantItemInformation item)
    {
        for(int i = 0; i < item.meshRenderer.sharedMaterials.Length; i++)
        {
            // Set the material of the object if not set already
            if (item.meshRenderer.sharedMaterials[i] == null && item.globalMaterials.Length > i && item.globalMaterials[i] != string.Empty)
            {
                // The array is copied and assigned back because changing the returned array alone
                // does not change the renderer.
                Material[] materials = item.meshRenderer.sharedMaterials;
                materials[i] = LANTAVAN.AssetLibrary.AssetLibraryAssistant.Load<Material>(item.globalMaterials[i]);
                item.meshRenderer.sharedMaterials = materials;
            }


            // Set the texture for that object if it has one specified
            if (item.textureName[i] != string.Empty && (item.textureName[i] != "Shadow_Tex"))
            {
                if (LANTAVAN.AssetLibrary.AssetLibraryAssistant.AssetExists(item.textureName[i]))
                {
                    // Sets the texture on the shared material, so every object using that material
                    // changes too.
                    item.meshRenderer.sharedMaterials[i].SetTexture("_MainTex", LANTAVAN.AssetLibrary.AssetLibraryAssistant.Load<Texture2D>(item.textureName[i]));
                }
            }

            // Set the lightmap of the object if it has one specified
            if (item.lightmapName[i] != string.Empty)
            {
                if (LANTAVAN.AssetLibrary.AssetLibraryAssistant.AssetExists(item.lightmapName[i]))
                {               
                    item.meshRenderer.sharedMaterials[i].SetTexture("_LightTex", LANTAVAN.AssetLibrary.AssetLibraryAssistant.Load<Texture2D>(item.lightmapName[i]));
                }
            }
        }
    }
    
}
