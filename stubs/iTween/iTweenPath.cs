// Stand-in for iTweenPath (the iTween Visual Path Editor add-on): a named list of points placed in a scene; enabled
// paths are found by name with GetPath (null, as in the add-on, when no path has that name).
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public string pathName = string.Empty;
	public int nodeCount;
	public List<Vector3> nodes = new List<Vector3>();

	static readonly Dictionary<string, iTweenPath> s_paths = new Dictionary<string, iTweenPath>();

	void OnEnable()
	{
		s_paths[pathName.ToLowerInvariant()] = this;
	}

	void OnDisable()
	{
		iTweenPath registered;
		if (s_paths.TryGetValue(pathName.ToLowerInvariant(), out registered) && registered == this)
			s_paths.Remove(pathName.ToLowerInvariant());
	}

	public static Vector3[] GetPath(string requestedName)
	{
		iTweenPath path;
		if (requestedName != null && s_paths.TryGetValue(requestedName.ToLowerInvariant(), out path) && path != null)
			return path.nodes.ToArray();
		Debug.Log("iTweenPath: no path named " + requestedName);
		return null;
	}
}
