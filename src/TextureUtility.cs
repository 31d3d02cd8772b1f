/*
 * Draws textures into a temporary render texture with an unlit transparent material, reads the
 * result back into a new compressed Texture2D and returns that; scaling and combining share this
 * path. The material is built once in the lazily created singleton, and ScaleMaterial reuses
 * ScaleTexture to give a material copy a resized main texture.
 */
using UnityEngine;

public class TextureUtility{
    // singleton
    #region singleton
    private Material _UnlitTransparentMaterial;
    
    private TextureUtility(){
        Shader shader = Shader.Find("Unlit/Transparent");
        if(shader != null){
            // If the shader is missing, this field stays null.
            _UnlitTransparentMaterial = new Material(shader);
        }
        else{
            Debug.LogError("TextureUtility - Unlit/Transparent shader could not be found!");
        }
    }
    
    private static TextureUtility _Instance = null;
    public static TextureUtility Instance{
        get
        {
            if(_Instance == null)
            {
                // Created on first access to Instance.
                _Instance = new TextureUtility();
            }
            return _Instance;
        }
    }
    #endregion
    
    // inline combine functions
    public Texture CombineTextures(Texture sourceBase, Texture sourceOverlay, float scale, bool highQuality)
    {
        return CombineTextures(new Texture[]{sourceBase, sourceOverlay}, scale, highQuality);
    }
    
    public Texture CombineTextures(Texture sourceBase, Texture sourceOverlay)
    {
        return CombineTextures(new Texture[]{sourceBase, sourceOverlay});
    }
    
    public Texture CombineTextures(Texture[] sourceTextures)
    {
        return CombineTextures(sourceTextures, 1f, false);
    }
    
    public Texture CombineTextures(Texture[] sourceTextures, float scale, bool highQuality)
    {
        if(sourceTextures == null || sourceTextures.Length == 0)
        {
            return null;
        }
        
        // A single null entry makes the whole combine return null.
        foreach( Texture t in sourceTextures ) {
            if ( t == null ) {
                return null;
            }
        }
    
        // determine texture size
        int width = 0;
        int height = 0;
        foreach(Texture t in sourceTextures)
        {
            width = Mathf.Max (width, t.width);
            height = Mathf.Max (height, t.height);
        }
        // Size is the largest width and largest height among the inputs times scale, truncated:
        // 256x128 and 128x256 at scale 0.5 give 128x128.
        width = (int)(width * scale);
        height = (int)(height * scale);
        
        RenderTexture renderTexture = RenderTexture.GetTemporary(width, height, 0);
        RenderTexture previousActive = RenderTexture.active;
        // GL.Clear acts on the active render target, so the temporary one is made active for the
        // clear to transparent and the previous target is then restored.
        RenderTexture.active = renderTexture;
        GL.Clear(true, true, Color.clear);
        RenderTexture.active = previousActive;
        
        foreach(Texture t in sourceTextures)
        {
            // Each texture is stretched over the whole target in array order, so later entries are
            // drawn over earlier ones.
            Graphics.Blit(t, renderTexture, _UnlitTransparentMaterial);
        }
        
        Texture2D combinedTexture = CreateTexture2DFromRenderTexture(renderTexture);
        RenderTexture.ReleaseTemporary(renderTexture);
        combinedTexture.Compress(highQuality);
        // Apply with makeNoLongerReadable true drops the CPU copy, so pixels of the returned
        // texture can no longer be read by script.
        combinedTexture.Apply(false, true);
        
        return combinedTexture;
    }
    
    // scale a texture
    public Texture ScaleTexture(Texture sourceTexture, float scale, bool highQuality)
    {
        if(sourceTexture == null)
        {
            return null;
        }
        
        // Dimensions are truncated, so a 100-pixel width at scale 0.33 gives 33.
        RenderTexture renderTexture = RenderTexture.GetTemporary((int)(sourceTexture.width * scale), (int)(sourceTexture.height * scale), 0);
        Graphics.Blit(sourceTexture, renderTexture, _UnlitTransparentMaterial);
        
        Texture2D scaledTexture = CreateTexture2DFromRenderTexture(renderTexture);
        RenderTexture.ReleaseTemporary(renderTexture);
        scaledTexture.Compress(highQuality);
        scaledTexture.Apply(false, true);
        
        return scaledTexture;
    }
    
    // reads the pixels of a render texture into a new texture
    public Texture2D CreateTexture2DFromRenderTexture(RenderTexture source)
    {
        Texture2D texture = null;
        if(source != null)
        {
            RenderTexture previousActive = RenderTexture.active;
            // ReadPixels reads from the active render texture, hence the swap and restore; Apply
            // is left to the caller.
            RenderTexture.active = source;
            texture = new Texture2D(source.width, source.height, TextureFormat.ARGB32, source.useMipMap);
            texture.ReadPixels(new Rect(0f, 0f, source.width, source.height), 0, 0);
            RenderTexture.active = previousActive;
        }
        return texture;
    }
    
    // replicates scale of a material and returns a newly created material
    public Material ScaleMaterial(Material material, float scale, bool highQuality)
    {
        if(material != null)
        {
            // scale the texture
            Texture mainTexture = material.mainTexture;
            // If the material has no main texture, ScaleTexture returns null and the copy gets no
            // main texture.
            Texture scaledTexture = ScaleTexture(mainTexture, scale, highQuality);
            
            // create the new material using the old as a template
            Material newMaterial = new Material(material);
            newMaterial.mainTexture = scaledTexture;
            
            return newMaterial;
        }
        else
        {
            return null;
        }
    }
}
