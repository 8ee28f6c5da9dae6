using UnityEngine;

public class EnemyHealthBar : MonoBehaviour {

    public GameObject HPBarPrefab;
    private GameObject HPGUI;
    private GameObject HPBarTexture;
    private GameObject HPBackground;
    // The point where the HPBar is going to be positioned.
    // Represented in the world coordinate system, need to be converted to (view space, gui space etc)
    private Vector3 currentHPPosition;

    private Camera mainCamera;

    [SerializeField]
    private float healthBarWidth = 24.0f;

    [SerializeField]
    private Vector3 positioningOffset;

    private float _initialHP;

    [SerializeField]
    private float healthBarY = 1f;

    private bool initialized;

    private Transform thisTransform;

	public void setInitialLife(float initialHp) {
        if (!initialized)
        {
            initialized = true;
            HPGUI = Instantiate(HPBarPrefab) as GameObject;
            HPBarTexture = HPGUI.transform.FindChild("hpBarTexture").gameObject;
            HPBackground = HPGUI.transform.FindChild("hpBackground").gameObject;

            if (GetComponent<Enemy>().GetEnemyType() != Enumerators.EnemyTypes.FLIER)
            {
                positioningOffset = Vector3.down * healthBarY;
            }

            mainCamera = Camera.main;
            thisTransform = transform;
            HPGUI.transform.parent = thisTransform;
        }
        

        // everytime we resurect, make sure everything is initialized well
        _initialHP = initialHp;
        Rect hpRect = HPBarTexture.guiTexture.pixelInset;
        hpRect.xMax = healthBarWidth;
        HPBarTexture.guiTexture.pixelInset = hpRect;
        HPBackground.guiTexture.pixelInset = hpRect;
    }

    public void updateLife(float newHp)
    {
        // set the bar to the proper size
        Rect hpRect = HPBarTexture.guiTexture.pixelInset;
        hpRect.xMax = healthBarWidth * (newHp / _initialHP);
        HPBarTexture.guiTexture.pixelInset = hpRect;
    }

    void Update () {
        // Convert World position of the enemy to GUI space
        currentHPPosition = mainCamera.WorldToViewportPoint(thisTransform.position + Vector3.right*0.2f + positioningOffset);

        // Update HP position.
        HPGUI.transform.position = currentHPPosition;
    }
}
