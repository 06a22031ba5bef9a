/*
 * Shop screen that sells and refunds one-step upgrades to the shared time, life and acceleration
 * stats in ProjectReferences. Start repairs stored values, derives how many steps each stat holds
 * above its default and finds the UI objects by name; button clicks then call the Buy methods,
 * each of which updates coins and the stat and calls UpdateValues to recompute prices and redraw.
 * DisableInterface saves everything and runs before leaving the screen and on destroy.
 */
using UnityEngine;
using System;

public class Upgrades : MonoBehaviour {
	
	private GameObject timeBarValue;
	private GameObject lifeBarValue;
	private GameObject accBarValue;

	private TextMesh coinsValue;
	private TextMesh timePriceText;
	private TextMesh lifePriceText;
	private TextMesh accPriceText;


	private int currentTimeUpgrade = 0;
	private int currentLifeUpgrade=0;
	private int currentAccelerationUpgrade=0;

	private int timePrice = 10;
	private int timeBonusValue = 1;	
	private int realTimePrice = 0;

	private int lifePrice = 5;
	private int lifeBonusValue = 1;	
	private int realLifePrice = 0;

	private int accPrice  = 15;
	private int accBonusValue = 1;
	private int realAccPrice = 0;

	// Use this for initialization
	void Start () {

		// A stored value above 500 is put back to its default before the step counts are derived.
		if(ProjectReferences.maxTime>500)
			ProjectReferences.maxTime = ProjectReferences.defaultTime;
		if(ProjectReferences.maxLife>500)
			ProjectReferences.maxLife = ProjectReferences.defaultLife;
		if(ProjectReferences.acceleration>500)
			ProjectReferences.acceleration = ProjectReferences.defaultAcceleration;
	
		// Steps bought are the distance above the default, cut to an int and clamped at 0 below;
		// e.g. maxTime 13 with a default of 10 gives 3 steps.
		currentTimeUpgrade =(int)(ProjectReferences.maxTime 	- ProjectReferences.defaultTime);
		currentLifeUpgrade =(int)(ProjectReferences.maxLife 	- ProjectReferences.defaultLife);
		currentAccelerationUpgrade =(int)(ProjectReferences.acceleration 	- ProjectReferences.defaultAcceleration);		
		
	

		if(currentTimeUpgrade < 0)
			currentTimeUpgrade = 0;
		if(currentLifeUpgrade<0 )
			currentLifeUpgrade=0;
		if(currentAccelerationUpgrade<0)
			currentAccelerationUpgrade=0;

		ProjectReferences.oldInterface = this.gameObject.name;
		transform.position = new Vector3(0, 100, 0);

		// UpdateValues, called from EnableInterface at the end of Start, uses these, so the named
		// objects must be in the loaded scene.
		timeBarValue=GameObject.Find("timeBar");
		lifeBarValue=GameObject.Find("lifeBar");
		accBarValue=GameObject.Find("accBar");
		
		coinsValue = GameObject.Find("CoinValueTextUpgrades").GetComponent<TextMesh>();
		timePriceText= GameObject.Find("TimeValueText").GetComponent<TextMesh>();
		lifePriceText= GameObject.Find("HealthValueText").GetComponent<TextMesh>();
		accPriceText = GameObject.Find("AccValueText").GetComponent<TextMesh>();

		EnableInterface();
	}
	

	public void EnableInterface(){
		Debug.Log("Enable Upgrades add click actions");	
		ButtonEvents.onButtonClick += PerformClickActions;
		// Subscribing UpdateValues to coin updates redraws the coin count and prices when coins
		// change elsewhere.
		GeneralEvents.onCoinsUpdate += UpdateValues;
		KeyEvents.onKeyPressed += KeyPressedEventHandler;
		UpdateValues();
		
		
	}
	
	public void DisableInterface(){
		Debug.Log("DISABLE Upgrades remove click actions");
		ButtonEvents.onButtonClick -= PerformClickActions;
		GeneralEvents.onCoinsUpdate -= UpdateValues;
		KeyEvents.onKeyPressed -= KeyPressedEventHandler;
		//MUST  SAVE HERE!!
		SaveValues();
	
	}
	
	
	
	void OnDestroy(){
		DisableInterface();
	}


	/// <summary>
	/// Escape while the GUI camera is the input manager's main camera saves and returns to the
	/// title screen.
	/// </summary>
	private void KeyPressedEventHandler(KeyCode keycode){
		if(ProjectReferences.InputManagerRef.mainCamera == ProjectReferences.guiCameraRef && keycode == KeyCode.Escape)
		{
			DisableInterface();
			ProjectReferences.GameManagerRef.LoadInterface("TitleScreen");
		}
	}
	
	
	/// <summary>
	/// Every handled button plays the click sound first; closing or starting the game saves through
	/// DisableInterface before the next screen loads.
	/// </summary>
	private void PerformClickActions(string buttonName)
	{
		if(buttonName == "CloseButtonUpgrades")
		{
			ProjectReferences.SoundManagerRef.AddFxSound("Button3");

			Debug.Log("CloseButtonUpgrades");
			DisableInterface();
			ProjectReferences.GameManagerRef.LoadInterface("TitleScreen");
		}
		
		if(buttonName == "PlayGameButton")
		{
			ProjectReferences.SoundManagerRef.AddFxSound("Button3");

			Debug.Log("PlayGameButton");
			DisableInterface();
			ProjectReferences.GameManagerRef.LoadMainGame();
		}

		if(buttonName == "AddTime")
		{
			ProjectReferences.SoundManagerRef.AddFxSound("Button3");

			BuyTime(1);

		}

		if(buttonName == "RemoveTime")
		{
			ProjectReferences.SoundManagerRef.AddFxSound("Button3");

			BuyTime(-1);
		
		}

		if(buttonName == "AddLife")
		{
			ProjectReferences.SoundManagerRef.AddFxSound("Button3");

			BuyLife(1);
		}
		
		if(buttonName == "RemoveLife")
		{
			ProjectReferences.SoundManagerRef.AddFxSound("Button3");

			BuyLife(-1);
		}

		if(buttonName == "AddAcc")
		{
			ProjectReferences.SoundManagerRef.AddFxSound("Button3");

			BuyAcceleration(1);
		}
		
		if(buttonName == "RemoveAcc")
		{
			ProjectReferences.SoundManagerRef.AddFxSound("Button3");

			BuyAcceleration(-1);
		}
	}
	
	
	public void UpdateValues()
	{
		Debug.Log(ProjectReferences.maxTime + " life " + ProjectReferences.maxLife);

		// Bar widths are the stat over 100, or over 200 for life.
		timeBarValue.transform.localScale = new Vector3(ProjectReferences.maxTime / 100, 1, 1);
		lifeBarValue.transform.localScale = new Vector3(ProjectReferences.maxLife / 200, 1, 1);
		accBarValue.transform.localScale = new Vector3(ProjectReferences.acceleration / 100, 1, 1);
						
		coinsValue.text = ProjectReferences.coins.ToString();

		Debug.Log("AAAAAAAAAAAAAAAA" + currentLifeUpgrade);

		// Each step raises a price by 6 over its base: time at 3 steps costs 10 + 18 = 28, life at
		// 0 steps costs 5. The Buy methods charge and refund from these fields, so they are only
		// current after this runs.
		realTimePrice = timePrice + currentTimeUpgrade *6;
		realLifePrice = lifePrice + currentLifeUpgrade *6;
		realAccPrice = accPrice + currentAccelerationUpgrade *6;

		timePriceText.text = realTimePrice + " $";
		lifePriceText.text = realLifePrice + " $";
		accPriceText.text = realAccPrice+ " $";

	}

	private void SaveValues()
	{	

		Debug.Log("SAVE");
		SaveManager.Save(SaveManager.SavedItems.Acceleration, ProjectReferences.acceleration);
		SaveManager.Save(SaveManager.SavedItems.Coins, ProjectReferences.coins);
		SaveManager.Save(SaveManager.SavedItems.MaxLife, ProjectReferences.maxLife);
		SaveManager.Save(SaveManager.SavedItems.MaxTime, ProjectReferences.maxTime);
		// The save time is stored as a DateTime string in the current culture's format.
		SaveManager.Save(SaveManager.SavedItems.CurrentTime, System.DateTime.Now.ToString());
	}

	/// <summary>
	/// type 1 buys a step and any other value sells one. Buying charges realTimePrice when coins
	/// cover it, otherwise shows the popup. Selling needs maxTime above 0, even below the default,
	/// and refunds half the current price by integer division, so 28 gives 14; the step count then
	/// drops but not below 0.
	/// </summary>
	private void BuyTime(int type = 1)
	{
		if(type == 1)
		{
			if(ProjectReferences.coins >= realTimePrice)
			{
				ProjectReferences.coins -= realTimePrice;
				
				ProjectReferences.maxTime = ProjectReferences.maxTime + timeBonusValue;
				
				// Only a step above the default counts toward the price.
				if(ProjectReferences.maxTime > ProjectReferences.defaultTime)
					currentTimeUpgrade = currentTimeUpgrade + 1;
			}
			else
			{
				Debug.Log("not enough money");
				ShowNotEnoughMoneyPopup();
			}
				
		}
		else
		{
			if(ProjectReferences.maxTime> 0)
			{
				ProjectReferences.maxTime = ProjectReferences.maxTime - timeBonusValue;
				
				// The refund uses the price computed before this sale, at the current step count.
				ProjectReferences.coins =ProjectReferences.coins + realTimePrice /2;
				
				currentTimeUpgrade = currentTimeUpgrade -1;
				if(currentTimeUpgrade < 0)
					currentTimeUpgrade = 0;
			}
		}
		
		UpdateValues();
	}

	/// <summary>
	/// Same buy and sell rules as BuyTime, applied to maxLife with realLifePrice.
	/// </summary>
	private void BuyLife(int type = 1)
	{
		if(type == 1)
		{
			if(ProjectReferences.coins >= realLifePrice)
			{
				ProjectReferences.coins -= realLifePrice;
				
				ProjectReferences.maxLife = ProjectReferences.maxLife + lifeBonusValue;
				
				if(ProjectReferences.maxLife > ProjectReferences.defaultLife)
					currentLifeUpgrade = currentLifeUpgrade + 1;
			}
			else
			{

				Debug.Log("not enough money");
				ShowNotEnoughMoneyPopup();
			}
			
		}
		else
		{
			if(ProjectReferences.maxLife> 0)
			{
				ProjectReferences.coins =ProjectReferences.coins + realLifePrice /2;
	
				ProjectReferences.maxLife = ProjectReferences.maxLife - lifeBonusValue;
				
				currentLifeUpgrade = currentLifeUpgrade-1;
				if(currentLifeUpgrade < 0)
					currentLifeUpgrade = 0;
			}
		}
		
		UpdateValues();
	}

	/// <summary>
	/// Same rules again for acceleration; a sale at 15 coins, with no steps, refunds 7.
	/// </summary>
	private void BuyAcceleration(int type = 1)
	{
		if(type == 1)
		{
			if(ProjectReferences.coins >= realAccPrice)
			{
				ProjectReferences.coins -= realAccPrice;
		
				ProjectReferences.acceleration = ProjectReferences.acceleration + accBonusValue;
				
				if(ProjectReferences.acceleration > ProjectReferences.defaultAcceleration)
					currentAccelerationUpgrade = currentAccelerationUpgrade+ 1;
			}
			else
			{
				
				Debug.Log("not enough money");
				ShowNotEnoughMoneyPopup();
			}
			
		}
		else
		{
			if(ProjectReferences.acceleration> 0)
			{
				ProjectReferences.coins =ProjectReferences.coins + realAccPrice /2;
				ProjectReferences.acceleration = ProjectReferences.acceleration - accBonusValue;
				
				currentAccelerationUpgrade = currentAccelerationUpgrade-1;
				if(currentAccelerationUpgrade < 0)
					currentAccelerationUpgrade = 0;
			}
		}
		
		UpdateValues();
	}

	
	/// <summary>
	/// Opens the not-enough-money popup with empty string arguments and null.
	/// </summary>
	private void ShowNotEnoughMoneyPopup()
	{
		ProjectReferences.GameManagerRef.LoadPopup("NotEnoughMoneyPopup",string.Empty,string.Empty, null);	
	}
}
