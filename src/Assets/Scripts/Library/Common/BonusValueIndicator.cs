/*
 * Blinks a label's text color between mainColor and subColor every frame while the label shows
 * text, and offers fixed main/sub color pairs for four tiers.
 */
using UnityEngine;

public class BonusValueIndicator : MonoBehaviour
{
    /// <summary>
    /// Tiers 0 and 1 use the same main and sub color, so blinking with them shows a steady color.
    /// </summary>
    public static readonly Color bonusRateColor0Main = new Color32(64,	255,	255,	255);
    public static readonly Color bonusRateColor0Sub	 = new Color32(64,	255,	255, 	255);

    public static readonly Color bonusRateColor1Main = new Color32(255, 255,	0, 		255);
    public static readonly Color bonusRateColor1Sub  = new Color32(255, 255,	0,		255);

    public static readonly Color bonusRateColor2Main = new Color32(255,	255,	0,		255);
    public static readonly Color bonusRateColor2Sub  = new Color32(216,	216,	216,	255);

    public static readonly Color bonusRateColor3Main = new Color32(255,	255,	0,		255);
    public static readonly Color bonusRateColor3Sub  = new Color32(127,	127,	127,	255);

	public Label bonusText;	// ボーナス値の表示テキスト
    public Color mainColor = new Color(1.0f,1.0f,0.0f);	// 点滅MAX色
	public Color subColor = new Color(1.0f,1.0f,0.0f);	// 点滅MIN色
	public float SparklingInterval = 8.0f;	// 点滅サイクル

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
		if (bonusText!=null && bonusText.text!=string.Empty)
        {
			// bonusTextが表示されている時       
			bonusText.textColor = Color.Lerp( this.mainColor ,this.subColor ,Mathf.Sin( Time.time*SparklingInterval )  );
        }
    }

    public void Destroy()
    {
        Destroy(this);
    }
}
