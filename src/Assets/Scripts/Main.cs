/*
 * Owns a fixed pool of item components, plus the score and quit-popup state that the input script
 * drives. Start shows a banner through an Android Java class, creates the pool, and loads the
 * stored high score into the on-screen text. The input handler calls CreateNewItem on press,
 * UpdateNewItem while held and ReleaseItem on release. All three act on the slot at mLastItemId,
 * which then moves on and wraps. Each frame, Update sums the items' counts as the current score
 * and saves a new high score when it is beaten.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public enum eDifficulties
{
	BEGINNER=0,
	EASY,
	NORMAL,
	HARD,
	SUICIDE
};

public partial class Main : MonoBehaviour 
{
	private const int cNUM_ITEM_TEXTURES = 3;
	private const int cNUM_RARE_TEXTURES = 0;
	
	/// <summary>
	/// Size of the item pool; the slot index wraps at this value.
	/// </summary>
	private const int cMAX_ITEMS = 99;
		
	/// <summary>
	/// One in this many new items is rare.
	/// </summary>
	private const int cRARITY = 10;
	
    static float cOUT_QUIT_LOCATION = 150;
    static float cIN_QUIT_LOCATION = 12;
	
	private bool mQuitPopupOn = false;
	
	private static AndroidJavaClass adMobJavaClass;
	
	public AudioSource ItemSound1;
	public AudioSource ItemSound2;
	public AudioSource ItemSound3;

	public List<Item> mItemList = new List<Item>();
	
	private int mLastItemId = 0;
	
	private int mHighScore = 0;
	TextMesh mCurrScoreTxt;
	TextMesh mHighScoreTxt;
	
	void Start ()
	{		
		// The popup is moved aside at start, so it begins hidden.
		ResetQuit();
		
		adMobJavaClass = new AndroidJavaClass("com.galrotra.fireworksfree.FireworksActivity");
		adMobJavaClass.CallStatic("setupAdsStatic", Screen.width);
		adMobJavaClass.CallStatic("requestBannerAd");
		adMobJavaClass.CallStatic("showBannerView");
		
		// Every pool item is a component on this one GameObject, and each spawns its own visual
		// object only in Init.
		for (int i = 0; i < cMAX_ITEMS; ++i) {
			Item tempItem = gameObject.AddComponent<Item>();
			mItemList.Add(tempItem);
		}
		
		mHighScore = PlayerPrefs.GetInt("Score");
		
		GameObject currScoreObj = GameObject.FindGameObjectWithTag("CurrScore");
		mCurrScoreTxt = (TextMesh)currScoreObj.GetComponent("TextMesh");
		
		GameObject highScoreObj = GameObject.FindGameObjectWithTag("HighScore");
		mHighScoreTxt = (TextMesh)highScoreObj.GetComponent("TextMesh");
		
		mHighScoreTxt.text = mHighScore.ToString();
	}
	
	public void LogEvent(string Eventstr)
	{
	}

	public void OnApplicationQuit()
	{

		
	}
	
	void Update ()
	{
		// The score is rebuilt from scratch each frame, so it falls as the items' particle counts
		// fall.
		int count = 0;
		for (int i = 0; i < cMAX_ITEMS; ++i) {
			if (mItemList[i] != null) 
			{
				count += mItemList[i].GetCount();
			}
		}
		if (count > mHighScore)
		{
			mHighScore = count;
			// Writes at once, so the best value survives a restart.
			PlayerPrefs.SetInt("Score", mHighScore);
		}
		mCurrScoreTxt.text = count.ToString();
		mHighScoreTxt.text = mHighScore.ToString();
	}
	
	void OnGUI()
	{		
	}
	
	
	/// <summary>
	/// Plays a 1.5-second excerpt from a fixed point in the clip chosen by type: 7, 3 or 5 seconds
	/// in for types 0, 1 and 2.
	/// </summary>
	public IEnumerator playItemSound(int randomNumber)
	{
		float mLength = 1.5f;
		switch(randomNumber)
		{
		
		
			case 0:
				ItemSound1.Play();
				ItemSound1.time = 7;
				ItemSound1.Play();
				yield return new WaitForSeconds(mLength);
				ItemSound1.Stop();
				yield return null;
			break;
		
        
			case 1:
				ItemSound2.Play();
				ItemSound2.time = 3;
				ItemSound2.Play();
				yield return new WaitForSeconds(mLength);
				ItemSound2.Stop();
				yield return null;
				
			break;
		
			case 2:
				ItemSound3.Play();
				ItemSound3.time = 5;
				ItemSound3.Play();
				yield return new WaitForSeconds(mLength);
				ItemSound3.Stop();
				yield return null;
			break;
		}

	}
	
	

	public void CreateNewItem(Vector3 Pos)
	{
		// The integer Range excludes its upper bound, so rare is 0 to 9 and one value in ten makes
		// the item rare. Type is 0, 1 or 2, matching the three sound cases.
		int rare = Random.Range(0, cRARITY);
		
		int Type = Random.Range(0, cNUM_ITEM_TEXTURES);
		
        mItemList[mLastItemId].SetType(Type);
		mItemList[mLastItemId].SetRare(rare==0);
		StartCoroutine(playItemSound(Type));
		
		// Init must follow SetType and come before setPos, because setPos moves the object that
		// Init spawns.
		mItemList[mLastItemId].Init(mLastItemId);
		mItemList[mLastItemId].setPos(Pos);
	}
	
	public void UpdateNewItem(Vector3 Pos)
	{
		mItemList[mLastItemId].setPos(Pos);
	}
	
	public void ReleaseItem()
	{
		mItemList[mLastItemId].release();
		// After slot 98 the index wraps to 0, so the hundredth item reuses slot 0 and its Init
		// destroys the old object.
		++mLastItemId;
		
		if (mLastItemId >= cMAX_ITEMS) {
			mLastItemId = 0;
			
		}
	}
	
	
	/// <summary>
	/// Slides the popup in by setting its x to the in location; ResetQuit sets the out location
	/// instead.
	/// </summary>
	public void ShowQuit()
	{
		GameObject quitCanvas = GameObject.FindGameObjectWithTag("QuitPopup");
		Vector3 temp  = quitCanvas.transform.position;
		temp.x = cIN_QUIT_LOCATION;
		quitCanvas.transform.position = temp;
		
		mQuitPopupOn = true;
	}
	
	public bool IsQuitShown()
	{
		return mQuitPopupOn;
	}
	
	/// <summary>
	/// Each Click method opens a store page through a fixed URL.
	/// </summary>
	public void ClickRate() 
	{
		Application.OpenURL("market://details?id=com.galrotra.abccarsfree");
	}
	
	public void ReleaseRate(bool activate)
	{
	}

    public void ClickMore()
    {
		Application.OpenURL("market://details?id=com.galrotra.heartshooter3dfree");
    }
	
	public void ReleaseMore(bool activate)
	{
	}

    public void ClickRemove()
    {
        Application.OpenURL("market://details?id=com.galrotra.bubblesfree");	
    }
	
	public void ReleaseRemove(bool activate)
	{
	}	

    public void ClickQuit()
    {
        Application.Quit();
    }
	
	public void ReleaseQuit(bool activate)
	{
	}

  	
    public void ClickButton5()
    {
        Application.OpenURL("market://details?id=com.galrotra.snowflakesfree");	
    }
	
	public void ResetQuit()
	{
		GameObject quitCanvas = GameObject.FindGameObjectWithTag("QuitPopup");
		Vector3 temp  = quitCanvas.transform.position;
		temp.x = cOUT_QUIT_LOCATION;
		quitCanvas.transform.position = temp;
		// The input handler reads this flag to choose between drawing items and handling popup
		// buttons.
		mQuitPopupOn = false;
        ReleaseMore(false);
        ReleaseRate(false);
        ReleaseRemove(false);
        ReleaseQuit(false);
	}
}
