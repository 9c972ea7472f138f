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

/// <summary>
/// System font text on a mesh: keeps the text, its size and the texture size it is laid out in,
/// and lays out one quad a line (in texture units, the transform is scaled to the texture size by Label).
/// The colour is the one of fontMaterial (Label sets renderer.material.color); it goes to the vertex colours.
/// </summary>
public abstract class SystemFontRenderer : MonoBehaviour
{
  public string text = string.Empty;
  public int textSize = 30;
  public int textureWidth = 256;
  public int textureHeight = 32;

  private string lastText;
  private int lastTextSize;
  private int lastTextureWidth;
  private int lastTextureHeight;
  private Color lastColor;

  protected abstract MeshFilter meshFilter { get; }
  protected abstract MeshRenderer meshRenderer { get; }
  protected abstract Material fontMaterial { get; }

  public void Update()
  {
    Color color = fontMaterial.color;
    if (text == lastText && textSize == lastTextSize && textureWidth == lastTextureWidth && textureHeight == lastTextureHeight && color == lastColor) {
      return;
    }
    lastText = text;
    lastTextSize = textSize;
    lastTextureWidth = textureWidth;
    lastTextureHeight = textureHeight;
    lastColor = color;

    string[] lines = (text ?? string.Empty).Split('\n');
    Vector3[] vertices = new Vector3[lines.Length * 4];
    Vector2[] uv = new Vector2[lines.Length * 4];
    Color[] colors = new Color[lines.Length * 4];
    int[] triangles = new int[lines.Length * 6];
    float w = Mathf.Max(textureWidth, 1);
    float h = Mathf.Max(textureHeight, 1);
    for (int i = 0; i < lines.Length; i++) {
      float left = -0.5f;
      float right = left + SystemFontUtility.GetWidth(lines[i], textSize) / w;
      float top = 0.5f - i * textSize / h;
      float bottom = top - textSize / h;
      int v = i * 4;
      vertices[v] = new Vector3(left, top, 0);
      vertices[v + 1] = new Vector3(right, top, 0);
      vertices[v + 2] = new Vector3(left, bottom, 0);
      vertices[v + 3] = new Vector3(right, bottom, 0);
      uv[v] = new Vector2(left + 0.5f, top + 0.5f);
      uv[v + 1] = new Vector2(right + 0.5f, top + 0.5f);
      uv[v + 2] = new Vector2(left + 0.5f, bottom + 0.5f);
      uv[v + 3] = new Vector2(right + 0.5f, bottom + 0.5f);
      colors[v] = colors[v + 1] = colors[v + 2] = colors[v + 3] = color;
      int t = i * 6;
      triangles[t] = v;
      triangles[t + 1] = v + 1;
      triangles[t + 2] = v + 2;
      triangles[t + 3] = v + 2;
      triangles[t + 4] = v + 1;
      triangles[t + 5] = v + 3;
    }

    Mesh mesh = meshFilter.mesh;
    mesh.Clear();
    mesh.vertices = vertices;
    mesh.uv = uv;
    mesh.triangles = triangles;
    mesh.colors = colors;
    mesh.RecalculateBounds();
  }
}
