/*
 * Switches between menu pages by additively loading one scene per page, with the current page kept
 * in pageState as the int value of a Page member. Each GoTo or Open coroutine does nothing when
 * its page is already current; otherwise it first waits for CloseCurrentPage, which destroys the
 * object tagged MainCamera and waits 0.1 seconds, then records the new page and loads that page's
 * scene. These methods run only when started with StartCoroutine.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour {
	public enum Page {
		Top, 
		Team, 
		League, 
		Friends, 
		Shop,
		Config
	}
	
	
	public UIScrollList	ScrollMenu;
	/// <summary>
	/// Held as an int and compared against casts of Page; it starts at Top, so GoToTopPage does
	/// nothing until another page has been opened.
	/// </summary>
	public int pageState = ( int )Page.Top;
	
	public void MenuButtonPushed() {
		Debug.Log(ScrollMenu.SelectedItem);
	}
	
	public IEnumerator GoToTopPage() {
		if( pageState != ( int )Page.Top ) {
			yield return StartCoroutine(CloseCurrentPage());
			pageState = (int)Page.Top;
			// An additive load keeps the objects already in the scene; apart from the destroyed
			// camera, nothing of the previous page is removed here.
			Application.LoadLevelAdditive("Top");
		}
		yield return true ;
	}
	
	public IEnumerator GoToTeamManager() {
		Debug.Log("Go To Team Manager");
		if( pageState != ( int )Page.Team ) {
			yield return StartCoroutine(CloseCurrentPage());
			// pageState is updated before the scene load starts, so a second call for the same
			// page made afterwards is ignored.
			pageState = (int)Page.Team;
			Application.LoadLevelAdditive("formationTest");
		}
		yield return true ;
	}
	
	public IEnumerator GoToLeague() {
		if( pageState != ( int )Page.League ) {
			yield return StartCoroutine(CloseCurrentPage());
			pageState = (int)Page.League;
			Application.LoadLevelAdditive("League");
		}
		
		yield return true ;
	}
	
	public IEnumerator GoToFriendList() {
		if( pageState != ( int )Page.Friends ) {
			yield return StartCoroutine(CloseCurrentPage());
			pageState = (int)Page.Friends;
			Application.LoadLevelAdditive("FriendList");
		}
		
		yield return true ;
	}
	
	public IEnumerator GoToShop() {
		if( pageState != ( int )Page.Shop ) {
			yield return StartCoroutine(CloseCurrentPage());
			pageState = (int)Page.Shop;
			Application.LoadLevelAdditive("Shop");
		}
		
		yield return true ;
	}
	
	public IEnumerator OpenConfig() {
		if( pageState != ( int )Page.Config ) {
			yield return StartCoroutine(CloseCurrentPage());
			pageState = (int)Page.Config;
			Application.LoadLevelAdditive("Config");
		}
		
		yield return true ;
	}
	
	public void OpenHelp() {
		
	}
	
	private IEnumerator CloseCurrentPage() {
		GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");
		Destroy(cam);
		cam = GameObject.Find("GUI Camera");
		
		// Every page currently gets the same short wait; Destroy takes effect at the end of the
		// frame, so the camera is gone before the new scene loads.
		switch(pageState) {
		case (int)Page.Top:
			yield return new WaitForSeconds(0.1f);
			break;
			
		case (int)Page.Team:
			yield return new WaitForSeconds(0.1f);
			break;
			
		case (int)Page.League:
			yield return new WaitForSeconds(0.1f);
			break;
			
		case (int)Page.Friends:
			yield return new WaitForSeconds(0.1f);
			break;
			
		case (int)Page.Shop:
			yield return new WaitForSeconds(0.1f);
			break;
			
		case (int)Page.Config:
			yield return new WaitForSeconds(0.1f);
			break;
		}
	}
}
