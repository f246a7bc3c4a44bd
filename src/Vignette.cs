/*
 * Passes each camera image through mat with _VRadius and _VSoft set from the fields, or copies it
 * unchanged when no material is assigned.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Vignette : MonoBehaviour
{

    public Material mat;
    [Range( 0,1)]
    public float _VRadius=1;
    [Range(0, 1)]
    public float _VSoft = 0.5f;

    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        if (!mat)
        {
            Graphics.Blit(src, dest);
            return;
        }
        mat.SetFloat("_VRadius", _VRadius);
        mat.SetFloat("_VSoft", _VSoft);
        Graphics.Blit(src, dest,mat);    
    }
}
