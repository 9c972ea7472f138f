using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
[AddComponentMenu("GUI/Misc/SystemFontRendererAutoBind")]
public class SystemFontRendererAutoBind : SystemFontRenderer
{
  #region attribute
  [System.NonSerialized]
  private MeshFilter _meshFilter;
  #endregion // attribute

  protected override MeshFilter meshFilter
  {
    get
    {
      if (_meshFilter == null) {
        _meshFilter = gameObject.GetComponent<MeshFilter>();
      }
      return _meshFilter;
    }
  }

  #region attribute
  [System.NonSerialized]
  private MeshRenderer _meshRenderer;
  #endregion // attribute
  protected override MeshRenderer meshRenderer
  {
    get
    {
      if (_meshRenderer == null) {
        _meshRenderer = gameObject.GetComponent<MeshRenderer>();
      }
      return _meshRenderer;
    }
  }

  protected override Material fontMaterial
  {
    get
    {
      // This matarial is mandatory. This component auto bind by Required Attribute
      return meshRenderer.material;
    }
  }
}
