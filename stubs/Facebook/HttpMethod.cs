// Stand-in for the Facebook SDK's Facebook.HttpMethod: how FB.API sends its request.
namespace Facebook
{
	public enum HttpMethod
	{
		POST
	}
}
