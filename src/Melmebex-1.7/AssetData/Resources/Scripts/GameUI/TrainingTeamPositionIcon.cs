/*
 * Shows a position icon that reloads its texture only when Position changes, then scales the
 * object to the texture's pixel width and height.
 */
using UnityEngine;

public class TrainingTeamPositionIcon : MonoBehaviour
{
    FootballerPositionType position;

    public FootballerPositionType Position
    {
        get { return position; }
        set
        {
            // Setting the same value again skips the reload.
            if (position != value)
            {
                position = value;
                UpdateView();
            }
        }
    }

    public void Awake()
    {
    }

    public void UpdateView()
    {
        var tex = CommonFootballerData.LoadPositionIcon(Position);
        renderer.material.mainTexture = tex;

        if (tex != null)
        {
            transform.localScale = new Vector3(tex.width, tex.height, 1);
        }
    }
}
