/*
 * Drives the strip of sport buttons. Pressing a sport button highlights it and asks SportsBookUI
 * to switch games, and OnGameChange highlights the button for a game changed elsewhere.
 * Highlighting saves the chosen button's colors in shared fields and paints it with its disabled
 * color. On the next highlight it restores those saved colors on lastButton, so lastButton and the
 * three color fields change together. Arrow buttons spring the draggable panel to one of two x
 * bounds, and SetActiveEventIcon toggles each button's "Event_noti" child.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SportsBookMainMenu : MonoBehaviour
{
	[SerializeField]
	private SportsBookUI sportsBookUI;

	[SerializeField]
	private GameObject parentOfButtons;

	[SerializeField]
	private UIPanel DragBtnPanel;
	[SerializeField]
	private Vector2 DragBtnPanelSpringPanelBound = new Vector2(8.0f, -146.0f);

	/// <summary>
	/// The button highlighted last, which the next call restores using the saved colors.
	/// </summary>
	private Transform lastButton = null;
	/// <summary>
	/// These are overwritten with the highlighted button's own colors before it is restored. The
	/// initial values are used only when none of that button's UIButtons targeted a UILabel.
	/// </summary>
	private Color buttonDefaultColor = Color.gray;
	private Color buttonHoverColor = Color.white;
	private Color buttonPressedColor = Color.white;


	/// <summary>
	/// Maps game names to child object names under parentOfButtons. The keys are also the names
	/// passed to SportsBookUI and SetActiveEventIcon.
	/// </summary>
	private Dictionary<string, string> gameButtonNames = new Dictionary<string, string>{
		{ "LiveNow","Btn_LIVENOW" },
		{ "Soccer","Btn_SOCCER" },
		{ "Football","Btn_FOOTBALL" },
		{ "Basketball","Btn_BASKETBALL" },
		{ "Baseball","Btn_BASEBALL" },
		{ "Ice Hockey","Btn_ICE HOCKEY" }
	};

	// Use this for initialization
	void Start ()
	{
		StartCoroutine(Init());
	}

	// Update is called once per frame
	void Update ()
	{
	}

	IEnumerator Init()
	{
		yield return null;
	}

    private void OnClickGame(string gameName)
    {
        if(sportsBookUI)
        {
            sportsBookUI.ChangeGameTo(gameName, true);
        }
    }
    /// <summary>
    /// A name missing from the map passes an empty button name on.
    /// </summary>
    public void OnGameChange(string name)
    {
        if(name != null)
        {
			string buttonName = string.Empty;
            if(gameButtonNames.ContainsKey(name))
            {
				buttonName = gameButtonNames[name];
            }
			SetActiveButton(buttonName);
        }
    }
	/// <summary>
	/// Restoring runs before saving, because the shared color fields still hold the old button's
	/// colors until the new button's colors overwrite them.
	/// </summary>
	private void SetActiveButton(string name)
	{
		if( lastButton )
		{
			UIButton[] buttons = lastButton.GetComponents<UIButton>();
			foreach( UIButton button in buttons )
			{
				GameObject go = button.tweenTarget;
                UILabel label = go.GetComponent<UILabel>();
				// Only UIButtons whose tween target carries a UILabel are recolored.
				if(label)
				{
					button.defaultColor = buttonDefaultColor;
					button.hover = buttonHoverColor;
					button.pressed = buttonPressedColor;

					button.UpdateColor(true, true);
				}
			}
		}

        
		if(parentOfButtons)
		{
			Transform button;
			// name must match a child of parentOfButtons, since the result is used without a null
			// check.
			button = parentOfButtons.transform.Find(name );
			UIButton[] buttons = button.GetComponents<UIButton>();
			foreach( UIButton bt in buttons ) {
				GameObject go = bt.tweenTarget;
				UILabel label = go.GetComponent<UILabel>();
				if(label)
				{
					buttonDefaultColor = bt.defaultColor;
					buttonHoverColor = bt.hover;
					buttonPressedColor = bt.pressed;

				
					// Using the disabled color for every state keeps the selected button looking
					// the same on hover and press. OnPress(true) applies it.
					bt.defaultColor = bt.disabledColor;
					bt.hover = bt.disabledColor;
					bt.pressed = bt.disabledColor;
					bt.OnPress(true);
				}
			}

			lastButton = button;
		}
	}

	public void OnBtnLiveNowPressed()
    {
        OnBtnGamePressed("LiveNow");
	}
	
	public void OnBtnSoccerPressed()
	{
		OnBtnGamePressed("Soccer");
	}
	
	public void OnBtnFootballPressed()
	{
		OnBtnGamePressed("Football");
	}
	
	public void OnBtnBasketballPressed()
	{
		OnBtnGamePressed("Basketball");
	}
	
	public void OnBtnBaseballPressed()
	{
		OnBtnGamePressed("Baseball");
	}
	
	public void OnBtnIceHockeyPressed()
	{
		OnBtnGamePressed("Ice Hockey");
	}
	
	/// <summary>
	/// gameName must be a key of gameButtonNames, or the indexer throws. The button is highlighted
	/// before the UI is told to change game.
	/// </summary>
	public void OnBtnGamePressed( string gameName ) 
	{
		SetActiveButton(gameButtonNames[gameName]);
		OnClickGame(gameName);
	}
	public void MainMenuArrowBtnLeft()
	{
		if(DragBtnPanel)
		{
			// A SpringPanel is added when the panel has none.
			SpringPanel sp = DragBtnPanel.GetComponent<SpringPanel>();
			if(!sp)
			{
				
				sp = DragBtnPanel.gameObject.AddComponent<SpringPanel>();
				sp = DragBtnPanel.GetComponent<SpringPanel>();
			}
			if(sp)
			{
				// With the defaults, the left arrow springs the panel to x = 8 and the right arrow
				// springs it to x = -146.
				sp.target.x = DragBtnPanelSpringPanelBound.x;
				sp.enabled = true;
			}
		}
	}

	public void MainMenuArrowBtnRight()
	{
		if(DragBtnPanel)
		{
			SpringPanel sp = DragBtnPanel.GetComponent<SpringPanel>();
			if(!sp)
			{  
				DragBtnPanel.gameObject.AddComponent<SpringPanel>();
				sp = DragBtnPanel.GetComponent<SpringPanel>();

			}
			if(sp)
			{
				sp.target.x = DragBtnPanelSpringPanelBound.y;
				sp.enabled = true;

			}
		}
	}

	/// <summary>
	/// An empty name hides every event icon and "(ALL)" shows them all. A known game name shows
	/// only its own icon without hiding the others, and any other name changes nothing.
	/// </summary>
	public void SetActiveEventIcon(string gameName)
	{
		if(gameName.Equals(string.Empty))
		{
			foreach( KeyValuePair<string ,string> kv in gameButtonNames)
			{
				string btn = kv.Value;
				Transform game = parentOfButtons.transform.Find(btn );
				Transform noti = game.transform.FindChild("Event_noti");
				noti.gameObject.SetActive(false);
			}
		}
		else if(gameName.Equals("(ALL)"))
		{
			foreach( KeyValuePair<string ,string> kv in gameButtonNames)
			{
				string btn = kv.Value;
				Transform game = parentOfButtons.transform.Find(btn );
				Transform noti = game.transform.FindChild("Event_noti");
				noti.gameObject.SetActive(true);
			}
		}
		else if(gameButtonNames.ContainsKey(gameName))
		{		
			string btn = gameButtonNames[gameName];
			Transform game = parentOfButtons.transform.Find(btn );
			Transform noti = game.transform.FindChild("Event_noti");
			noti.gameObject.SetActive(true);	
		}
	}
}
