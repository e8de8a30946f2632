/*
 * Builds the rows of business views for the current state and shows the level-up banner and
 * tutorial pointers over them. ShowStateBusinesses destroys the previous rows and instantiates one
 * BusinessView per state business under the grid. ShowLevelUp slides the banner in with a named
 * tween whose completion calls WindowShown, which slides it back out after a delay; OnDisable
 * parks the banner off-screen. The tutorial methods place a box and arrow handed in by the
 * tutorial, relative to this screen or to the first two rows.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using System;

public class BusinessScreen : MonoBehaviour 
{
	private GameObject[] businesses;

	public GameObject businessPrefab;
	public GameObject grid;
	public GameObject levelBox;

	public ScrollRect scrollRect;
	
	public Text levelBoxHeaderTb;
	public Text levelBoxSubheaderTb;
	
	public Image levelUpIcon;
	
	public Sprite[] boxBackgrounds;

	public static BusinessScreen instance;

	public int currentBusinesId;
	private void Start()
	{
		instance = this;
	}

	public void Init()
    {
		ShowStateBusinesses();
	}

	
	public void ShowStateBusinesses()
	{
		
		// Sized once from the full business list, so a state's list must hold no more entries than
		// that for the fill loop to stay in range.
		if(businesses == null)
			businesses = new GameObject[BPModel.businesses.Count];
			
		for(int i = 0; i < businesses.Length; i++)
		{
			try{
				Destroy(businesses[i]);
			}catch(Exception)
			{
				
			}
		}
		for(int i = 0; i < BPModel.stateBusinesses.Count; i++)
		{
			
			businesses[i] = Instantiate(businessPrefab);
        	businesses[i].transform.SetParent(grid.transform);
			businesses[i].transform.localScale = Vector3.one;
        	businesses[i].GetComponent<BusinessView>().SetModel((BusinessModel)BPModel.stateBusinesses[i]);


		}

		// Resets the scroll view to its top.
		scrollRect.normalizedPosition = new Vector2 (1, 1);

	}
	
	
	public void ShowLevelUp(BusinessModel business)
	{
		levelBoxHeaderTb.text = Utils.GetRandomLevelUpMessage();
			
		levelBoxSubheaderTb.text = business.name + " Speed x2";
			
		// Business ids count from 1, so id 1 uses the first icon.
		levelUpIcon.sprite = BPGame.instance.iconSprites[business.id - 1];
		levelUpIcon.SetNativeSize();
			
		levelUpIcon.transform.localScale = new Vector3(1, 1, 1);
			
		// Anchors the icon by its size, so a 100 by 80 sprite lands at (-455, 420).
		levelUpIcon.transform.localPosition = new Vector3(-405 - 1f * levelUpIcon.sprite.rect.width/2, 380 + 1f*levelUpIcon.sprite.rect.height/2, 0);
		
		Hashtable hash = new Hashtable();
    	// With screenScale 1 the target is -80 + 60 = -20.
    	hash.Add( "y", -80f + 1f/BPGame.instance.screenScale*60 );
    	hash.Add( "time", 0.6f );
    	hash.Add( "easeType", iTween.EaseType.easeOutBack );
    	hash.Add( "oncomplete", "WindowShown" );
    	hash.Add( "name", "levelBox" );
 		hash.Add( "oncompletetarget", this.gameObject );
 		
		// Stops any earlier show tween, so a second level-up restarts the slide from below.
		iTween.StopByName("levelBox");
			
		levelBox.transform.position = new Vector3(Screen.width/2, -350, 0);
		
    	iTween.MoveTo( levelBox, hash);
    	
    	// Three bursts of 11 particles each, 100 pixels apart.
    	BPEffects.ExplosionEffect(new Vector3(Screen.width/2 - 100, 0, 0), BPGame.instance.iconSprites[business.id - 1]);
    	BPEffects.ExplosionEffect(new Vector3(Screen.width/2, 0, 0), BPGame.instance.iconSprites[business.id - 1]);
       	BPEffects.ExplosionEffect(new Vector3(Screen.width/2 + 100, 0, 0), BPGame.instance.iconSprites[business.id - 1]);
       
        SoundFX.PlaySound(3);

	}
	
	public void WindowShown()
	{

		Hashtable hash = new Hashtable();
		hash.Add( "delay", 2f );
    	hash.Add( "y", -350 );
    	hash.Add( "time", 0.4f );
    	hash.Add( "easeType", iTween.EaseType.easeInBack );
    	
    	iTween.MoveTo( levelBox, hash);
	}
	
	private void OnDisable()
	{
		try{
			// Parks the banner far below and stops its tween, so reopening the screen does not
			// show it mid-animation.
			levelBox.transform.localPosition = new Vector3(levelBox.transform.localPosition.x, -2500, 0f);
			iTween.StopByName("levelBox");
		}catch(Exception e)
		{
			Debug.Log("aa " + e);
		}
	}
	
	public void ShowTutorialBox(int state, GameObject box)
	{
		
			
		// Only states 0 and 6 place the box; any other state leaves it where it is.
		switch (state)
		{
			case 0:
				
					Debug.Log("this.gameObject.transform "+this.gameObject.transform);
					box.transform.parent = this.gameObject.transform;
					box.transform.localPosition = new Vector3(0, -800f, 0);
					
					Utils.ShowWindowEffect(box, 1f);
				break;
				
			case 6:
					
					box.transform.parent = this.gameObject.transform;
					box.transform.localPosition = new Vector3(0, -800f, 0);
					
					Utils.ShowWindowEffect(box, 1f);
					
				break;	
		}
	}
	
	public void ShowTutorialArrow(int state, GameObject arrow)
	{
		switch (state)
		{
			case 0:
				
					arrow.transform.parent = businesses[0].transform;
					arrow.transform.localPosition = new Vector3(-125, 0f, 0);
				break;
			
			case 3:
				
					// Only moves the arrow within whatever parent it already has from an earlier
					// state.
					arrow.transform.localPosition = new Vector3(365, -76, 0);
				break;
			
			case 4:
				
					arrow.transform.parent = businesses[0].transform;
					arrow.transform.localPosition = new Vector3(-125, 0f, 0);
				break;
				
			case 5:
				
					// State 5 points at the second row.
					arrow.transform.parent = businesses[1].transform;
					arrow.transform.localPosition = new Vector3(365, 0, 0);
				break;	

		}
		
		// Assigning Transform.parent keeps the world scale, so the local scale is reset after
		// reparenting.
		arrow.transform.localScale = new Vector3(1, 1, 1);
	}
}
