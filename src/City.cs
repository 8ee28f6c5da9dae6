using UnityEngine;

public class City : MonoBehaviour {
	//events
	public delegate void onCityClickedDelegate (int cityID);
	public static event onCityClickedDelegate OnCityClicked;

	public delegate void collectGoldDelegate (GameObject city);
	public static event collectGoldDelegate collectGold;

	public delegate void cityGainExpDelegate (int experienceAmount);
	public static event cityGainExpDelegate OnCityGainedExp;

	public delegate void cityUnlockedDelegate (int cityID);
	public static event cityUnlockedDelegate OnCityIsUnlocked;

	[SerializeField] private GameObject cityModel;//the mesh for city
	[SerializeField] private GameObject cityId;//textmesh of city level
	[SerializeField] private GameObject collectButton;
	[SerializeField] private GameObject completionStars;

	[SerializeField] private GameObject smoke;
	[SerializeField] private GameObject fire;

	[SerializeField] private Vector2 position;//Position on map
	[SerializeField] private Vector2 scaleSize;//Scale of the city

	private Clickable clickable;

	private float experience = 0;//how far this city is from next level
	private float expToLevelUp = 5;//experience needed to level up

	private int cityLevel = 0;//the level of this city
	private int fortAmount = 0;//amount of forts this city has

	private int cityID;

	private float lastIncomeTime;//stores the last time the player got income

	[SerializeField] private int income = 100;//amount of income the city gives

	private int storedGold = 0;
	private int MAX_STORED_GOLD; 

	[SerializeField] private float incomeInterval = 10.0f;//how often the city gives income in seconds

    private static bool isSet = false;
	[SerializeField] private bool isCityUnlocked;
	private bool isCityCompleted = false;
	private bool isHardcoreUnlocked = false;
	private bool isGrayedOut = false;

	private CityExpBar _expBar;
	private CityGrowth _cityGrowth;
	private HighscoreManager _highscoreManager;

	void Start ()
	{
		_highscoreManager = GameObject.FindGameObjectWithTag ("HighscoreManager").GetComponent<HighscoreManager> ();
		LevelScore score = _highscoreManager.GetLevelScoreByCityId (cityID);
		if (score != null) {
			SetCompletionStars (score.GetDifficulty ());//set the completion stars
		}

		GameSunIntro.OnIntroDone += Display;

		collectButton.transform.position = new Vector3 (transform.position.x-5f,transform.position.y+0.5f,transform.position.z+0.7f);
		collectButton.SetActive (false);//the collect button is disables by default
		cityId.SetActive (false);//the citylevel is disabled by default

		clickable = GetComponent<Clickable> ();
		clickable.OnClick += OnClick;//lsiten to the clickable event

		//assign runtime values to the city (needed for using the same prefab for all cities) and save data
		experience = _highscoreManager.GetCityExperienceByCityId (cityID);
		cityLevel = _highscoreManager.GetCityExperienceLevelByCityId (cityID);
		expToLevelUp = _highscoreManager.GetNextCityExperienceLevelCapByCityId (cityID);
		fortAmount = 0;

		//black the city if it is not unlocked
		if (!isCityUnlocked) {
			foreach (Renderer child in cityModel.GetComponentsInChildren<Renderer>()) {
				child.material.color = child.material.color * 0.2f;
				isGrayedOut = true;
			}
		}

		//if the city is unlocked show the collect button every 2 sec
		if (cityLevel  > 0) {
			InvokeRepeating ("ShowCollectButton", 0.0f, 2.0f);
			SetIsCityCompleted(true);
		}

		smoke.SetActive (isCityUnlocked && !isCityCompleted);
		fire.SetActive (!isCityCompleted && ! isCityUnlocked);

		income = cityLevel * income;//update income on runtime to level of city
		MAX_STORED_GOLD = CalculateDayIncome ();
		storedGold = 0;

		if (isSet && isCityUnlocked)//if xp bar has been animated already and the city is unlocked
			Display ();

		_expBar = GetComponent<CityExpBar> ();
		_expBar.setActive (isSet && isCityUnlocked);
	}

	//when player reopens the game the city needs to calculate the income the player got while away -> stores amount of cycles the city can calculate
	public void CalculateTotalIncomeByNumbOfCycles(int numb)
	{
		storedGold = numb * income;
		StartAddingIncome(incomeInterval);
	}

	//returns the amount a city can give during one day
	public int CalculateDayIncome()
	{
		int collectedAmountDay =  (24 * 60 * 60) / (int)incomeInterval;//amount of times the city can give income during one day
		return collectedAmountDay * income;//amount total the city gives if the player is away for 1 day
	}

	//private method for setting the amount of completion stars
	private void SetCompletionStars(Enumerators.Difficulty difficulty){
		Debug.Log (difficulty);
		if (difficulty == Enumerators.Difficulty.ROOKIE) {
			if(GA_Enable.GAEnable)GA.API.Design.NewEvent("Difficulty: ROOKIE");
			completionStars.transform.GetChild(0).gameObject.SetActive(true);
		} else if (difficulty == Enumerators.Difficulty.NORMAL) {
			if(GA_Enable.GAEnable)GA.API.Design.NewEvent("Difficulty: NORMAL");
			completionStars.transform.GetChild(0).gameObject.SetActive(true);
			completionStars.transform.GetChild(1).gameObject.SetActive(true);
		} else if (difficulty == Enumerators.Difficulty.EXTREME) {
			if(GA_Enable.GAEnable)GA.API.Design.NewEvent("Difficulty: EXTREME");
			completionStars.transform.GetChild(0).gameObject.SetActive(true);
			completionStars.transform.GetChild(1).gameObject.SetActive(true);
			completionStars.transform.GetChild(2).gameObject.SetActive(true);
		}
	}

	//when city has been pressed
	void OnClick()
	{
		if (!isCityUnlocked)//if the city is not unlocked return
			return;

		if (OnCityClicked != null)
			OnCityClicked (cityID);//broadcast event that the city has been pressed (Map class listens for this and loads scene on succes
	}

	void OnRelease(){
	}

	//collect button is shown when the city amout of stored gold is atleast 1
	void ShowCollectButton(){
		if (storedGold >= 1) {
			collectButton.SetActive (true);
		} else {
			collectButton.SetActive(false);
		}
	}

	//private method for displaying the city and showing the model
	private void Display(){
		if (!isCityUnlocked)//if the city is not unlocked return
			return;

		if (OnCityIsUnlocked != null) {
			OnCityIsUnlocked (cityID);
		}

		isSet = true;//xp bar animation has played out

		cityId.SetActive (isCityUnlocked);//activate city level display if it is unlocked

		//remove gray filter on cities that are unlocked
		if (isGrayedOut)
			foreach (Renderer child in cityModel.GetComponentsInChildren<Renderer>()) {
				child.material.color = child.material.color * 5.0f;
				isGrayedOut = false;
			}

		if (_expBar == null) {
			_expBar = GetComponent<CityExpBar> ();
		}

		_expBar.init (isCityUnlocked);//init after play out intro

		//animate the xp bar if there is any xp has been gained after screen has loaded (else dont animate to avoid delays)
		if (_highscoreManager.GetExperienceSnapShot (cityID).HasValue && _highscoreManager.GetExperienceSnapShot (cityID).Value != (int)experience) {
			_expBar.animateExperienceBar (_highscoreManager.GetExperienceSnapShot (cityID).Value, experience, expToLevelUp);
			if (OnCityGainedExp != null)
				OnCityGainedExp ((int)(experience - _highscoreManager.GetExperienceSnapShot (cityID).Value));//broadcast event that the city has gained experience -> cityscreen listens for this
		} else {
			_expBar.updateExperienceBar (experience, expToLevelUp);
		}

		_highscoreManager.CreateExperienceSnapShot (cityID);

		//init the city growth on runtime
		_cityGrowth = GetComponent<CityGrowth> ();
		if(_cityGrowth == null){
			Debug.LogError("CITY NEEDS AN CityGrowth component");
			return;
		}
		_cityGrowth.init (cityLevel);
	}

	public static bool GetIsSet(){
		return isSet;
	}

	public void clickedCollectButton(){
		collectGold (gameObject);//broadcast that the player has collect gold from this city
	}

	private void AddIncome(){
		storedGold += income;
		lastIncomeTime = Time.time;
		// stop generating income if player has acquired max cap for income
		if (MAX_STORED_GOLD < storedGold) {
			storedGold = MAX_STORED_GOLD;
			StopAddingIncome();
		}
	}

	public int CollectStoredGold(){
		int temp = storedGold;
		storedGold = 0;
		StartAddingIncome (incomeInterval);
		return temp;
	}

	public void StartAddingIncome(float waitTime){
		if (!IsInvoking ("AddIncome")) {
			lastIncomeTime = Time.time + waitTime - incomeInterval;//so the next income is counted down from now
			InvokeRepeating("AddIncome", waitTime, incomeInterval);//call addincome every incomeinterval amount of time
		}
	}

	private void StopAddingIncome(){
		if (IsInvoking ("AddIncome")) {
			CancelInvoke("AddIncome");
		}
	}
	
	private void CheckLevelUp(){
		int level = LevelFormula (experience);//calculate the level of the city based on experience amount
		if (level > cityLevel) {//if the new level is bigger than the city's current level
			cityLevel = level;//update level
			SetIsCityCompleted(true);//city has to be at level 1 to be completed
			income = cityLevel * 100;//update income according to current level and update next levels income
			MAX_STORED_GOLD = CalculateDayIncome ();//the gold cap follows the new income

			StartCoroutine(_cityGrowth.UpdateCityLevel(cityLevel));
		}
	}

	public int GetStoredGold(){
		return storedGold;
	}

	public void SetStoredGold(int gold){
		storedGold = gold;
	}

	public int GetMaxGold(){
		return MAX_STORED_GOLD;
	}

	public int GetIncome(){
		return income;
	}

	public void SetIncome(int incomeAmount){
		income = incomeAmount;
	}

	public float GetExperience(){
		return experience;
	}

	public void AddExperience(float amount){
		experience += amount;
		CheckLevelUp ();

		_expBar.updateExperienceBar (experience, expToLevelUp);
	}

	public bool GetIsCityUnlocked(){
		return isCityUnlocked;
	}
	
	public void SetIsCityUnlocked(bool isCityUnlocked){
		this.isCityUnlocked = isCityUnlocked;
	}

	public bool GetIsCityCompleted(){
		return isCityCompleted;
	}
	
	public void SetIsCityCompleted(bool isCityCompleted){
		this.isCityCompleted = isCityCompleted;
	}

	public bool GetIsHardcoreUnlocked(){
		return isHardcoreUnlocked;
	}

	public void SetIsHardcoreUnlocked(bool isHardcoreUnlocked){
		this.isHardcoreUnlocked = isHardcoreUnlocked;
	}

	public int GetFortAmount(){
		return fortAmount;
	}

	private void SetFortAmount(int amount){
		fortAmount = amount;
	}
	
	private void AddFort(){
		SetFortAmount (GetFortAmount () + 1);
	}

	public float GetNextIncome(){
		return (lastIncomeTime + incomeInterval) - Time.time;
	}

	public int GetID(){
		return cityID;
	}

	public void SetID(int cityID){
		this.cityID = cityID;
	}

	public float GetIncomeInterval(){
		return incomeInterval;
	}

    //calculate the level of the city
	private int LevelFormula(float experience){
		int log = 2;

		return Mathf.FloorToInt (Mathf.Log (log + experience / 100, log));

	}

	private void OnDestroy(){
        GameSunIntro.OnIntroDone -= Display;
        if (IsInvoking())
            CancelInvoke();
	}
}
