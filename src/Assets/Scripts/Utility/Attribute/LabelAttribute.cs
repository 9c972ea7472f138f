/// <summary>
/// enum の値に名前（シーン名、アセットバンドル名など）を付ける属性. [Label("...")]
/// </summary>
public class LabelAttribute : LabelAttributeBase
{
	public LabelAttribute(string label) : base(label)
	{
	}
}
