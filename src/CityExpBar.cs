using UnityEngine;
using System.Collections;

public class CityExpBar : MonoBehaviour {
	private GameObject expBar;
	private GameObject expBarAnim;
	private GameObject backgroundBar;
	private ParticleSystem particleEffect;
	private TextMesh textMesh;
	private TextMesh textMeshUpgrade;

	private Vector3 currentPosition;
	private Vector3 initialWorldPosition;
	private float initialExpBarWidth = 0.0f;

	[SerializeField] private GameObject experienceBar;//experiencebar to manipulate
	[SerializeField] private Vector3 initialLocalOffset;

    private float _experience = 0;
	private float _expToLevelUp = 0;
	private HighscoreManager hiscore;
	private Camera mainCamera;
	

	//initial setup for the xp bar
	public void init(bool isCityActive){
		mainCamera = Camera.main;

		experienceBar.SetActive (true);//set the parent bar active
		expBar = experienceBar.transform.FindChild ("ExperienceGain").gameObject;//save reference to the xp bar
		expBarAnim = experienceBar.transform.FindChild ("ExperienceNewGain").gameObject;//save reference to the animated xp bar
		backgroundBar = experienceBar.transform.FindChild ("Background").gameObject;//save reference to the background bar
		particleEffect = experienceBar.transform.GetComponentInChildren<ParticleSystem> ();//save reference to the particle effect
		particleEffect.enableEmission = false;//disables the particle effect from being shown by default
		initialWorldPosition = expBar.transform.position;//save initial position of bar
		textMesh = experienceBar.transform.FindChild("ExpText").GetComponent<TextMesh>();//save reference to the textmesh for xp
		textMeshUpgrade = experienceBar.transform.FindChild("LevelUpText").GetComponent<TextMesh>();//save reference to the textmesh for levelup text

		hiscore = GameObject.FindGameObjectWithTag ("HighscoreManager").GetComponent<HighscoreManager> ();
		if (hiscore.HasCityLeveledUp (experienceBar.transform.parent.GetComponent<City>().GetID())) {
			if(PlayerPrefs.GetInt("Language") == 0){
				textMeshUpgrade.text = "By Stærkere!";
			}else{
				textMeshUpgrade.text = "City Leveled Up!";
			}

			StartCoroutine ("RemoveLevelText");
		} else {
			textMeshUpgrade.text = string.Empty;
			StartCoroutine("RemoveLevelText");
		}

		initialExpBarWidth = backgroundBar.transform.localScale.z;//save the initial width of the bar

        setActive(isCityActive);//set the bar active if the city is unlocked
	}

	private IEnumerator RemoveLevelText(){
		yield return new WaitForSeconds(1.5f);
		textMeshUpgrade.text = string.Empty;
	}

	//update the xp bar based on the current xp
	public void updateExperienceBar(float experience, float expToLevelUp){
		_experience = experience;
		_expToLevelUp = expToLevelUp;

		float newWidth = Mathf.Clamp (initialExpBarWidth * (_experience / expToLevelUp), 0.0f, initialExpBarWidth);//recalculate the width based on xp and toLevelUp
		Vector3 newScale = expBar.transform.localScale;
		newScale.z = newWidth;//update new size
		expBar.transform.localScale = newScale;//set new size

		float distFromCenterToEdge = (expBar.renderer.bounds.size * 0.5f + expBar.renderer.bounds.extents).magnitude;//calculate the distance from the meshcenter to the edge (needed because the mesh is not 1f in the scaling, but depends on the width
		Vector3 newPos = expBar.transform.localPosition + new Vector3 (0f, 0.0f, -distFromCenterToEdge);//calculate the new pos based on the position and distance to edge
		expBarAnim.transform.localPosition = newPos + new Vector3(0f,-0.1f,0f);
		expBarAnim.transform.localScale = newScale;
		expBar.transform.localPosition = newPos;//set the new position

		textMesh.text = _experience.ToString () + "/" + _expToLevelUp.ToString ();//display the texts based on the current xp and has to be leveled up
	}

	//animate the xp bar based on the experience gained between level loaded( previousExperience) and current xp
	public void animateExperienceBar(float previousExperience, float experience, float expToLevelUp){
		_experience = experience;
		_expToLevelUp = expToLevelUp;
		StartCoroutine (animate (previousExperience, experience, expToLevelUp));//set a routine that will animate the xp 
	}

	//coroutine to animate the xp bar
	private IEnumerator animate(float previousExperience, float experience, float expToLevelUp){
		particleEffect.enableEmission = true;//will show the particle effect during the animation
		yield return new WaitForSeconds (.3f);//wait before showing the animation ( so pressing between scenes is not such a shock iand give time for transition to end)

		//Add a smooth leveling effect to the leveling up bar
		float fillInterval = experience > 150 ? 4f / experience : 0.03f;//speed of displaying the value of xp and bar movment
		float newWidth = Mathf.Clamp (initialExpBarWidth * (_experience / expToLevelUp), 0.0f, initialExpBarWidth);//calculate the width that the bar should end up at
		Vector3 newFinalScale = expBar.transform.localScale;//get the current scale of the experience bar
		newFinalScale.z = newWidth;//set the new scale to this width
		expBar.SetActive (false);//set the experience bar to false to hide it before jumping back to the start (and it will look like it is rising)
		expBar.transform.localScale = newFinalScale;//set the new width on the bar it will stil show at this point because the object is not yet false

		float widthToAddEachRound = newWidth / (experience - previousExperience);//divide widths between rounds to know how much width should be added eacg round

		float distFromCenterToEdge = (expBar.renderer.bounds.size * 0.5f + expBar.renderer.bounds.extents).magnitude;//calculate the dist from mesh center to edge ( 1 scale = not 1f the size because of width scale)
		Vector3 newFinalPos = expBar.transform.localPosition + new Vector3 (0f, 0.0f, -distFromCenterToEdge);//new pos on the scaled bar
		float distToTravelEachRound = distFromCenterToEdge / (experience - previousExperience);//divide distance to travel by animation rounds

		Vector3 initialScale = expBarAnim.transform.localScale;//size at initial load (some of the bar is already shown so this is used to know how much the width should be iand where position should start
		Vector3 intialPosition = expBarAnim.transform.localPosition;//initial position of anim bar (same as above)

		//fill in the hidden bar from current width and end up at new width by running the coroutine animate xp amount of times
		Vector3 newScale = expBarAnim.transform.localScale;
		int countUpExperience = (int)previousExperience;
		while (countUpExperience <= experience) {
			float scaleChange = initialScale.z + widthToAddEachRound;//the end up scale can be cacluated in loop to see if it has reached goal
			newScale.z += widthToAddEachRound;//each round the width should be added up so bar can fill out
			intialPosition = intialPosition + new Vector3 (0f, 0.0f, -distToTravelEachRound);//each round position has to be repositioned to not leave gab
			expBarAnim.transform.localPosition = intialPosition;//set the position so it will stay out of the way of regular xp bar
			expBarAnim.transform.localScale = newScale;//set new width for the bar

			if(countUpExperience == (int)previousExperience){
				expBarAnim.transform.localPosition = newFinalPos;//set the pos to fit the new scale
				expBarAnim.transform.localScale = newFinalScale;//set the scale with the right width (needed for continued upscaling)
			}

			textMesh.text = countUpExperience.ToString () + "/" + _expToLevelUp.ToString ();//update the text displaying xp over total xp to levelup

			yield return new WaitForSeconds (fillInterval);//wait between animation rounds
			countUpExperience++;//count up 1 on xp
		}

		yield return new WaitForSeconds (1.0f);//pause a little to let the viewer see the result

		expBar.transform.localPosition = newFinalPos + new Vector3(0f,0.1f,0f);//transition the anim bar into the regular bar position (added a little on the y scale so the display order works
		expBar.SetActive (true);//enable the regular xp bar to show (same position as anim bar)

		particleEffect.enableEmission = false;//hide the city particle effect
	}

	public void setActive(bool isActive){
		experienceBar.SetActive (isActive);//set the xp bar active
	}
}
