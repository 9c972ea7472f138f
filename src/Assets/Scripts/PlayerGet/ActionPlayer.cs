/*
 * When its animation finishes, OnComplete passes this object's name to the PlayerGetScene found at
 * Start; that name selects the step.
 */
using UnityEngine;

public class ActionPlayer : MonoBehaviour
{
	public void Awake()
	{
		
	}

	private PlayerGetScene scene;
	
	public void Start()
	{
		scene = ( FindObjectOfType( typeof( PlayerGetScene ) ) ) as PlayerGetScene;
	}

	public void Update()
	{
	
	}

	public void OnComplete()
	{
		if( scene != null )
		{
			scene.GoNextStep( name );
		}
	}
}
