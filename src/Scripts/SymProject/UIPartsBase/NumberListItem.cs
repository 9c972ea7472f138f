/*
 * A list row that stores an id and a number string, copying the string into the first child Label
 * on the next Update after Number is called.
 */
using UnityEngine;

public class NumberListItem : MonoBehaviour
{
	public int		m_nId;
	public string	m_strNumber;
	
	private bool	m_bUpdate;
	
	public void Id( int nId )
	{
		m_nId = nId;
	}
	
	public void Number(string strNumber)
	{
		m_strNumber = strNumber;
		m_bUpdate = true;
	}
	
	private void Start()
	{
		
	}
	
	private void Update()
	{
		if( m_bUpdate )
		{
			// Done in Update rather than in Number so that the child Label is looked up only when
			// the row is running.
			Label label = gameObject.GetComponentInChildren<Label>();
			label.Text = m_strNumber;
			
			m_bUpdate = false;
		}
	}
}
