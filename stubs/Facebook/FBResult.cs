// Stand-in for the Facebook SDK's FBResult: the answer of a Facebook call (an error text, or the answer's text).
public class FBResult
{
	public FBResult(string error)
	{
		Error = error;
	}

	public string Error { get; private set; }
	public string Text { get; private set; }
}
