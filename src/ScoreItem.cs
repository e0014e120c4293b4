/*
 * One row of the friend score list. Assign fills the name and score from an FbFriend and loads the
 * profile picture in two steps. LoadImage asks the Graph picture endpoint for JSON with
 * redirect=false, reads data.url and starts LoadActualImage. LoadActualImage downloads that image
 * and turns its texture into the row's sprite. uid stays on the row so the list can match rows to
 * entries.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Facebook.Unity;
using SimpleJSON;

// ================================================================
//     Class ScoreItem
//     Vitural function of score item
// ================================================================
public class ScoreItem : MonoBehaviour
{
	// Image
    public Image Picture;
    public Image LevelBox;

    // Text
    public Text LevelText;
    public Text Name;

    // User ID
    public string uid;

    // Assign from Json
    public void Assign(FbFriend user)
    {
        uid = user.uid;
        StartCoroutine(LoadImage("https://graph.facebook.com/" + user.uid + "/picture?width=50&height=50&redirect=false"));

        // The logged-in user's row is labelled ME and keeps its existing colors. Other rows get
        // the friend's name, black text and a blue level box.
        if (AccessToken.CurrentAccessToken.UserId == user.uid)
        {
            Name.text = "ME";
        }
        else
        {
            Name.text = user.name;
            Name.color = Color.black;
            LevelBox.color = new Color(0.09019608f, 0.54901963f, 0.7607843f);
        }
        LevelText.text = user.score.ToString();
    }

    // Load actual image
    IEnumerator LoadImage(string picUrl)
    {
        WWW www = new WWW(picUrl);
        yield return www;
        try
        {
            // Any exception while reading the response is logged, and no second download is
            // started.
            string actualUrl = JSON.Parse(www.text)["data"]["url"];
            StartCoroutine(LoadActualImage(actualUrl));
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }
        www.Dispose();
    }

    // Load actual image
    IEnumerator LoadActualImage(string actualUrl)
    {
        WWW www = new WWW(actualUrl);
        yield return www;
        try
        {
            // The sprite covers the whole downloaded texture, with a centered pivot.
            Picture.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }
        www.Dispose();
    }
}
