/*
 * Drives one menu screen: pages of level items that arrow buttons flip through, and a row of
 * player-count buttons named by number under a Buttons child. In a campaign view, Start opens the
 * page of the last unlocked level, marks the pages up to it as active and numbers each page's
 * Level item; it then highlights the button for the current player count. changePageTo, called by
 * the MenuItemScript arrows, hides the current page and shows the next one, wrapping at both ends.
 * changeCurrentPlayerNumberTo moves the highlight using CameraActions materials.
 */
using UnityEngine;
using UnityScript.Lang;
using System;

[System.Serializable]
public class MenuViewScript : MonoBehaviour{

	public Transform cameraPoint;
	
	public MenuViewScript[] connectedViews;
	
	//NumberButtons//
	public GameObject currentPlayerNumber;
	public bool noPlayerNumbers = false;
	
	//Campaign View//
	public bool isCampaignView = false;
	public GameObject lockIcon;
	public GameObject[] PagesForArrows;
	/// <summary>
	/// Index into PagesForArrows of the page now shown. Start sets it only in campaign views;
	/// otherwise it starts at 0.
	/// </summary>
	private int currentDisplayingPage;
	//Campaign View//
	
	public virtual void Start(){
		CameraActions cameraActions;
		cameraActions = (CameraActions)FindObjectOfType(typeof(CameraActions));
		
		//Campaign Level Activating//
		if(isCampaignView){
			MenuItemScript currentLevelInf = null;
			lockIcon.active = false;
			int currentCampaignLevel=GamePlayOptions.GetCampaignLastLevel();
			Debug.Log("In Campaign View currentCampaignLevel = "+currentCampaignLevel);
			// Clamped to the last page: with 5 pages and last level 7, the view opens page 4 and
			// every page is marked active.
			currentDisplayingPage = Mathf.Min(PagesForArrows.Length-1,currentCampaignLevel);
			if(currentCampaignLevel == currentDisplayingPage)
			{		
				currentLevelInf = (MenuItemScript)PagesForArrows[currentDisplayingPage].transform.Find("Level").GetComponent(typeof(MenuItemScript));
				Debug.Log("Set current CampaignLevel");
			}
			GameObject firstPageForArrows = PagesForArrows[currentDisplayingPage];
				firstPageForArrows.SetActiveRecursively(true);
			for(int curActPage=0; curActPage<PagesForArrows.Length; ++curActPage){
				currentLevelInf = (MenuItemScript)PagesForArrows[curActPage].transform.Find("Level").GetComponent(typeof(MenuItemScript));
				currentLevelInf.isActive = (curActPage <= currentDisplayingPage );
				currentLevelInf.campaignLevelNumber = curActPage;
			}
		}
		
		
		//Currently playerNumberStyle
		if(!noPlayerNumbers)
		{
			int currentPlayersAmount=GamePlayOptions.currentPlayersAmount;
			Transform currentPlayersNumber;
			MeshRenderer currentPlayersNumberMaterial = null;
			// The search starts at the current player count and steps down until a button with
			// that number exists; for example, a count of 5 with buttons 2 to 4 highlights 4.
			while(true)
			{
				currentPlayersNumber = transform.Find("Buttons/"+currentPlayersAmount);
				if(currentPlayersNumber != null)
				{
					currentPlayerNumber = currentPlayersNumber.gameObject;
					currentPlayersNumberMaterial = (MeshRenderer)currentPlayerNumber.GetComponent(typeof(MeshRenderer));
					currentPlayersNumberMaterial.material = cameraActions.materialSelected;
					break;
				}
				else
					currentPlayersAmount--;
			}
		}
	}
	
	public virtual void changePageTo(int pageInc)
	{
		GameObject currentPage = PagesForArrows[currentDisplayingPage];
		currentPage.SetActiveRecursively(false);
		currentDisplayingPage+=pageInc;
		
		// Steps of -1 or +1 wrap: going back from page 0 lands on the last page, and going forward
		// from the last page lands on page 0.
		if(currentDisplayingPage==-1)
			currentDisplayingPage = PagesForArrows.Length-1;
		else if(currentDisplayingPage==PagesForArrows.Length)
			currentDisplayingPage = 0;
		
		currentPage=PagesForArrows[currentDisplayingPage];
		currentPage.SetActiveRecursively(true);
		
		if(isCampaignView)
		{
			// Pages beyond the last unlocked campaign level show the lock icon.
			if(currentDisplayingPage > GamePlayOptions.GetCampaignLastLevel())
				lockIcon.active = true;
			else
				lockIcon.active = false;
		}
		
		
	}
	
	public virtual void changeCurrentPlayerNumberTo(int newCurrentPlayerNumber){
		CameraActions cameraActions;
		cameraActions = (CameraActions)FindObjectOfType(typeof(CameraActions));
		// The old highlight is cleared before the search, so currentPlayerNumber must already be
		// set, which Start does unless noPlayerNumbers is true.
		MeshRenderer currentPlayerNumberMaterial = (MeshRenderer)currentPlayerNumber.GetComponent(typeof(MeshRenderer));
		currentPlayerNumberMaterial.material = cameraActions.materialNotSelected;
		
		while(true)
		{
			Transform currentPlayersNumber = transform.Find("Buttons/"+newCurrentPlayerNumber);
			if(currentPlayersNumber != null)
			{
				currentPlayerNumber = currentPlayersNumber.gameObject;
				currentPlayerNumberMaterial = (MeshRenderer)currentPlayerNumber.GetComponent(typeof(MeshRenderer));
				currentPlayerNumberMaterial.material = cameraActions.materialSelected;
				break;
			}
			else
				newCurrentPlayerNumber--;
		}
	}
	
	public virtual int getCurrentPlayerNumber(){
		// Each button's name is its number, so parsing the name gives the selected player count.
		return UnityBuiltins.parseInt(currentPlayerNumber.name);
	}
	
}
