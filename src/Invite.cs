/*
 * Opens the social network's friend selector when the player clicks this object while logged in,
 * building the request from the public inspector fields and keeping the outcome in the status and
 * response fields. Clicks go through a static event, so one click runs InviteFriends on every
 * enabled Invite. A logout broadcast hides this object's renderer and collider.
 */
using System;
using Facebook;
using UnityEngine;

public class Invite : MonoBehaviour {
	public string ApiQuery = string.Empty;
    
    //Friend selector Params
	public string FriendSelectorTitle = string.Empty;
    public string FriendSelectorMessage = "Derp";
    public string FriendSelectorFilters = "[\"all\",\"app_users\",\"app_non_users\"]";
    public string FriendSelectorData = "{}";
    public string FriendSelectorExcludeIds = string.Empty;
    public string FriendSelectorMax = string.Empty;
	
	// HUD vars
    private Texture2D lastResponseTexture;
    private string status = "Ready";
    private string lastResponse = string.Empty;
    
	private delegate void OnClickDelegate();
	private static event OnClickDelegate OnClick;
	
	void OnEnable() {
		OnClick += InviteFriends;
		Logout.OnLogout += DisableInvite;
	}
	void OnDisable() {
		OnClick -= InviteFriends;
		Logout.OnLogout -= DisableInvite;
	}
	void OnMouseOver() {
		if(Input.GetMouseButtonUp(0)) {
			if(OnClick != null) {
				OnClick();
			}
		}
	}
	
	/// <summary>
	/// Does nothing unless logged in; any exception thrown while sending the request is caught and
	/// its message kept in status.
	/// </summary>
	void InviteFriends() {
		if(FB.IsLoggedIn) {
			try {
				status = "Friend Selector called";
				CallAppRequestAsFriendSelector();
			} catch (Exception e) {
				status = e.Message;
			}
		} 
	}
	void DisableInvite() {
		this.gameObject.renderer.enabled = false;
		this.gameObject.collider.enabled = false;		
	}
	
	/// <summary>
	/// Error text wins; otherwise a query containing "/picture" keeps the returned texture instead
	/// of the response text.
	/// </summary>
	private void Callback(FBResult result)
    {
        lastResponseTexture = null;

        if (!string.IsNullOrEmpty(result.Error))
        {
            lastResponse = "Error Response:\n" + result.Error;
        }
        else if (!ApiQuery.Contains("/picture"))
        {
            lastResponse = "Success Response:\n" + result.Text;
        }
        else
        {
            lastResponseTexture = result.Texture;
            lastResponse = "Success Response:\n";
        }
    }

    private void CallAppRequestAsFriendSelector()
    {
        int? maxRecipients = null;
        // An empty value leaves the limit null; text that fails to parse, such as "ten", puts the
        // parse message in status and still sends the request with no limit.
        if (FriendSelectorMax != string.Empty)
        {
            try
            {
                maxRecipients = int.Parse(FriendSelectorMax);
            }
            catch (Exception e)
            {
                status = e.Message;
            }
        }

        // For example "12,34" becomes two excluded IDs; an empty value passes null.
        string[] excludeIds = FriendSelectorExcludeIds == string.Empty ? null : FriendSelectorExcludeIds.Split(',');

        FB.AppRequest(
            FriendSelectorMessage,
            null,
            FriendSelectorFilters,
            excludeIds,
            maxRecipients,
            FriendSelectorData,
            FriendSelectorTitle,
            Callback
        );
    }
}
