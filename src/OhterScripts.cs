using UnityEngine;

[System.Serializable]
public class BloodParticleArrays
{
    /// <summary>
    /// Renderers that show the blood effect, with the material they use.
    /// </summary>
    public Renderer[] bloodRenderers; //определено в редакторе
    public Material bloodMaterial; //определено в редакторе
}

[System.Serializable]
public class BloodProjectorArrays
{
    public Projector[] bloodProjectors; //определено в редакторе
    public Material bloodMaterial; //определено в редакторе
}
