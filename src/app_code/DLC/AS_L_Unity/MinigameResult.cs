/// <summary>
/// Plain data holder with public fields and no methods; only trainingType and result have defaults.
/// </summary>
public class MinigameResult 
{
    public OwnedFootballerData ownedData;
    public int levelupCnt;
    public int getExp;
    public int score;
    public int excellentCnt;
    public int goodCnt;
    public UserData oldUserData;
    public UserData newUserData;
	public int trainingType = 1;
	/// <summary>
	/// Defaults to the text "null", not a null reference.
	/// </summary>
	public string result = "null";
}
