/*
 * Finds the PlayerGetScene at Start, then logs and passes this object's name to GoNextStep
 * whenever any collider enters the trigger.
 */
using UnityEngine;

public class ActionTrigger : MonoBehaviour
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
	
    void OnTriggerEnter(Collider _target )
    {
		Debug.Log( name + " -> " + _target.gameObject.name );
		if( scene != null )
		{
			scene.GoNextStep( name );
		}
    }
}
