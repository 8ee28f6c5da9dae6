/*
 * Logs out of the social network on click by raising a static event that every enabled Logout and
 * Invite listens to. While logged in, this object hides itself and re-enables its parent's
 * renderer and collider.
 */
using Facebook;
using UnityEngine;

public class Logout : MonoBehaviour {
	public string ApiQuery = string.Empty;
	
	// HUD vars
    private Texture2D lastResponseTexture;
    private string status = "Ready";
    private string lastResponse = string.Empty;

	public delegate void OnLogoutDelegate();
	public static event OnLogoutDelegate OnLogout;
	
	void OnEnable() {
		OnLogout += LogoutFB;
	}
	void OnDisable() {
		OnLogout -= LogoutFB;
	}
	void OnMouseOver() {
		if(Input.GetMouseButtonUp(0)) {
			if(OnLogout != null) {
				OnLogout();
			}
		}
	}
	
	void LogoutFB() {
		if(FB.IsLoggedIn) {
			CallFBLogout();
			this.gameObject.renderer.enabled = false;
			this.gameObject.collider.enabled = false;
			transform.parent.renderer.enabled = true;
			transform.parent.collider.enabled = true;
		} 
	}
	
	private void CallFBLogout()
    {
        FB.Logout();
    }
}
