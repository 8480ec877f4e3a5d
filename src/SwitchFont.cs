/*
 * Sets the replacement of each listed NGUI font to a Japanese or a Latin font loaded from
 * Resources, chosen by the current localization language. It keeps only the matching script's
 * material texture in memory. For the chosen script it loads the material's texture from its path
 * if none is set. For the other script it unloads and clears the material texture and unloads the
 * assigned texture. Regular and bold fonts go through two parallel loops with their own materials,
 * and Awake runs the whole swap once.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwitchFont : MonoBehaviour {

	public Material m_JapaneseMaterial;
    public Texture2D m_JapaneseTexture;
	public string m_Japanese_material_prefab_path;
    public Material m_JapaneseBoldMaterial;
    public Texture2D m_JapaneseBoldTexture;
	public string m_JapaneseBold_material_prefab_path;

    public Material m_LatinMaterial;
    public Texture2D m_LatinTexture;
	public string m_Latin_material_prefab_path;
    public Material m_LatinBoldMaterial;
    public Texture2D m_LatinBoldTexture;
	public string m_LatinBold_material_prefab_path;

    /// <summary>
    /// Fonts that get the regular Japanese or Latin replacement; null entries are skipped.
    /// </summary>
    public List<UIFont> _fonts = new List<UIFont>();
    /// <summary>
    /// Fonts that get the bold replacement, handled with the bold materials, textures and paths.
    /// </summary>
    public List<UIFont> _fontsBold = new List<UIFont>();

	/// <summary>
	/// When true, the next ChangeFont skips Resources.UnloadUnusedAssets and clears the flag. Awake
	/// sets it so the first swap does not unload.
	/// </summary>
	public bool bFromAwake = true;

    void Awake()
    {
		bFromAwake = true;
        ChangeFont();
    }

    /// <summary>
    /// Can be called again after the language changes. The material steps run once per font, but
    /// after the first font the checks find the texture already loaded or already cleared. Only the
    /// replacement font load and the unload of the other script's assigned texture repeat for each
    /// font.
    /// </summary>
    public void ChangeFont()
    {
        foreach( UIFont uiFont in _fonts )
        {
			if (uiFont != null){
	            // Only the exact name Japanese selects the Japanese fonts; every other language
	            // takes the Latin branch.
	            if (Localization.instance.currentLanguage == "Japanese") {
	                uiFont.replacement = Resources.Load("GUI/Font/FNT_Cine", typeof(UIFont)) as UIFont;

					if ( m_JapaneseMaterial != null && m_JapaneseMaterial.mainTexture == null)
					{
						Debug.Log("Japanese Font - Loading texture:" + m_Japanese_material_prefab_path);
						// Loaded only when the material has no texture, so an already assigned
						// texture is kept.
						m_JapaneseMaterial.mainTexture = (Texture2D)Resources.Load(m_Japanese_material_prefab_path, typeof(Texture2D));
					}
					
					if (m_LatinMaterial != null && m_LatinMaterial.mainTexture != null)
					{
						Debug.Log("Latin Font - Unloading texture:" + m_LatinMaterial.mainTexture.ToString() );
						// Clearing mainTexture after unloading lets the Latin branch reload it
						// from m_Latin_material_prefab_path on a later switch back.
						Resources.UnloadAsset(m_LatinMaterial.mainTexture);
						m_LatinMaterial.mainTexture = null;
					}

					// The field keeps its reference after the unload, so this runs again for every
					// font in the list.
					if (m_LatinTexture != null)
						Resources.UnloadAsset(m_LatinTexture);

	            } else {
	            	
					uiFont.replacement = Resources.Load("GUI/Font/FNT_Play", typeof(UIFont)) as UIFont;
					
					if ( m_LatinMaterial != null && m_LatinMaterial.mainTexture == null )
					{
						Debug.Log("Latin Font - Loading texture:" + m_Latin_material_prefab_path);
						m_LatinMaterial.mainTexture = (Texture2D)Resources.Load(m_Latin_material_prefab_path, typeof(Texture2D));
					}
					
					if ( m_JapaneseMaterial != null && m_JapaneseMaterial.mainTexture != null)
					{
						Debug.Log("Japanese Font - Unloading texture:" + m_JapaneseMaterial.mainTexture.ToString() );
						Resources.UnloadAsset(m_JapaneseMaterial.mainTexture);
						m_JapaneseMaterial.mainTexture = null;
					}

					if (m_JapaneseTexture != null)
						Resources.UnloadAsset(m_JapaneseTexture);
	            	
	            	
	            }
			}

        }

        // Same steps as the regular loop, using the bold materials, textures and paths.
        foreach( UIFont uiFont in _fontsBold )
        {
			if (uiFont != null){
	            if (Localization.instance.currentLanguage == "Japanese") {
	                uiFont.replacement = Resources.Load("GUI/Font/FNT_CineBold", typeof(UIFont)) as UIFont;
					
					if ( m_JapaneseBoldMaterial != null && m_JapaneseBoldMaterial.mainTexture == null )
					{
						Debug.Log("Japanese Bold Font - Loading texture:" + m_JapaneseBold_material_prefab_path);
						m_JapaneseBoldMaterial.mainTexture = (Texture2D)Resources.Load(m_JapaneseBold_material_prefab_path, typeof(Texture2D));
					}
					
					if (m_LatinBoldMaterial != null  && m_LatinBoldMaterial.mainTexture != null )
					{
						Debug.Log("Latin Bold Font - Unloading texture:" + m_LatinBoldMaterial.mainTexture.ToString() );
						Resources.UnloadAsset(m_LatinBoldMaterial.mainTexture);
						m_LatinBoldMaterial.mainTexture = null;
					}
					
					if (m_LatinBoldTexture != null)
						Resources.UnloadAsset(m_LatinBoldTexture);
					
	            } else {
	                uiFont.replacement = Resources.Load("GUI/Font/FNT_PlayBold", typeof(UIFont)) as UIFont;
					
					if ( m_LatinBoldMaterial != null && m_LatinBoldMaterial.mainTexture == null)
					{
						Debug.Log("Latin Bold Font - Loading texture:" + m_LatinBold_material_prefab_path);
						m_LatinBoldMaterial.mainTexture = (Texture2D)Resources.Load(m_LatinBold_material_prefab_path, typeof(Texture2D));
					}
					
					if (m_JapaneseBoldMaterial != null && m_JapaneseBoldMaterial.mainTexture != null)
					{
						Debug.Log("Japanese Bold Font - Unloading texture:" + m_JapaneseBoldMaterial.mainTexture.ToString());
						Resources.UnloadAsset(m_JapaneseBoldMaterial.mainTexture);
						m_JapaneseBoldMaterial.mainTexture = null;
					}

					if (m_JapaneseBoldTexture != null)
						Resources.UnloadAsset(m_JapaneseBoldTexture);
	            }
			}
        }
		
        // Releases assets no longer referenced after the swap. On the Awake call the flag is
        // cleared instead, so only later calls do this.
        if(!bFromAwake) 
            Resources.UnloadUnusedAssets();
        else
            bFromAwake = false;
    }
}
